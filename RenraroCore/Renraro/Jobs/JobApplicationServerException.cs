using System;

namespace Renraro.Jobs
{
    public class JobApplicationServerException : Exception
    {
        public JobApplicationServerException(string message) : base(message)
        {
        }

        public JobApplicationServerException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
