/*
 * Converts a Java UUID to a System.Guid by parsing its hyphenated text, which the "d" format
 * requires exactly.
 */
using System;

using Ixrora.BthDrv_Interfaces;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Widget;
using Android.Bluetooth;

namespace Ixrora.BthDrv_Droid
{
    public static class DroidConversions
    {
        public static System.Guid JavaUUIDToUuid(Java.Util.UUID java_uuid)
        {
            return Guid.ParseExact(java_uuid.ToString(), "d");
        }
    }
}
