// Stand-in for the Norrovia host API: base of the providers that convert an image by ConvertParameters.
using Norrovia.Imaging.ImageHandling;

namespace Norrovia.Imaging
{
    public abstract class ImageConverterProvider
    {
        public abstract byte[] Convert(ConvertParameters convertParameters);
    }
}
