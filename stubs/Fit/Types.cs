// Stand-in for the FIT SDK's Dynastream.Fit types: the FIT date-time, the profile enums and values the code uses, and the CRC.
namespace Dynastream.Fit
{
    /// <summary>
    /// A FIT date_time: whole seconds since 1989-12-31 00:00:00 UTC.
    /// </summary>
    public class DateTime
    {
        private static readonly System.DateTime FitEpoch = new System.DateTime(1989, 12, 31, 0, 0, 0, System.DateTimeKind.Utc);

        private readonly uint m_timestamp;

        public DateTime(System.DateTime dateTime)
        {
            m_timestamp = (uint)(dateTime.ToUniversalTime() - FitEpoch).TotalSeconds;
        }

        public uint GetTimeStamp()
        {
            return m_timestamp;
        }
    }

    /// <summary>FIT type "file".</summary>
    public enum File : byte
    {
        Activity = 4
    }

    /// <summary>FIT type "event".</summary>
    public enum Event : byte
    {
        Timer = 0,
        Session = 8,
        Lap = 9,
        Activity = 26
    }

    /// <summary>FIT type "event_type".</summary>
    public enum EventType : byte
    {
        Start = 0,
        Stop = 1,
        StopAll = 4,
        StopDisableAll = 9
    }

    /// <summary>FIT type "sport".</summary>
    public enum Sport : byte
    {
        Cycling = 2
    }

    /// <summary>FIT type "activity".</summary>
    public enum Activity : byte
    {
        Manual = 0
    }

    /// <summary>FIT type "manufacturer" (uint16).</summary>
    public static class Manufacturer
    {
        public const ushort Rotor = 60;
    }

    public static class Util
    {
        private static readonly ushort[] CrcTable =
        {
            0x0000, 0xCC01, 0xD801, 0x1400, 0xF001, 0x3C00, 0x2800, 0xE401,
            0xA001, 0x6C00, 0x7800, 0xB401, 0x5000, 0x9C01, 0x8801, 0x4400
        };

        /// <summary>
        /// FIT CRC-16 of one more byte, low nibble first.
        /// </summary>
        internal static ushort Crc16(ushort crc, byte value)
        {
            ushort tmp = CrcTable[crc & 0xF];
            crc = (ushort)((crc >> 4) & 0x0FFF);
            crc = (ushort)(crc ^ tmp ^ CrcTable[value & 0xF]);
            tmp = CrcTable[crc & 0xF];
            crc = (ushort)((crc >> 4) & 0x0FFF);
            crc = (ushort)(crc ^ tmp ^ CrcTable[(value >> 4) & 0xF]);
            return crc;
        }

        internal static ushort Crc16(ushort crc, byte[] data, int count)
        {
            for (int i = 0; i < count; i++)
                crc = Crc16(crc, data[i]);
            return crc;
        }
    }
}
