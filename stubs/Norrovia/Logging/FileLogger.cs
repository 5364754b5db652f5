// Stand-in for the Norrovia host API: a logger appending lines to a file under /Files/System/Log.
using System;
using System.IO;

namespace Norrovia.Logging
{
    public class FileLogger : ILogger
    {
        private static readonly object WriteLock = new object();

        public FileLogger(string path)
        {
            FilePath = path;
        }

        public string FilePath { get; }

        public void Log(string message) => Write("", message);

        public void Info(string message) => Write("INFO ", message);

        public void Warn(string message) => Write("WARN ", message);

        public void Debug(string message) => Write("DEBUG ", message);

        public void Error(string message) => Write("ERROR ", message);

        public void Error(string message, Exception exception) => Write("ERROR ", message + (exception != null ? " " + exception : ""));

        private void Write(string level, string message)
        {
            string line = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + level + message;
            lock (WriteLock)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
                File.AppendAllText(FilePath, line + System.Environment.NewLine);
            }

            if (LogManager.EchoToConsole)
            {
                Console.WriteLine(line);
            }
        }
    }
}
