using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Auth;
using Xamarin.Forms;

namespace MobileHost
{
    /// <summary>
    /// A web service's sign-in page, where a browser would show it: the user names the account and
    /// signs in, or cancels. The account gets tokens of its own, which the local upload server takes.
    /// </summary>
    class SignInPage : ContentPage
    {
        readonly TaskCompletionSource<Account> m_account = new TaskCompletionSource<Account>();
        readonly Entry m_user = new Entry { Placeholder = "user name" };

        SignInPage(string title)
        {
            Title = title;
            var sign_in = new Button { Text = "Sign in" };
            var cancel = new Button { Text = "Cancel" };
            sign_in.Clicked += (sender, e) =>
            {
                if (!string.IsNullOrWhiteSpace(m_user.Text))
                    Close(new Account(m_user.Text.Trim(), new Dictionary<string, string> { { "access_token", Guid.NewGuid().ToString("N") },
                        { "refresh_token", Guid.NewGuid().ToString("N") }, { "expires_in", "21600" } }));
            };
            cancel.Clicked += (sender, e) => Close(null);
            Content = new StackLayout { Children = { m_user, sign_in, cancel } };
        }

        protected override bool OnBackButtonPressed()
        {
            Close(null);
            return true;
        }

        async void Close(Account account)
        {
            await Navigation.PopModalAsync();
            m_account.TrySetResult(account);
        }

        /// <summary> OAuthLoginPresenter.SignIn: shows the page over the app and waits for the user (never on the main thread) </summary>
        public static Account SignIn(Authenticator authenticator)
        {
            var page = new SignInPage(authenticator.Title);
            Device.BeginInvokeOnMainThread(() => Application.Current.MainPage.Navigation.PushModalAsync(page));
            return page.m_account.Task.Result;
        }
    }
}
