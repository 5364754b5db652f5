using System;
using ImageStoreNET.Classes.Handlers;
using ImageStoreNET.Classes.Util;
using ImageStoreNET.Classes.Data;

namespace ImageStoreNET.Developer {
    /// <summary>
    /// Public wrapper that passes every property straight through to an internal UrlBuilder;
    /// ToString gives the resulting URL.
    /// </summary>
    public class IVUrlBuilder {
        private readonly UrlBuilder _urlBuilder;

        public int Id { 
            get { return this._urlBuilder.Id; } 
            set { _urlBuilder.Id = value; }
        }
        /// <summary>
        /// Gets or sets the width.
        /// </summary>
        /// <value>The width.</value>
        public int Width { 
            get { return _urlBuilder.Width; }
            set { _urlBuilder.Width = value; } 
        }
        /// <summary>
        /// Gets or sets the height.
        /// </summary>
        /// <value>The height.</value>
        public int Height { 
            get { return _urlBuilder.Height; }
            set { _urlBuilder.Height = value; } 
        }

        /// <summary>
        /// Gets or sets a value indicating whether [preserve aspect ratio].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [preserve aspect ratio]; otherwise, <c>false</c>.
        /// </value>
        public bool PreserveAspectRatio {
            get { return _urlBuilder.PreserveAspectRatio; }
            set { _urlBuilder.PreserveAspectRatio = value; } 
        }

        /// <summary>
        /// Gets or sets a value indicating whether [unsharp mask].
        /// </summary>
        /// <value><c>true</c> if [unsharp mask]; otherwise, <c>false</c>.</value>
        public bool UnsharpMask {
            get { return _urlBuilder.UnsharpMask; }
            set { _urlBuilder.UnsharpMask = value; }
        }
        /// <summary>
        /// Gets or sets the compression quality.
        /// </summary>
        /// <value>The compression quality.</value>
        public int CompressionQuality {
            get { return _urlBuilder.CompressionQuality; }
            set { _urlBuilder.CompressionQuality = value; } 
        }
        /// <summary>
        /// Gets or sets the filename.
        /// </summary>
        /// <value>The filename.</value>
        public string Filename { 
            get { return _urlBuilder.Filename; }
            set { _urlBuilder.Filename = value; } 
        }
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="UrlBuilder"/> is download.
        /// </summary>
        /// <value><c>true</c> if download; otherwise, <c>false</c>.</value>
        public bool Download { 
            get { return _urlBuilder.Download; }
            set { _urlBuilder.Download = value; } 
        }
        /// <summary>
        /// Gets or sets the aspect ratio.
        /// </summary>
        /// <value>The aspect ratio.</value>
        public decimal AspectRatio { 
            get { return _urlBuilder.AspectRatio; }
            set { _urlBuilder.AspectRatio = value; } 
        }

        /// <summary>
        /// Gets or sets the conversion format ID
        /// </summary>
        public int ConversionFormatId {
            get { return _urlBuilder.ConversionFormatId; }
            set { _urlBuilder.ConversionFormatId = value; } 
        }

        /// <summary>
        /// Gets or sets the name of the conversion format. 
        /// </summary>
        /// <value>The name of the conversion format.</value>
        public string ConversionFormatName
        {
            get
            {
                // Throws NullReferenceException if no format matches the current ID, such as 0.
                return DataFactory.Instance.AllConversionFormats.GetConversionFormatByConversionFormatId(_urlBuilder.ConversionFormatId).TranslatedName;
            }
            set
            {
                // A null or empty name clears the conversion format by setting the ID to 0.
                if (string.IsNullOrEmpty(value))
                {
                    _urlBuilder.ConversionFormatId = 0;
                    return;
                }
                foreach (ConversionFormat cf in DataFactory.Instance.AllConversionFormats)
                {
                    // Names are compared on TranslatedName, case-insensitively, so the match
                    // depends on the current translation; the first match wins.
                    if (cf.TranslatedName.ToLower() == value.ToLower())
                    {
                        _urlBuilder.ConversionFormatId = cf.ConversionFormatId;
                        return;
                    }
                }
                // An unknown name leaves the current format ID unchanged.
                throw new System.ArgumentException("There is no conversion format with the specified name");
            }
        }

        /// <summary>
        /// This constructor will initialize an instance of <see cref="UrlBuilder"/> with the root url of ImageStoreNet
        /// </summary>
        public IVUrlBuilder() {
            this._urlBuilder = UrlBuilder.Create();
        }


        private IVUrlBuilder( UrlBuilder ub ) {
            _urlBuilder = ub;
        }

        #region Implementations
        /// <summary>
        /// Return the url generated by the properties of this object
        /// </summary>
        /// <returns></returns>
        public override string ToString() {
            return _urlBuilder.ToString();
        }
        /// <summary>
        /// Returns null when the URL cannot be parsed, so callers must check before using the
        /// result.
        /// </summary>
        public static IVUrlBuilder ParseUrl( string url ) {
            UrlBuilder ub = UrlBuilder.ParseUrl( url );
            if( ub == null ) {
                return null;
            }
            return new IVUrlBuilder( ub );
        }
        /// <summary>
        /// Returns an url for download/view the file without any parameters
        /// </summary>
        /// <param name="fileId"> </param>
        /// <returns></returns>
        public static string GetDownloadUrl( int fileId ) {
            // Only the ID and the Original image scope are set; all resize and format settings are
            // left at their defaults.
            UrlBuilder urlBuilder = UrlBuilder.Create();
            urlBuilder.Id = fileId;
            urlBuilder.AddImageScope( ImageScopes.Original );
            return urlBuilder.ToString();
        }
        #endregion
    }
}
