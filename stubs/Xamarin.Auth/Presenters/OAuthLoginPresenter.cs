// Stands in for Xamarin.Auth's login presenter: instead of a browser, the host names the account that the sign-in completes for.
using System;

namespace Xamarin.Auth.Presenters
{
    public class OAuthLoginPresenter
    {
        /// <summary>
        /// Set by the host: the account that a sign-in with the given authenticator completes for
        /// (user name and token properties). Null cancels the sign-in; an exception ends it in Error.
        /// Unset, every sign-in ends in Error.
        /// </summary>
        public static Func<Authenticator, Account> SignIn { get; set; }

        /// <summary>
        /// Runs the sign-in of authenticator to its end: Completed or Error is raised before this
        /// returns.
        /// </summary>
        public void Login(Authenticator authenticator)
        {
            Func<Authenticator, Account> sign_in = SignIn;
            if (sign_in == null)
            {
                authenticator.OnError("No account to sign in with");
                return;
            }
            Account account;
            try
            {
                account = sign_in(authenticator);
            }
            catch (Exception ex)
            {
                authenticator.OnError(ex);
                return;
            }
            if (account == null)
                authenticator.OnCancelled();
            else
                authenticator.OnSucceeded(account);
        }
    }
}
