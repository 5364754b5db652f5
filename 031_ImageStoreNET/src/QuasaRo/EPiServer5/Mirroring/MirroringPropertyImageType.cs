/*
 * Converts an image property's raw value between its stored URL form and the form used when pages
 * are mirrored. On export, SetImageFileName appends a "~exp:" marker with the mirroring virtual
 * path and file name. IsExported, IsImported and GetVirtualFilename read that marker, while
 * SetNewId and GetImportImageStorageTypes strip it and any query string before parsing the URL
 * with UrlBuilder. Conversion formats are not handled: export yields null and import returns the
 * property unchanged.
 */
using System;
using System.IO;
using ImageStoreNET.Classes.Data;
using ImageStoreNET.Classes.Handlers;
using ImageStoreNET.Classes.Util;
using Meridium;
using EPiServer.Core;
using EPiServer.Core.Transfer;

namespace QuasaRo.EPiServer5.Mirroring
{
    internal class MirroringPropertyImageType : IMirroringProperty
    {
        public DataObject GetDataObject(RawProperty rawProperty)
        {
            // Parses the whole raw value as stored, and the id UrlBuilder reads from it selects
            // the data object returned through the out parameter.
            UrlBuilder b = UrlBuilder.ParseUrl(rawProperty.Value);

            DataObject imageObject;
            DataFactory.Instance.GetDataObject(b.Id, out imageObject);
            return imageObject;
        }

        public System.IO.FileInfo GetExportingFile(RawProperty rawProperty)
        {
            return ImageHandler.ParseUrlAndGetImage(rawProperty.Value).File;
        }
        public string GetVirtualFilename(RawProperty rawProperty)
        {
            string v = rawProperty.Value;
            // Returns everything after the last "exp:", which is the virtual path plus file name
            // that SetImageFileName wrote.
            return v.Substring(v.LastIndexOf("exp:") + 4);
        }
        public RawProperty SetNewId(RawProperty rawProperty, string newId)
        {
            string v = rawProperty.Value;

            int id;
            // If newId is not numeric, id stays 0; id is only used in the non-file-system branch.
            int.TryParse(newId, out id);

            if (v.Contains("exp:"))
                v = v.Substring(0, v.IndexOf("exp:") - 1);

            string q = "";
            if (v.Contains("?"))
            {
                q = v.Substring(v.IndexOf("?"));
                v = v.Substring(0, v.IndexOf("?"));
            }

            UrlBuilder b = UrlBuilder.ParseUrl(v);

            // A file-system image is identified by its file name, so the name is set to newId and
            // the numeric id to -1.
            if (b.StorageType == ImageStorageTypes.FileSystem)
            {
                //set query string image id to -1,
                //so we can be sure that the image in the query string also
                //is the correct image.

                if (q.Contains("~" + b.Id + "~"))
                {
                    q = q.Replace("~" + b.Id + "~", "~-1~");
                }

                b.Filename = newId;
                b.Id = -1;
            }
            else
            {
                // Any other image keeps its path, and the old id in the path and in any "~id~"
                // query token is swapped for the new numeric id.
                if (q.Contains("~" + b.Id + "~"))
                {
                    // For example, old Id 7, newId "42" and q "?p=~7~" give q "?p=~42~" and Id 42.
                    q = q.Replace("~" + b.Id + "~", "~" + id + "~");
                }
                b.Id = id;
            }

            // The rebuilt URL comes first, and the saved query string is appended unchanged apart
            // from the id token; the export marker is not put back.
            rawProperty.Value = b + q;

            return rawProperty;
        }
        public bool IsImported(RawProperty rawProperty)
        {
            return !rawProperty.Value.Contains("exp:");
        }
        public bool IsExported(RawProperty rawProperty)
        {
            // A value counts as exported only when it contains "exp:" anywhere.
            return rawProperty.Value.Contains("exp:");
        }
        public RawProperty SetImageFileName(RawProperty rawProperty, string filename)
        {
            var val = rawProperty.Value;
            if (val != null)
            {
                string v = val;

                if (v.Contains("exp:"))
                    v = v.Substring(0, v.IndexOf("exp:") - 1);

                // Any earlier marker is removed first, so repeated calls keep only the last file
                // name: "img.aspx?id=5" becomes "img.aspx?id=5~exp:" followed by the virtual path
                // with a trailing slash and then filename.
                rawProperty.Value = v + "~exp:" + UriUtil.EnsureSlashAtEnd(DataFactory.Instance.MirroringVirtualPath) + filename;
            }

            return rawProperty;
        }

        public ImageStorageTypes GetImportImageStorageTypes(RawProperty rawProperty)
        {
            string v = rawProperty.Value;

            if (v.Contains("exp:"))
                v = v.Substring(0, v.IndexOf("exp:") - 1);
            if (v.Contains("?"))
                v = v.Substring(0, v.IndexOf("?"));

            UrlBuilder b = UrlBuilder.ParseUrl(v);

            // Every storage type other than FileSystem is reported as Database.
            if (b.StorageType == ImageStorageTypes.FileSystem)
                return ImageStorageTypes.FileSystem;
            else
                return ImageStorageTypes.Database;
        }

        public ConversionFormat GetExportConversionFormat(RawProperty rawProperty)
        {
            return null;
        }

        public RawProperty SetImportConversionFormat(RawProperty rawProperty, int formatId)
        {
            return rawProperty;
        }

        public RawProperty Initialize(object sender, TransformPropertyEventArgs e)
        {
            return e.PropertySource;
        }
    }
}
