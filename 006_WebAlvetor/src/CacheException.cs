/// <summary>
/// An exception carrying only a message, passed to System.Exception.
/// </summary>
internal sealed class CacheException : System.Exception
{
    public CacheException(string message) : base(message) { }
}
