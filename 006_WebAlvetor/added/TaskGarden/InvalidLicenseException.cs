// The worker process's invalid-licence exception.
using System;

namespace WebAlvetor.TaskGarden
{
    [Serializable]
    public class InvalidLicenseException : Exception
    {
        public InvalidLicenseException()
        {
        }

        public InvalidLicenseException(string message) : base(message)
        {
        }

        public InvalidLicenseException(Exception inner) : base(inner?.Message, inner)
        {
        }

        public InvalidLicenseException(string message, Exception inner) : base(message, inner)
        {
        }
    }
}
