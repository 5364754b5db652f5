namespace Renraro.Model
{
    /// <summary>
    /// Whether the session user may use an application function.
    /// </summary>
    public enum Access
    {
        Denied = 0,
        Granted = 1
    }
}
