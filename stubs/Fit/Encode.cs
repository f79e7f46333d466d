// Stand-in for the FIT SDK's Mesg and Encode: a message holds the fields that were set, Encode writes FIT records.
using System;
using System.Collections.Generic;
using System.IO;

namespace Dynastream.Fit
{
    /// <summary>
    /// One FIT message: its global message number and the fields that were set, in field-number
    /// order. A field set to null, or to a value its base type cannot hold, is left out.
    /// </summary>
    public abstract class Mesg
    {
        // FIT base types, as written in a field definition.
        protected const byte ENUM = 0x00;
        protected const byte SINT8 = 0x01;
        protected const byte UINT8 = 0x02;
        protected const byte SINT16 = 0x83;
        protected const byte UINT16 = 0x84;
        protected const byte SINT32 = 0x85;
        protected const byte UINT32 = 0x86;
        protected const byte UINT32Z = 0x8C;

        protected const byte TIMESTAMP = 253;

        private readonly ushort m_num;
        private readonly SortedList<byte, byte[]> m_values = new SortedList<byte, byte[]>();
        private readonly SortedList<byte, byte> m_types = new SortedList<byte, byte>();

        protected Mesg(ushort num)
        {
            m_num = num;
        }

        internal ushort Num { get { return m_num; } }

        /// <summary>
        /// Stores value as the FIT raw value round((value + offset) * scale).
        /// </summary>
        protected void SetField(byte num, byte base_type, double? value, double scale = 1, double offset = 0)
        {
            m_values.Remove(num);
            m_types.Remove(num);
            if (!value.HasValue)
                return;

            int size;
            double min, max;
            switch (base_type)
            {
                case SINT8: size = 1; min = sbyte.MinValue; max = sbyte.MaxValue; break;
                case SINT16: size = 2; min = short.MinValue; max = short.MaxValue; break;
                case UINT16: size = 2; min = 0; max = ushort.MaxValue; break;
                case SINT32: size = 4; min = int.MinValue; max = int.MaxValue; break;
                case UINT32:
                case UINT32Z: size = 4; min = 0; max = uint.MaxValue; break;
                default: size = 1; min = 0; max = byte.MaxValue; break;
            }
            double raw = Math.Round((value.Value + offset) * scale);
            if (raw < min || raw > max)
                return;

            long bits = (long)raw;
            byte[] data = new byte[size];
            for (int i = 0; i < size; i++)
                data[i] = (byte)(bits >> (8 * i));
            m_values[num] = data;
            m_types[num] = base_type;
        }

        protected void SetTime(byte num, DateTime time)
        {
            SetField(num, UINT32, time == null ? (double?)null : time.GetTimeStamp());
        }

        /// <summary>
        /// Sets one element of a uint8 array field. The array grows to hold index; elements never
        /// set hold the invalid value 0xFF.
        /// </summary>
        protected void SetArrayElement(byte num, int index, double? value, double scale)
        {
            byte[] data;
            if (!m_values.TryGetValue(num, out data))
                data = new byte[0];
            if (data.Length <= index)
            {
                byte[] grown = new byte[index + 1];
                for (int i = 0; i < grown.Length; i++)
                    grown[i] = (i < data.Length) ? data[i] : (byte)0xFF;
                data = grown;
            }
            double raw = value.HasValue ? Math.Round(value.Value * scale) : 0xFF;
            data[index] = (raw >= 0 && raw < 0xFF) ? (byte)raw : (byte)0xFF;
            m_values[num] = data;
            m_types[num] = UINT8;
        }

        /// <summary>
        /// Definition record: header, reserved, little-endian architecture, global number, then
        /// number, size and base type of each field.
        /// </summary>
        internal byte[] GetDefinition(byte local_type)
        {
            List<byte> record = new List<byte> { (byte)(0x40 | local_type), 0, 0, (byte)m_num, (byte)(m_num >> 8), (byte)m_values.Count };
            foreach (KeyValuePair<byte, byte[]> field in m_values)
            {
                record.Add(field.Key);
                record.Add((byte)field.Value.Length);
                record.Add(m_types[field.Key]);
            }
            return record.ToArray();
        }

