using System;

namespace Renraro.Scheduling
{
    /// <summary>
    /// A task failure that a retry cannot fix: the worker does not retry.
    /// </summary>
    public class TaskNoNeedToRetryException : Exception
    {
        public TaskNoNeedToRetryException(string message) : base(message)
        {
        }
    }
}
