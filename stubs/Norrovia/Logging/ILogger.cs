// Stand-in for the Norrovia host API: a log the host keeps per category and name.
using System;

namespace Norrovia.Logging
{
    public interface ILogger
    {
        void Log(string message);

        void Info(string message);

        void Warn(string message);

        void Debug(string message);

        void Error(string message);

        void Error(string message, Exception exception);
    }
}
