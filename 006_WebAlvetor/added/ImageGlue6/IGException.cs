// Restored for the build: the ImageGlue6 callers raise the library's exception through this name (ImageLoader2 and
// others name it WebAlvetor.ImageGlue6.IGException; inside the namespace it hides the global IGException alias); it
// hands on to WebAlvetor.ImageGlue.Internal.IGException: Create, and Transcode (the ImageGlue6 metadata readers wrap
// caught exceptions with it, as the rest of the library does with the internal one's Transcode).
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
