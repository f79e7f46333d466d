using System;

namespace Ixrora.BikePowerMeter_Ant
{
    /// <summary>
    /// CRC-16/CCITT-FALSE: polynomial 0x1021, initial value 0xFFFF, bits not reflected, no final
    /// XOR. The firmware file header carries it over the whole image.
    /// </summary>
    internal static class Crc16
    {
        public static UInt16 CRC_16_Block_Calculate(byte[] data, uint length)
        {
            UInt16 crc = 0xFFFF;
            for (uint i = 0; i < length; i++)
            {
                crc ^= (UInt16)(data[i] << 8);
                for (int bit = 0; bit < 8; bit++)
                    crc = ((crc & 0x8000) != 0) ? (UInt16)((crc << 1) ^ 0x1021) : (UInt16)(crc << 1);
            }
            return crc;
        }
    }
}
