/*
 * Configures the shared OAuth flow for Strava with its authorize, token and deauthorize endpoints
 * and the view_private,write scope; GetProvider hands out a new instance per call.
 */
namespace UserSoftware
{
	public class StravaProvider : OwnAuthenticator
	{
		public StravaProvider() : base("Strava Login",
			"YOUR_STRAVA_CLIENT_ID",
			"YOUR_STRAVA_CLIENT_SECRET",
			"view_private,write",
			"https://www.strava.com/oauth/authorize",
			CGlobal.REDIRECT_URI,
			"https://www.strava.com/oauth/token",
			"https://www.strava.com/oauth/deauthorize")
		{
		}

		public static StravaProvider GetProvider()
		{
			return new StravaProvider();
		}
	}
}
