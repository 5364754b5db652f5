/*
 * Installs the ImageGlue license and sets the library's MaxSize to 7500 on every call.
 */
using WebAlvetor.ImageGlue7;

namespace Norrovia.Imaging.Providers.ImageGlueProviders
{
    class ImageGlueLicense
    {
        internal static void Initialize()
        {
            XSettings.InstallLicense("YOUR-IMAGEGLUE-LICENSE-KEY");
            XSettings.Config.MaxSize = 7500;
        }
    }
}
