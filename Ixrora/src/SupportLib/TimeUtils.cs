/*
 * Returns milliseconds since the Unix epoch, counted from local time, not UTC.
 */
using System;

namespace Ixrora.SupportLib
{
    public class TimeUtils
    {

        public static double TIME_GetCurrentTime_msec() { return DateTime.Now.Subtract(new DateTime(1970, 1, 1)).TotalMilliseconds; }


    }
}
