using System;

namespace Renraro.Scheduling
{
    public class TaskException : Exception
    {
        public TaskException(string message) : base(message)
        {
        }
    }
}
