/*
 * Writes a CsvRow as one separated line, the reverse of CsvFileReader.ReadRow. It also stores the
 * produced text back into the row's LineText.
 */
using System.IO;
using System.Text;

namespace Ixrora.SupportLib
{
    public class CsvFileWriter : StreamWriter
    {
        private char m_separator;

        public CsvFileWriter(Stream stream, char separator=',')
            : base(stream)
        {
            FileName = "";
            m_separator = separator;
        }

        public CsvFileWriter(string filename, char separator=',')
            : base(filename)
        {
            FileName = filename;
            m_separator = separator;
        }

        public void WriteRow(CsvRow row)
        {
            StringBuilder builder = new StringBuilder();
            bool first = true;
            foreach (string value in row)
            {
                if (!first)
                {
                    builder.Append(m_separator);
                }
                // Fields containing a quote or the separator are wrapped in quotes with inner
                // quotes doubled. For example, say "hi" is written as "say ""hi""".
                if (value.IndexOfAny(new char[] { '"', m_separator }) != -1)
                {
                    builder.AppendFormat("\"{0}\"", value.Replace("\"", "\"\""));
                }
                else
                {
                    builder.Append(value);
                }
                first = false;
            }
            row.LineText = builder.ToString();
            WriteLine(row.LineText);
        }

        public string FileName { set; get; }
    }
}
