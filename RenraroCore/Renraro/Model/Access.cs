namespace Renraro.Model
{
    /// <summary>
    /// Whether the session user may use an application function.
    /// </summary>
    public enum Access
    {
        Deny = 0,
        Allow = 1
    }
}
