using System;

namespace Renraro.ContentStore
{
    /// <summary>The installed license grants no Content Store.</summary>
    public class ContentStoreLicenseException : Exception
    {
        public ContentStoreLicenseException() : base("The license does not include the Content Store.")
        {
        }
    }
}