        internal byte[] GetData(byte local_type)
        {
            List<byte> record = new List<byte> { local_type };
            foreach (byte[] value in m_values.Values)
                record.AddRange(value);
            return record.ToArray();
        }
    }

    /// <summary>
    /// Writes a FIT file: Open writes the 14-byte header, Write adds definition and data records,
    /// Close patches the data size and header CRC and appends the file CRC. The stream must be
    /// seekable and readable, and stays open.
    /// </summary>
    public class Encode
    {
        private const byte HEADER_SIZE = 14;
        private const byte PROTOCOL_VERSION = 0x10;
        private const ushort PROFILE_VERSION = 2100;

        private Stream m_stream;
        private long m_start;
        private uint m_data_size;
        // Local message type i carries global number m_local_nums[i]; m_local_defs[i] is the
        // definition last written for it.
        private readonly List<ushort> m_local_nums = new List<ushort>();
        private readonly List<byte[]> m_local_defs = new List<byte[]>();

        public void Open(Stream stream)
        {
            m_stream = stream;
            m_start = stream.Position;
            m_data_size = 0;
            m_local_nums.Clear();
            m_local_defs.Clear();
            byte[] header = GetHeader();
            m_stream.Write(header, 0, header.Length);
        }

        public void Write(Mesg mesg)
        {
            int local = m_local_nums.IndexOf(mesg.Num);
            if (local < 0)
            {
                local = m_local_nums.Count;
                m_local_nums.Add(mesg.Num);
                m_local_defs.Add(null);
            }
            byte[] definition = mesg.GetDefinition((byte)local);
            if (m_local_defs[local] == null || !EqualBytes(definition, m_local_defs[local]))
            {
                WriteRecord(definition);
                m_local_defs[local] = definition;
            }
            WriteRecord(mesg.GetData((byte)local));
        }

        public void Write(IEnumerable<Mesg> mesgs)
        {
            foreach (Mesg mesg in mesgs)
                Write(mesg);
        }

        public void Close()
        {
            byte[] header = GetHeader();
            m_stream.Position = m_start;
            m_stream.Write(header, 0, header.Length);

            // The file CRC covers the header and every record.
            m_stream.Position = m_start;
            byte[] buffer = new byte[4096];
            long left = HEADER_SIZE + m_data_size;
            ushort crc = 0;
            while (left > 0)
            {
                int read = m_stream.Read(buffer, 0, (int)Math.Min(buffer.Length, left));
                if (read <= 0)
                    throw new IOException("FIT file shorter than its data size");
                crc = Util.Crc16(crc, buffer, read);
                left -= read;
            }
            m_stream.Position = m_start + HEADER_SIZE + m_data_size;
            m_stream.WriteByte((byte)crc);
            m_stream.WriteByte((byte)(crc >> 8));
            m_stream.Flush();
        }

        private byte[] GetHeader()
        {
            byte[] header = new byte[HEADER_SIZE];
            header[0] = HEADER_SIZE;
            header[1] = PROTOCOL_VERSION;
            header[2] = unchecked((byte)PROFILE_VERSION);
            header[3] = (byte)(PROFILE_VERSION >> 8);
            header[4] = (byte)m_data_size;
            header[5] = (byte)(m_data_size >> 8);
            header[6] = (byte)(m_data_size >> 16);
            header[7] = (byte)(m_data_size >> 24);
            header[8] = (byte)'.';
            header[9] = (byte)'F';
            header[10] = (byte)'I';
            header[11] = (byte)'T';
            ushort crc = Util.Crc16(0, header, 12);
            header[12] = (byte)crc;
            header[13] = (byte)(crc >> 8);
            return header;
        }

        private void WriteRecord(byte[] record)
        {
            m_stream.Write(record, 0, record.Length);
            m_data_size += (uint)record.Length;
        }

        private static bool EqualBytes(byte[] a, byte[] b)
        {
            if (a.Length != b.Length)
                return false;
            for (int i = 0; i < a.Length; i++)
                if (a[i] != b[i])
                    return false;
            return true;
        }
    }
}
