// Stands in for the GeoidHeightsDotNet package (EGM96 geoid undulation); its data grid would outgrow its callers, so the undulation is 0 everywhere.
namespace GeoidHeightsDotNet
{
    public static class GeoidHeights
    {
        /// <summary>
        /// Height of the geoid above the WGS84 ellipsoid in metres at lat, lon (degrees). Here 0:
        /// GPS altitudes are taken as heights above sea level as they are.
        /// </summary>
        public static double undulation(double lat, double lon)
        {
            return 0.0;
        }
    }
}
