/*
 * Handles URL page properties during mirroring. Only links to the image handler page are touched;
 * other values pass through unchanged or yield null. On export, SetImageFileName appends "~exp:"
 * and a virtual file path to the link, and the Get members read the image, file and conversion
 * format from the link's parsed query. On import, SetNewId and SetImportConversionFormat cut off
 * the "~exp:" suffix, parse the link with UrlBuilder, rewrite its id, file name or format, and
 * store the rebuilt URL. The "exp:" marker is what separates exported values from imported ones.
 */
namespace QuasaRo.EPiServer5.Mirroring
{
    using System;
    using ImageStoreNET.Classes.Data;
    using ImageStoreNET.Classes.Util;
    using EPiServer.Core;
    using System.IO;

    /// <summary>
    /// MirroringPropertyURL takes care of a specific
    /// EPiServer Datatype (URL) for mirroring.
    /// </summary>
    class MirroringPropertyURL : IMirroringProperty
    {

        /// <summary>
        /// Only links that contain "QuasaRoHandler.aspx" refer to stored images; any other URL
        /// returns null.
        /// </summary>
        public DataObject GetDataObject(RawProperty rawProperty)
        {
            string value = rawProperty.Value;
            if (!value.Contains("QuasaRoHandler.aspx"))
            {
                return null;
            }
            UrlBuilder urlBuilder = UrlBuilder.ParseUrl(rawProperty.Value);
            DataObject dataObject = null;
            // Looks up the object by the id parsed from the link, and returns whatever the out
            // parameter receives.
            DataFactory.Instance.GetDataObject(urlBuilder.Id, out dataObject);
            return dataObject;
        }

        public FileInfo GetExportingFile(RawProperty rawProperty)
        {
            string value = rawProperty.Value;
            if (!value.Contains("QuasaRoHandler.aspx"))
            {
                return null;
            }
            // Resolves the image through the handler's own URL parsing and returns its file.
            return ImageStoreNET.Classes.Handlers.ImageHandler.ParseUrlAndGetImage(rawProperty.Value).File;
        }

        public string GetVirtualFilename(RawProperty rawProperty)
        {
            if (IsExported(rawProperty))
            {
                string value = rawProperty.Value;
                // Returns the text after the last "exp:". For example,
                // "...aspx?id=5~exp:/mirror/a.jpg" gives "/mirror/a.jpg".
                return value.Substring(value.LastIndexOf("exp:") + 4);
            }
            return null;
        }

        public RawProperty SetNewId(RawProperty rawProperty, string newId)
        {
            string value = rawProperty.Value;
            if (!value.Contains("QuasaRoHandler.aspx"))
            {
                return rawProperty;
            }

            Int32 fileId;
            // The return value is ignored, so a non-numeric newId leaves fileId at 0.
            Int32.TryParse(newId, out fileId);
            // strip away exp part (if there)
            if (value.Contains("exp:"))
            {
                // Cuts from one character before "exp:", which also removes the "~" that
                // SetImageFileName placed in front of it.
                value = value.Substring(0, value.IndexOf("exp:") - 1);
            }

            // add filename  
            UrlBuilder urlBuilder = UrlBuilder.ParseUrl(value);
            // File-system images are addressed by file name, so newId becomes the file name and
            // the id is set to -1. Database images are addressed by the numeric id, with an empty
            // file name.
            if (urlBuilder.StorageType == ImageStorageTypes.FileSystem)
            {
                urlBuilder.Filename = newId;
                urlBuilder.Id = -1;
            }
            else
            {
                urlBuilder.Filename = "";
                urlBuilder.Id = fileId;
            }

            rawProperty.Value = urlBuilder.ToString();

            return rawProperty;
        }

     
        public bool IsImported(RawProperty rawProperty)
        {
            return !rawProperty.Value.Contains("exp:");
        }

        public bool IsExported(RawProperty rawProperty)
        {
            return rawProperty.Value.Contains("exp:");
        }

        public RawProperty SetImageFileName(RawProperty rawProperty, string filename)
        {
            if (!String.IsNullOrEmpty(rawProperty.Value) && rawProperty.Value.Contains("QuasaRoHandler.aspx"))
            {

                // strip away exp part (if there)
                if (rawProperty.Value.Contains("exp:"))
                {
                    // Drops an earlier export suffix together with its "~", so a repeated export
                    // does not stack two suffixes.
                    rawProperty.Value = rawProperty.Value.Substring(0, rawProperty.Value.IndexOf("exp:") - 1);
                }
                
                // Appends "~exp:", the mirroring virtual path with a trailing slash ensured, and
                // the file name. For example, a path of "/mirror" and "photo.jpg" give
                // "~exp:/mirror/photo.jpg".
                rawProperty.Value += "~exp:" + 
                    Meridium.UriUtil.EnsureSlashAtEnd(DataFactory.Instance.MirroringVirtualPath) + filename;
            }
            return rawProperty;
        }

        public ImageStorageTypes GetImportImageStorageTypes(RawProperty rawProperty)
        {
            // Anything other than a handler link stored on the file system, including an empty
            // value, is imported into the database.
            if (!String.IsNullOrEmpty(rawProperty.Value) && rawProperty.Value.Contains("QuasaRoHandler.aspx"))
            {
                string value = rawProperty.Value;
                UrlBuilder urlBuilder = UrlBuilder.ParseUrl(value);

                if (urlBuilder.StorageType == ImageStorageTypes.FileSystem)
                {
                    return ImageStorageTypes.FileSystem;
                }
            }

            return ImageStorageTypes.Database;
        }

       
        public ConversionFormat GetExportConversionFormat(RawProperty rawProperty)
        {
            if (!String.IsNullOrEmpty(rawProperty.Value) && rawProperty.Value.Contains("QuasaRoHandler.aspx"))
            {
                string value = rawProperty.Value;

                UrlBuilder urlBuilder = UrlBuilder.ParseUrl(value);
                // Only links carrying a positive conversion format id are looked up. The format is
                // found by matching that id among the formats of the image's album.
                if (urlBuilder.ConversionFormatId > 0)
                {
                    DataObject dataObject;
                    DataFactory.Instance.GetDataObject(urlBuilder.Id, out dataObject);

                    foreach (ConversionFormat format in dataObject.Album.ConversionFormats)
                    {
                        if (format.ConversionFormatId == urlBuilder.ConversionFormatId)
                        {
                            return format;
                        }
                    }
                }
            }
            return null;
        }

        public RawProperty SetImportConversionFormat(RawProperty rawProperty, int formatId)
        {
            // A formatId of zero or less leaves the property unchanged.
            if (formatId > 0)
            {
                string value = rawProperty.Value;
                // strip away exp part (if there)
                if (value.Contains("exp:"))
                {
                    // Same cut as in SetNewId, removing the "~exp:" suffix before the link is
                    // parsed.
                    value = value.Substring(0, value.IndexOf("exp:") - 1);
                }

                UrlBuilder urlBuilder = UrlBuilder.ParseUrl(value);
                urlBuilder.ConversionFormatId = formatId;
                rawProperty.Value = urlBuilder.ToString();
            }
            return rawProperty;
        }

        public RawProperty Initialize(object sender, EPiServer.Core.Transfer.TransformPropertyEventArgs e)
        {
            // Passes the source property through unchanged.
            return e.PropertySource;
        }
       
    }

}
