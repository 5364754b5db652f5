// Stand-in for the Norrovia host API: Current gives the solution logs (/Files/System/Log/<category>/<name>),
// System the system logs (/Files/System/Log/System/<category>/<name>).
using System.IO;
using Norrovia.Core;

namespace Norrovia.Logging
{
    public class LogManager
    {
        private readonly string folder;

        private LogManager(string folder)
        {
            this.folder = folder;
        }

        public static LogManager Current { get; } = new LogManager("/Files/System/Log/");

        public static LogManager System { get; } = new LogManager("/Files/System/Log/System/");

        /// <summary>When set (by a host program), every log line is also written to the console.</summary>
        public static bool EchoToConsole { get; set; }

        public ILogger GetLogger(string category)
        {
            return GetLogger(category, category + ".log");
        }

        public ILogger GetLogger(string category, string name)
        {
            return new FileLogger(Path.Combine(SystemInformation.MapPath(folder + category), Path.GetFileName(name)));
        }
    }
}
