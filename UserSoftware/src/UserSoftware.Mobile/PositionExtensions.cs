using System;
using Plugin.Geolocator.Abstractions;

namespace UserSoftware
{
    public static class PositionExtensions
    {
        /// <summary> Mean radius of the Earth (m) </summary>
        const double EARTH_RADIUS_M = 6371008.8;

        /// <summary>
        /// Great-circle distance in metres between two positions (haversine formula); the
        /// altitude is not taken into account.
        /// </summary>
        public static double DistanceFrom(this Position position, Position other)
        {
            double lat1 = position.Latitude * Math.PI / 180;
            double lat2 = other.Latitude * Math.PI / 180;
            double d_lat = lat2 - lat1;
            double d_lon = (other.Longitude - position.Longitude) * Math.PI / 180;
            double a = Math.Sin(d_lat / 2) * Math.Sin(d_lat / 2) + Math.Cos(lat1) * Math.Cos(lat2) * Math.Sin(d_lon / 2) * Math.Sin(d_lon / 2);
            return 2 * EARTH_RADIUS_M * Math.Asin(Math.Min(1, Math.Sqrt(a)));
        }
    }
}
