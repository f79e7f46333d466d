/*
 * Wraps the Xamarin.Auth OAuth2 flow so a caller can block until login finishes, then refresh or
 * revoke stored tokens. The constructor resolves the authorize, token and deauthorize addresses
 * through CGlobal.WebServiceAddress and hooks the Error and Completed events. BeforeLogIn
 * publishes the instance in Program.Auth and resets a ManualResetEvent. Either event handler
 * records the outcome in LogedAccount and signals the event, and LogIn waits on that signal,
 * clears Program.Auth and reports success. RefreshToken and Deauthorize post directly to the token
 * and deauthorize endpoints using the item's stored tokens.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Auth;

namespace UserSoftware
{
	public abstract class OwnAuthenticator : OAuth2Authenticator
	{
		public string DeauthorizationUrl { get; private set; }

		protected OwnAuthenticator(string windowTitle, string clientId, string clientSecret, string scope,
			string authorizeUrl, string redirectUrl, string accessTokenUrl, string deauthorizationUrl)
		: base(clientId, clientSecret, scope, new Uri(CGlobal.WebServiceAddress(authorizeUrl)), new Uri(redirectUrl), new Uri(CGlobal.WebServiceAddress(accessTokenUrl)), null, true)
		{
			// Stored already resolved, like the authorize and token URLs passed to the base, so
			// Deauthorize posts to an address of the same form.
			DeauthorizationUrl = CGlobal.WebServiceAddress(deauthorizationUrl);
			Title = windowTitle;
			AllowCancel = true;

			Error += new EventHandler<AuthenticatorErrorEventArgs>(OwnAuthenticator_Error);
			Completed += new EventHandler<AuthenticatorCompletedEventArgs>(OwnAuthenticator_Completed);
		}

		/// <summary>
		/// Shape of the token endpoint's JSON reply; RefreshToken reads only AccessToken and
		/// Expires_in.
		/// </summary>
		private class RefreshResponse
		{
			[JsonProperty("access_token")]
			public string AccessToken { get; set; }

			[JsonProperty("expires_in")]
			public long Expires_in { get; set; }

			[JsonProperty("scope")]
			public string Scope { get; set; }

			[JsonProperty("id_token")]
			public string Id_token { get; set; }

			[JsonProperty("token_type")]
			public string Token_type { get; set; }
		}

		/// <summary>
		/// Starts unsignalled. Either handler sets it, and BeforeLogIn and LogIn reset it, so each
		/// login waits for its own outcome.
		/// </summary>
		private ManualResetEvent _awaiter = new ManualResetEvent(false);
		protected virtual void OwnAuthenticator_Error(object sender, AuthenticatorErrorEventArgs e)
		{
			LogedAccount = null;
			_awaiter.Set();
		}

		protected virtual void OwnAuthenticator_Completed(object sender, AuthenticatorCompletedEventArgs e)
		{
			// Cleared first so a failed or cancelled attempt never leaves an earlier account in
			// place.
			LogedAccount = null;
			if (e.IsAuthenticated)
				LogedAccount = e.Account;

			_awaiter.Set();
		}

		public Account LogedAccount { get; private set; }

		/// <summary>
		/// Must precede LogIn, since it clears any signal left by an earlier attempt.
		/// </summary>
		public void BeforeLogIn()
		{
			Program.Auth = this;
			_awaiter.Reset();
		}

		public virtual async Task<bool> LogIn()
		{
			// Blocks the calling thread until Error or Completed fires; the reset then readies the
			// event for the next login.
			_awaiter.WaitOne();
			_awaiter.Reset();
			Program.Auth = null;
			return LogedAccount != null;
		}

		public virtual Task<CfgDataMgr.Cfg_Web_Upload_Item> RefreshToken(CfgDataMgr.Cfg_Web_Upload_Item item)
		{
			CfgDataMgr.Cfg_Web_Upload_Item ret = null;
			// Both a refresh token and a known expiration date are required; otherwise the task
			// carries null.
			if (!string.IsNullOrEmpty(item.refresh_token) && item.expiration_date != null)
			{
				HttpClient http = new HttpClient();
				Dictionary<string, string> postData = new Dictionary<string, string> {
				{ "grant_type", "refresh_token" },
				{ "client_id", ClientId },
				{ "client_secret", ClientSecret },
				{ "refresh_token", item.refresh_token }
				};
				string Parameters = "";

				// Builds a form body such as grant_type=refresh_token&client_id=...,
				// percent-escaping each key and value and turning a null value into an empty one.
				foreach (KeyValuePair<string, string> kvp in postData)
				{
					if (Parameters.Length > 0)
						Parameters += "&";
					Parameters += Uri.EscapeDataString(kvp.Key) + "=" + Uri.EscapeDataString(kvp.Value ?? "");
				}

				HttpContent coded = new StringContent(Parameters, Encoding.UTF8, "application/x-www-form-urlencoded");

				var response = http.PostAsync(AccessTokenUrl, coded);

				var pageResult = response.Result;
				// A non-success status yields null and leaves the item untouched.
				if (!pageResult.IsSuccessStatusCode)
					return Task.FromResult(ret);

				RefreshResponse r_r = Unmarshaller<RefreshResponse>.Unmarshal(pageResult.Content.ReadAsStringAsync().Result);
				item.oauth_token = r_r.AccessToken;
				// The expiry is local time plus expires_in seconds, so 3600 gives one hour from
				// now; the same item instance is updated and returned.
				item.expiration_date = DateTime.Now.AddSeconds(r_r.Expires_in);
				return Task.FromResult(item);
			}
			return Task.FromResult(ret);
		}

		public virtual Task<bool> Deauthorize(CfgDataMgr.Cfg_Web_Upload_Item item)
		{
			// With no access token nothing is sent; the result is true in every case, whatever the
			// server replies.
			if(!string.IsNullOrEmpty(item.oauth_token))
			{
				HttpClient http = new HttpClient();
				http.DefaultRequestHeaders.Add("Authorization", $"Bearer {item.oauth_token}");
				HttpContent coded = new StringContent("");
				var response = http.PostAsync(DeauthorizationUrl, coded);

				var pageResult = response.Result;

				string res = pageResult.Content.ReadAsStringAsync().Result;
			}
			return Task.FromResult(true);
		}
	}
}
