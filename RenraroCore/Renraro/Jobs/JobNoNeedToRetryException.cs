using System;

namespace Renraro.Jobs
{
    public class JobNoNeedToRetryException : Exception
    {
        public JobNoNeedToRetryException(string message) : base(message)
        {
        }

        public JobNoNeedToRetryException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
