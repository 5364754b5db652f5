namespace Pims.Dal
{
    /// <summary>How a query applies the user's permits.</summary>
    public enum SecurityHandling
    {
        Secure,
        AccessControlled,
        Set,
        ReadAndWrite,
        InheritedWorkflowPermits,
        Off,
        NoSecurity = Off
    }
}
