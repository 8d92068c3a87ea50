// Stand-in for the outside logging library Diagnostics.Logging.Applet: only the members that
// ConexIOD calls. Each log appends dated lines to its own file.
using System;
using System.Collections.Generic;
using System.IO;

namespace Diagnostics.Logging.Applet
{
    public class LogManager
    {
        private readonly Dictionary<string, Log> m_logs = new Dictionary<string, Log>();

        public static LogManager Instance { get; } = new LogManager();

        /// <summary>
        /// Gives one log for each file name.
        /// </summary>
        public Log GetLog(string fileName)
        {
            lock (m_logs)
            {
                if (!m_logs.TryGetValue(fileName, out Log log))
                {
                    log = new Log(fileName);
                    m_logs.Add(fileName, log);
                }
                return log;
            }
        }
    }

    public class Log
    {
        private readonly string m_fileName;

        internal Log(string fileName)
        {
            m_fileName = fileName;
        }

        public void Error(string source, string message)
        {
            Append("ERROR", source, message);
        }

        public void Info(string source, string message)
        {
            Append("INFO", source, message);
        }

        public void Trace(string source, string message)
        {
            Append("TRACE", source, message);
        }

        private void Append(string level, string source, string message)
        {
            lock (this)
            {
                File.AppendAllText(m_fileName, string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} {1} {2}: {3}{4}",
                    DateTime.Now, level, source, message, Environment.NewLine));
            }
        }
    }
}
