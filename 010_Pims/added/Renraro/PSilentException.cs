namespace Renraro
{
    /// <summary>An error that ends what is running without a message to the user.</summary>
    public class PSilentException : PException
    {
    }
}
