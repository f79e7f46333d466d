using System;
using System.Collections.Generic;
using System.IO;

namespace Ixrora.SupportLib
{
    /// <summary>
    /// Keeps timestamped lines in memory and appends them to a text file on SaveToFile.
    /// </summary>
    public class LogFile
    {
        private readonly List<string> m_lines = new List<string>();
        private readonly string m_path;

        public LogFile(string path)
        {
            m_path = path;
            string dir = Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(dir))
                Directory.CreateDirectory(dir);
        }

        public void Log(string line)
        {
            lock (m_lines)
            {
                m_lines.Add(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + line);
            }
        }

        public void SaveToFile()
        {
            lock (m_lines)
            {
                if (m_lines.Count == 0)
                    return;
                File.AppendAllLines(m_path, m_lines);
                m_lines.Clear();
            }
        }
    }
}
