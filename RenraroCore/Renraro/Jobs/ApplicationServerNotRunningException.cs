using System;

namespace Renraro.Jobs
{
    /// <summary>A job was asked for while no Application Server is running to do it.</summary>
    public class ApplicationServerNotRunningException : Exception
    {
        public ApplicationServerNotRunningException() : base("The Application Server is not running.")
        {
        }
    }
}
