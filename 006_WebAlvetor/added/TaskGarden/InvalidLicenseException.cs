// Restored for the build: the TaskGarden worker-process exception InvalidLicenseException, missing from every copy.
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
