namespace WebAlvetor.ImageGlue6
{
    internal static class IGException
    {
        internal static System.Exception Create(string message)
        {
            return WebAlvetor.ImageGlue.Internal.IGException.Create(message);
        }

        internal static System.Exception Transcode(System.Exception ex)
        {
            return WebAlvetor.ImageGlue.Internal.IGException.Transcode(ex);
        }
    }
}
