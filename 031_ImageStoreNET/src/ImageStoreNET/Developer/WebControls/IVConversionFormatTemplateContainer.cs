/*
 * Holds one conversion format as the naming container for an instantiated item template, and
 * exposes it read-only as CurrentFormat for that template's binding expressions.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace ImageStoreNET.Developer.WebControls
{
    public class IVConversionFormatTemplateContainer : Control, INamingContainer
    {
        private Core.IVConversionFormat _conversionFormat;

        public Core.IVConversionFormat CurrentFormat
        {
            get { return _conversionFormat; }
        }

        public IVConversionFormatTemplateContainer(Core.IVConversionFormat conversionFormat)
        {
            _conversionFormat = conversionFormat;
        }
    }
}
