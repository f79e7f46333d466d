/*
 * A single, lazily created object that lists the services a ride can be uploaded to: Strava and
 * TrainingPeaks.
 */
using System.Collections.Generic;

namespace UserSoftware
{
    /// <summary> The web services a ride can be shared with </summary>
    public class ListWebUploaders
    {
        private static ListWebUploaders singleton = null;

        public static ListWebUploaders Instance
        {
            get
            {
                if (singleton == null)
                {
                    singleton = new ListWebUploaders();
                }
                return singleton;
            }
        }

        public IEnumerable<IWebUpload> GetListWebUploaders()
        {
            // Each call builds new uploader objects, so callers never share instances between
            // calls.
            return new List<IWebUpload> { new WebUpload_strava(), new WebUpload_trainingpeaks() };
        }
    }
}
