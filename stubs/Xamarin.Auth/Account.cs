// Stands in for Xamarin.Auth's Account: a signed-in user name with its token properties.
using System.Collections.Generic;

namespace Xamarin.Auth
{
    public class Account
    {
        public Account()
            : this("", null)
        {
        }

        public Account(string username, IDictionary<string, string> properties = null)
        {
            Username = username;
            Properties = properties != null ? new Dictionary<string, string>(properties) : new Dictionary<string, string>();
        }

        public string Username { get; set; }
        /// <summary>
        /// The token reply's fields, e.g. "access_token", "refresh_token", "expires_in".
        /// </summary>
        public Dictionary<string, string> Properties { get; private set; }
    }
}
