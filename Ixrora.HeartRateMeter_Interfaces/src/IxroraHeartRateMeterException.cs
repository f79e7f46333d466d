/*
 * Exception type for heart rate meter errors; each constructor puts a fixed label before the
 * message, so "Invalid payload length" becomes "Heart Rate Meter Client Error : Invalid payload
 * length".
 */
using System;

namespace Ixrora.HeartRateMeter_Interfaces
{
    /// Heart Rate Meter Client Exception
    public class IxroraHeartRateMeterException : Exception
    {
        const string exc_msg = "Heart Rate Meter Client Error : ";

        public IxroraHeartRateMeterException()
            : base(exc_msg)
        {
        }

        public IxroraHeartRateMeterException(string aux_msg)
            : base(String.Format("{0}{1}", exc_msg, aux_msg))
        {
        }

        /// <summary>
        /// Adds the same label and keeps the caught exception as InnerException.
        /// </summary>
        public IxroraHeartRateMeterException(string aux_msg, Exception inner)
            : base(String.Format("{0}{1}", exc_msg, aux_msg), inner)
        {
        }
    }
}
