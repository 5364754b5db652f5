namespace Pims
{
    /// <summary>The license allows no more users.</summary>
    public class PLicensedUserLimitReachedException : PLicenseException
    {
        public PLicensedUserLimitReachedException() : base("The licensed number of users has been reached.")
        {
        }
    }
}
