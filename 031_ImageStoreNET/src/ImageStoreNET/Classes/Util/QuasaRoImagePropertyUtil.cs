using System;
using EPiServer.Core;
using ImageStoreNET.Classes.Data;

namespace ImageStoreNET.Classes.Util
{
    /// <summary>
    /// Settings of an image property on its page: the conversion format editors must pick
    /// ("{name}___ConversionFormat", an id or a format name) and whether the format wizard opens,
    /// and the rendering attributes that override a stored image URL.
    /// </summary>
    public class QuasaRoImagePropertyUtil
    {
        private readonly string _propertyName;
        private readonly string _pageUrl;

        public QuasaRoImagePropertyUtil(string propertyName, string pageUrl)
        {
            _propertyName = propertyName;
            _pageUrl = pageUrl;
        }

        private object PageSetting(string suffix)
        {
            PageReference reference = PageReference.ParseUrl(_pageUrl);
            if (!reference.IsValue())
                return null;
            try
            {
                return EPiServer.DataFactory.Instance.GetPage(reference)[_propertyName + suffix];
            }
            catch (PageNotFoundException)
            {
                return null;
            }
        }

        /// <summary>The id of the page's format for the property, "" when the page sets none.</summary>
        public string ConversionFormatId
        {
            get
            {
                object setting = PageSetting("___ConversionFormat");
                if (setting == null)
                    return "";
                int id;
                if (int.TryParse(setting.ToString(), out id))
                    return id.ToString();
                foreach (ConversionFormat cf in DataFactory.Instance.AllConversionFormats)
                    if (string.Equals(cf.Name, setting.ToString(), StringComparison.OrdinalIgnoreCase))
                        return cf.ConversionFormatId.ToString();
                return "";
            }
        }

        /// <summary>The wizard opens when the page sets no format for the property.</summary>
        public bool EnableSelectConversionFormatWizard
        {
            get { return ConversionFormatId.Length == 0; }
        }

        /// <summary>Takes width, height, quality and conversionformat from the rendering attributes that are set.</summary>
        public static void UpdateUrlBuilderFromAttributes(UrlBuilder urlBuilder, Func<string, string> attribute)
        {
            int value;
            if (int.TryParse(attribute("width"), out value))
                urlBuilder.Width = value;
            if (int.TryParse(attribute("height"), out value))
                urlBuilder.Height = value;
            if (int.TryParse(attribute("quality"), out value))
                urlBuilder.CompressionQuality = value;
            if (int.TryParse(attribute("conversionformat"), out value))
                urlBuilder.ConversionFormatId = value;
        }
    }
}
