using System;

namespace Ixrora.HeartRateMeter_Interfaces
{
	/// <summary>
	/// Wraps one heart rate measurement packet and decodes its bpm once, at construction.
	/// </summary>
	public class HEART_RATE_MSG
	{
		private byte[] payload; //payload of heart rate measurement msg
		private DateTime timeReceived; //time when msg was received
		private ushort heart_rate_measurement; //bpm

        public HEART_RATE_MSG(byte[] bth_msg_payload, DateTime bth_msg_time_received)
        {
            payload = bth_msg_payload;
            timeReceived = bth_msg_time_received;

            // Shorter payloads carry no heart rate byte; a null payload throws before this check.
            if (payload.Length < 2)
            {
                throw new IxroraHeartRateMeterException("Invalid payload length. Expected at least 2 items");
            }

            // Heart Rate Value is in the 2nd byte.  The 1st byte specifies the
            // 8 or 16 bit format.
            if ((payload[0] & (1 << 0)) != 0)
            {
                // Flag set means a 16-bit little-endian value, e.g. bytes 0x01,0x2C,0x01 give
                // 0x012C = 300 bpm; a truncated packet yields 0.
                if (payload.Length >= 3)
                    heart_rate_measurement = (ushort)(payload[2] << 8 | payload[1]);
                else
                    heart_rate_measurement = 0;
            }
            else
                heart_rate_measurement = (ushort)payload[1];
        }

        //msg payload
		public byte[] MsgPayLoad
		{
			// Returns the caller's array itself, so later changes to it show here but never alter
			// the decoded bpm.
			get
			{
				return payload;
			}
		}

		//time when msg was received
		public DateTime MsgTimeReceived
		{
			set 
			{
				timeReceived = value;
			}
			get
			{
				return timeReceived;
			}
		}

		//pulse in bpm
		public UInt16 MsgHeartRateMeasurement
		{
			get
			{
				return heart_rate_measurement;
			}
		}
	}
}
