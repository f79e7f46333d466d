// Stands in for Xamarin.Auth's authenticators: the sign-in flow ends in Completed (an account, or none when cancelled) or Error.
using System;
using System.Collections.Generic;

namespace Xamarin.Auth
{
    public class AuthenticatorCompletedEventArgs : EventArgs
    {
        public AuthenticatorCompletedEventArgs(Account account)
        {
            Account = account;
        }

        public bool IsAuthenticated { get { return Account != null; } }
        public Account Account { get; private set; }
    }

    public class AuthenticatorErrorEventArgs : EventArgs
    {
        public AuthenticatorErrorEventArgs(string message)
        {
            Message = message;
        }

        public AuthenticatorErrorEventArgs(Exception exception)
        {
            Message = exception.Message;
            Exception = exception;
        }

        public string Message { get; private set; }
        public Exception Exception { get; private set; }
    }

    public abstract class Authenticator
    {
        public string Title { get; set; }
        public bool AllowCancel { get; set; } = true;

        public event EventHandler<AuthenticatorCompletedEventArgs> Completed;
        public event EventHandler<AuthenticatorErrorEventArgs> Error;

        public void OnSucceeded(Account account)
        {
            Completed?.Invoke(this, new AuthenticatorCompletedEventArgs(account));
        }

        public void OnSucceeded(string username, IDictionary<string, string> accountProperties)
        {
            OnSucceeded(new Account(username, accountProperties));
        }

        public void OnCancelled()
        {
            Completed?.Invoke(this, new AuthenticatorCompletedEventArgs(null));
        }

        public void OnError(string message)
        {
            Error?.Invoke(this, new AuthenticatorErrorEventArgs(message));
        }

        public void OnError(Exception ex)
        {
            Error?.Invoke(this, new AuthenticatorErrorEventArgs(ex));
        }
    }

    public delegate System.Threading.Tasks.Task<string> GetUsernameAsyncFunc(IDictionary<string, string> accountProperties);

    /// <summary>
    /// The OAuth 2 sign-in of a web service. Its web page is not shown here: a presenter
    /// (Presenters.OAuthLoginPresenter) completes it for the account that the host names.
    /// </summary>
    public class OAuth2Authenticator : Authenticator
    {
        /// <summary>
        /// The getUsernameAsync argument is ignored in this stub, unlike Xamarin.Auth, which keeps
        /// it and calls it with the token reply's properties to get the account's user name.
        /// </summary>
        public OAuth2Authenticator(string clientId, string clientSecret, string scope, Uri authorizeUrl, Uri redirectUrl,
            Uri accessTokenUrl, GetUsernameAsyncFunc getUsernameAsync = null, bool isUsingNativeUI = false)
        {
            ClientId = clientId;
            ClientSecret = clientSecret;
            Scope = scope;
            AuthorizeUrl = authorizeUrl;
            RedirectUrl = redirectUrl;
            AccessTokenUrl = accessTokenUrl;
            IsUsingNativeUI = isUsingNativeUI;
        }

        public string ClientId { get; protected set; }
        public string ClientSecret { get; protected set; }
        public string Scope { get; protected set; }
        public Uri AuthorizeUrl { get; protected set; }
        public Uri RedirectUrl { get; protected set; }
        public Uri AccessTokenUrl { get; protected set; }
        public bool IsUsingNativeUI { get; protected set; }
    }
}
