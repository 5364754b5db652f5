using System;
using System.Collections.Generic;
using System.Globalization;
using ImageStoreNET.Classes.Data;

namespace ImageStoreNET.Classes.Util
{
    /// <summary>
    /// Builds and reads the URLs of store images:
    /// "{base}ImageStoreNET/QuasaRoHandler.aspx/id=12/cf=3/w=100/fn=photo.jpg". Every setting
    /// travels as a name=value path segment (defaults are left out); a query, where the page adds
    /// one, is not read.
    /// </summary>
    public class UrlBuilder
    {
        public const string HandlerName = "QuasaRoHandler.aspx";

        private string _basePath;

        private UrlBuilder() { }

        public int Id { get; set; }
        public int ConversionFormatId { get; set; }
        public ImageScopes Scope { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public bool PreserveAspectRatio { get; set; } = true;
        public bool UnsharpMask { get; set; }
        public int CompressionQuality { get; set; }
        public int Dpi { get; set; }
        public string ICCProfile { get; set; }
        public string Filename { get; set; }
        public bool Download { get; set; }
        public decimal AspectRatio { get; set; }
        public ImageStorageTypes StorageType { get; set; }
        public ConversionFormatTypes ConversionFormatType { get; set; }

        public static UrlBuilder Create()
        {
            UrlBuilder builder = new UrlBuilder();
            builder._basePath = DataFactory.Instance.ApplicationBasePath;
            return builder;
        }

        public void AddImageScope(ImageScopes scope)
        {
            Scope |= scope;
        }

        /// <summary>Null when the URL is not a store image URL. Reading stops at '?', '#' or '~'.</summary>
        public static UrlBuilder ParseUrl(string url)
        {
            if (url == null)
                return null;
            int handler = url.IndexOf(HandlerName, StringComparison.OrdinalIgnoreCase);
            if (handler < 0)
                return null;
            UrlBuilder builder = new UrlBuilder();
            builder._basePath = url.Substring(0, Math.Max(0, url.LastIndexOf("ImageStoreNET/", handler, StringComparison.OrdinalIgnoreCase)));
            string rest = url.Substring(handler + HandlerName.Length);
            int end = rest.IndexOfAny(new[] { '?', '#', '~' });
            if (end >= 0)
                rest = rest.Substring(0, end);
            foreach (string segment in rest.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = segment.IndexOf('=');
                if (eq > 0)
                    builder.Set(segment.Substring(0, eq), Uri.UnescapeDataString(segment.Substring(eq + 1)));
            }
            return builder;
        }

        private void Set(string name, string value)
        {
            switch (name)
            {
                case "id": Id = int.Parse(value); break;
                case "cf": ConversionFormatId = int.Parse(value); break;
                case "scope": Scope = (ImageScopes)int.Parse(value); break;
                case "w": Width = int.Parse(value); break;
                case "h": Height = int.Parse(value); break;
                case "par": PreserveAspectRatio = value == "1"; break;
                case "usm": UnsharpMask = value == "1"; break;
                case "q": CompressionQuality = int.Parse(value); break;
                case "dpi": Dpi = int.Parse(value); break;
                case "icc": ICCProfile = value; break;
                case "fn": Filename = value; break;
                case "dl": Download = value == "1"; break;
                case "ar": AspectRatio = decimal.Parse(value, CultureInfo.InvariantCulture); break;
                case "st": StorageType = (ImageStorageTypes)int.Parse(value); break;
                case "cft": ConversionFormatType = (ConversionFormatTypes)int.Parse(value); break;
            }
        }

        public override string ToString()
        {
            List<string> segments = new List<string>();
            segments.Add("id=" + Id);
            if (ConversionFormatId != 0) segments.Add("cf=" + ConversionFormatId);
            if (Scope != ImageScopes.None) segments.Add("scope=" + (int)Scope);
            if (Width != 0) segments.Add("w=" + Width);
            if (Height != 0) segments.Add("h=" + Height);
            if (!PreserveAspectRatio) segments.Add("par=0");
            if (UnsharpMask) segments.Add("usm=1");
            if (CompressionQuality != 0) segments.Add("q=" + CompressionQuality);
            if (Dpi != 0) segments.Add("dpi=" + Dpi);
            if (!string.IsNullOrEmpty(ICCProfile)) segments.Add("icc=" + Uri.EscapeDataString(ICCProfile));
            if (Download) segments.Add("dl=1");
            if (AspectRatio != 0) segments.Add("ar=" + AspectRatio.ToString(CultureInfo.InvariantCulture));
            if (StorageType != ImageStorageTypes.Database) segments.Add("st=" + (int)StorageType);
            if (ConversionFormatType != ConversionFormatTypes.Original) segments.Add("cft=" + (int)ConversionFormatType);
            if (!string.IsNullOrEmpty(Filename)) segments.Add("fn=" + Uri.EscapeDataString(Filename));
            return Meridium.UriUtil.EnsureSlashAtEnd(_basePath) + "ImageStoreNET/" + HandlerName + "/" + string.Join("/", segments.ToArray());
        }
    }
}
