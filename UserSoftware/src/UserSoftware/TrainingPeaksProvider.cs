/*
 * Configures the shared OAuth flow for Training Peaks with the file:write scope. The sandBox flag
 * picks sandbox or production hosts for all three endpoints together. GetProvider takes that
 * choice from WebUpload_trainingpeaks.TRAINING_PEAKS_SANDBOX.
 */
namespace UserSoftware
{
	public class TrainingPeaksProvider : OwnAuthenticator
	{
		public bool SandBox { get; private set; }
		public TrainingPeaksProvider(bool sandBox = false) : base("Training Peaks Login",
			"YOUR_TRAININGPEAKS_CLIENT_ID",
			"YOUR_TRAININGPEAKS_CLIENT_SECRET",
			"file:write",
			sandBox ? "https://oauth.sandbox.trainingpeaks.com/oauth/authorize" : "https://oauth.trainingpeaks.com/oauth/authorize",
			CGlobal.REDIRECT_URI,
			sandBox ? "https://oauth.sandbox.trainingpeaks.com/oauth/token" : "https://oauth.trainingpeaks.com/oauth/token",
			sandBox ? "https://oauth.sandbox.trainingpeaks.com/oauth/deauthorize" : "https://oauth.trainingpeaks.com/oauth/deauthorize")
		{
		}

		public static TrainingPeaksProvider GetProvider()
		{
			return new TrainingPeaksProvider(WebUpload_trainingpeaks.TRAINING_PEAKS_SANDBOX);
		}
	}
}
