using System;

namespace Pims
{
    /// <summary>
    /// The installed license is missing or not valid; nothing that needs a license may go on.
    /// </summary>
    public class PLicenseException : Exception
    {
        public PLicenseException(string message) : base(message)
        {
        }
    }
}
