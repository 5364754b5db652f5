using System;

namespace Renraro.Actions
{
    /// <summary>One executed step of an action run: which command, when, and how it ended.</summary>
    public class ActCommandExecutionInfo
    {
        public ActCommandExecutionInfo(ActCommandBase command, DateTime startedUtc, TimeSpan duration, Exception error = null)
        {
            Command = command;
            StartedUtc = startedUtc;
            Duration = duration;
            Error = error;
        }

        public ActCommandBase Command { get; }
        public DateTime StartedUtc { get; }
        public TimeSpan Duration { get; }
        public Exception Error { get; }
        public bool Succeeded => Error == null;
    }
}
