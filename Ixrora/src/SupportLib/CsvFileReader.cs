/*
 * Reads delimited text one line at a time into a reusable CsvRow, with a configurable separator
 * character. Fields may be wrapped in double quotes, and a doubled quote inside them stands for
 * one quote. Because ReadLine is used, a quoted field cannot span lines.
 */
using System.IO;

namespace Ixrora.SupportLib
{
    public class CsvFileReader : StreamReader
    {
        private char m_separator;

        public CsvFileReader(Stream stream, char separator=',')
            : base(stream)
        {
            FileName = "";
            m_separator = separator;
        }

        public CsvFileReader(string filename, char separator=',')
            : base(filename)
        {
            FileName = filename;
            m_separator = separator;
        }

        public bool ReadRow(CsvRow row)
        {
            row.Clear();
            row.LineText = ReadLine();
            // Both end of stream (null) and a blank line return false, so a blank line stops a
            // read loop.
            if (string.IsNullOrEmpty(row.LineText))
            {
                return false;
            }

            int pos = 0;
            int columns = 0;

            while (pos < row.LineText.Length)
            {
                string value;

                // Special handling for quoted field
                if (row.LineText[pos] == '"')
                {
                    // Skip initial quote
                    pos++;

                    // Parse quoted value
                    int start = pos;
                    while (pos < row.LineText.Length)
                    {
                        // Test for quote character
                        if (row.LineText[pos] == '"')
                        {
                            // Found one
                            pos++;

                            // If two quotes together, keep one
                            // Otherwise, indicates end of value
                            if (pos >= row.LineText.Length || row.LineText[pos] != '"')
                            {
                                // Stepping back leaves pos on the closing quote, so the substring
                                // excludes it. The skip loop below then discards it and any text
                                // up to the separator. For example, with a,"b""c",d the value is
                                // b""c, which becomes b"c.
                                pos--;
                                break;
                            }
                        }
                        pos++;
                    }
                    value = row.LineText.Substring(start, pos - start);
                    // Pairs are kept together while scanning and collapsed only here.
                    value = value.Replace("\"\"", "\"");
                }
                else
                {
                    // Parse unquoted value
                    int start = pos;
                    while (pos < row.LineText.Length && row.LineText[pos] != m_separator)
                    {
                        pos++;
                    }
                    value = row.LineText.Substring(start, pos - start);
                }

                // Add field to list
                if (columns < row.Count)
                {
                    row[columns] = value;
                }
                else
                {
                    row.Add(value);
                }
                columns++;

                // Eat up to and including next separator
                while (pos < row.LineText.Length && row.LineText[pos] != m_separator)
                {
                    pos++;
                }
                // Steps past the separator. A separator at the very end leaves pos at the line
                // length, so the loop ends without adding an empty final field.
                if (pos < row.LineText.Length)
                {
                    pos++;
                }
            }
            // Delete any unused items
            while (row.Count > columns)
            {
                row.RemoveAt(columns);
            }

            // Return true if any columns read
            return (row.Count > 0);
        }

        public string FileName { set; get; }
    }
}
