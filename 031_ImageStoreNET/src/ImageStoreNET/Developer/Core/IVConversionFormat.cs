using ImageStoreNET.Classes.Data;
using ImageStoreNET.Classes.Util;

namespace ImageStoreNET.Developer.Core
{
    /// <summary>
    /// A conversion format offered for one file, with the URL of the file in that format.
    /// </summary>
    public class IVConversionFormat
    {
        private readonly ConversionFormat _conversionFormat;
        private readonly int _fileId;

        internal IVConversionFormat(ConversionFormat conversionFormat, int fileId)
        {
            _conversionFormat = conversionFormat;
            _fileId = fileId;
        }

        public int Id
        {
            get { return _conversionFormat.ConversionFormatId; }
        }

        public string Name
        {
            get { return _conversionFormat.TranslatedName; }
        }

        public int Width
        {
            get { return _conversionFormat.Width; }
        }

        public int Height
        {
            get { return _conversionFormat.Height; }
        }

        public string Url
        {
            get
            {
                UrlBuilder builder = UrlBuilder.Create();
                builder.Id = _fileId;
                builder.ConversionFormatId = _conversionFormat.ConversionFormatId;
                return builder.ToString();
            }
        }
    }
}
