/*
 * Parses a FIT file in one pass in the constructor and keeps the results in public fields for the
 * tests. The header's data size bounds the record loop. Definition records are kept by local
 * number, and each data record is decoded with the latest definition for its local number.
 */
using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Reads a FIT file back: the header, the file CRC, and each data message as its global number
/// with its fields' values by field number (integers of up to 4 bytes).
/// </summary>
public class FitReader
{
    public int HeaderSize, ProtocolVersion, DataSize;
    public string DataType;
    public bool HeaderCrcOk, FileCrcOk;
    public List<KeyValuePair<int, Dictionary<int, long>>> Messages = new List<KeyValuePair<int, Dictionary<int, long>>>();

    public FitReader(string file_name)
    {
        byte[] b = File.ReadAllBytes(file_name);
        HeaderSize = b[0];
        ProtocolVersion = b[1];
        DataSize = BitConverter.ToInt32(b, 4);
        DataType = System.Text.Encoding.ASCII.GetString(b, 8, 4);
        // The header CRC is checked only for a 14-byte header, over its first 12 bytes, against
        // the value stored at bytes 12 and 13.
        HeaderCrcOk = HeaderSize == 14 && Crc(b, 0, 12) == BitConverter.ToUInt16(b, 12);
        // Running the CRC over the whole file, stored CRC included, gives 0 when it matches; the
        // length must also be exactly header plus data plus 2 CRC bytes.
        FileCrcOk = b.Length == HeaderSize + DataSize + 2 && Crc(b, 0, b.Length) == 0;

        var definitions = new Dictionary<int, KeyValuePair<int, List<int[]>>>();
        int pos = HeaderSize, end = HeaderSize + DataSize;
        while (pos < end)
        {
            byte header = b[pos++];
            int local = header & 0x0F;
            if ((header & 0x40) != 0)
            {
                // As read here: a skipped byte, an architecture byte where 1 means big-endian, the
                // global number in that byte order, the field count, then 3 bytes per field. Only
                // the field number and size are kept, and the third slot holds the endianness.
                bool big_endian = b[pos + 1] == 1;
                int global = big_endian ? (b[pos + 2] << 8) | b[pos + 3] : b[pos + 2] | (b[pos + 3] << 8);
                int count = b[pos + 4];
                pos += 5;
                var fields = new List<int[]>();
                for (int i = 0; i < count; i++, pos += 3)
                    fields.Add(new[] { b[pos], b[pos + 1], big_endian ? 1 : 0 });
                // With bit 0x20 set, a count byte and 3 bytes per extra field follow, and they are
                // skipped.
                if ((header & 0x20) != 0) pos += 1 + 3 * b[pos];
                definitions[local] = new KeyValuePair<int, List<int[]>>(global, fields);
            }
            else
            {
                var values = new Dictionary<int, long>();
                // A data record whose local number has no definition yet throws
                // KeyNotFoundException.
                foreach (int[] field in definitions[local].Value)
                {
                    long value = 0;
                    // Bytes go in low first: a little-endian 2-byte field 0x34 0x12 gives 0x1234,
                    // and a big-endian one reads index 1 then 0, so 0x12 0x34 also gives 0x1234.
                    // Wider fields keep only 4 bytes, but pos still moves by their full size.
                    for (int i = 0; i < field[1] && i < 4; i++)
                        value |= (long)b[pos + (field[2] == 1 ? field[1] - 1 - i : i)] << (8 * i);
                    values[field[0]] = value;
                    pos += field[1];
                }
                Messages.Add(new KeyValuePair<int, Dictionary<int, long>>(definitions[local].Key, values));
            }
        }
    }

    /// <summary>The FIT CRC-16 (nibble table).</summary>
    public static ushort Crc(byte[] data, int start, int count)
    {
        ushort[] table = { 0x0000, 0xCC01, 0xD801, 0x1400, 0xF001, 0x3C00, 0x2800, 0xE401, 0xA001, 0x6C00, 0x7800, 0xB401, 0x5000, 0x9C01, 0x8801, 0x4400 };
        ushort crc = 0;
        for (int i = start; i < start + count; i++)
        {
            ushort tmp = table[crc & 0xF];
            crc = (ushort)(((crc >> 4) & 0x0FFF) ^ tmp ^ table[data[i] & 0xF]);
            tmp = table[crc & 0xF];
            crc = (ushort)(((crc >> 4) & 0x0FFF) ^ tmp ^ table[(data[i] >> 4) & 0xF]);
        }
        return crc;
    }
}
