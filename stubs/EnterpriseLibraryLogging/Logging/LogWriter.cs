// Stand-in for Enterprise Library Logging's LogWriter: writes each message as one time-stamped line
// to a file (its folder is created) or, with no file, to the console.
using System;
using System.IO;

namespace Microsoft.Practices.EnterpriseLibrary.Logging
{
    public class LogWriter
    {
        private readonly object sync = new object();

        public LogWriter(string fileName)
        {
            FileName = fileName;
        }

        /// <summary>Full path of the log file; null writes to the console.</summary>
        public string FileName { get; private set; }

        public void Write(object message)
        {
            string line = string.Format("{0:yyyy-MM-dd HH:mm:ss} {1}", DateTime.Now, message);
            lock (sync)
            {
                if (FileName == null)
                {
                    Console.WriteLine(line);
                    return;
                }
                Directory.CreateDirectory(Path.GetDirectoryName(FileName));
                File.AppendAllText(FileName, line + Environment.NewLine);
            }
        }
    }
}
