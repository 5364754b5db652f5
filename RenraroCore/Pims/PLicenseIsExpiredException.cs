namespace Pims
{
    /// <summary>The installed license has expired.</summary>
    public class PLicenseIsExpiredException : PLicenseException
    {
        public PLicenseIsExpiredException(string message) : base(message)
        {
        }
    }
}
