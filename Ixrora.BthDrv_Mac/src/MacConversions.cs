/*
 * Converts CoreBluetooth and Foundation values to .NET types: short Bluetooth UUIDs become full
 * 128-bit strings, and dates convert both ways between NSDate and DateTime.
 */
using System;
using CoreBluetooth;
using Foundation;


namespace Ixrora.BthDrv_Mac
{
    public static class MacConversions
    {
        public static string CBUUIDToString(CBUUID uuid)
        {
            string str = uuid.ToString();
            // A 4-character UUID is expanded using the Bluetooth base UUID, so "180F" becomes
            // "0000180F-0000-1000-8000-00805f9b34fb".
            if (str.Length == 4)
                str = $"0000{str}-0000-1000-8000-00805f9b34fb";

            return str;
        }


        public static DateTime NSDateToDateTime(this NSDate date)
        {
            // Based on Xamarin.Forms.Platform.iOS.ClampDate
            const double min = -63113904000d;
            const double max = 252423993599d;

            var sec = date.SecondsSinceReferenceDate;
            // Seconds outside this window clamp to DateTime.MinValue or MaxValue instead of
            // reaching the cast.
            if (sec < min)
                return DateTime.MinValue;

            if (sec > max)
                return DateTime.MaxValue;

            return (DateTime)date;
        }

        public static NSDate DateTimeToNSDate(this DateTime date)
        {
            // https://stackoverflow.com/a/13040119/773113

            if (date.Kind == DateTimeKind.Unspecified)
                date = DateTime.SpecifyKind(date, DateTimeKind.Local);
            // An Unspecified kind has already been relabelled as Local.
            return (NSDate)date;
        }
    }
}
