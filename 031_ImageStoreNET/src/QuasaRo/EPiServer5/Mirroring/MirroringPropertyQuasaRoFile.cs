/*
 * Implements mirroring for a property whose raw value holds one numeric file id, optionally
 * followed by an export marker. SetImageFileName appends "~exp:" plus the mirroring virtual path
 * and a file name, and the export checks and GetVirtualFilename all key off that "exp:" text.
 * GetDataObject and GetExportingFile read the value as an id, while import options stay fixed.
 */
using System;
using EPiServer.Core.Transfer;
using EPiServer.Core;
using System.IO;

using ImageStoreNET.Classes;
using ImageStoreNET.Classes.Util;
using Meridium;


using ImageStoreNET.Classes.Data;


namespace QuasaRo.EPiServer5.Mirroring
{
    class MirroringPropertyQuasaRoFile : IMirroringProperty
    {
        /// <summary>
        /// Parses the raw value as an integer id and resolves it through DataFactory; the result is
        /// whatever the lookup writes to dataObject, or null when the lookup is skipped.
        /// </summary>
        public DataObject GetDataObject(EPiServer.Core.RawProperty rawProperty)
        {
            DataObject dataObject = null;
            int id = -1;
            int.TryParse(rawProperty.Value, out id);
            if (id != -1)
                DataFactory.Instance.GetDataObject(id, out dataObject);
            return dataObject;
        }

        /// <summary>
        /// Resolves the same id to a file on disk by building an image URL for it and letting
        /// ImageHandler parse that URL back into an image whose File is returned.
        /// </summary>
        public FileInfo GetExportingFile(EPiServer.Core.RawProperty rawProperty)
        {
            FileInfo dataObject = null;
            int id = -1;
            int.TryParse(rawProperty.Value, out id);
            if(id!=-1)
            {
                UrlBuilder builder = UrlBuilder.Create();
                builder.Id = id;
                dataObject = ImageStoreNET.Classes.Handlers.ImageHandler.ParseUrlAndGetImage(builder.ToString()).File;
            }
            return dataObject;
        }

        /// <summary>
        /// Returns everything after the last "exp:", e.g. "12~exp:/mirror/a.jpg" gives
        /// "/mirror/a.jpg".
        /// </summary>
        public string GetVirtualFilename(EPiServer.Core.RawProperty rawProperty)
        {
            string rawValue = rawProperty.Value;
            return rawValue.Substring(rawValue.LastIndexOf("exp:") + "exp:".Length);
        }

        /// <summary>
        /// Replaces the whole raw value, dropping any id and export suffix.
        /// </summary>
        public RawProperty SetNewId(RawProperty rawProperty, string newId)
        {
            rawProperty.Value = newId;
            return rawProperty;

        }

        /// <summary>
        /// IsImported and IsExported are exact opposites, both resting on whether "exp:" occurs
        /// anywhere in the value.
        /// </summary>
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
            string rawValue = rawProperty.Value;
            if (rawValue != null)
            {
                if (rawValue.Contains("exp:"))
                {
                    // Subtracting one also cuts the "~" before the marker, so
                    // "12~exp:/mirror/a.jpg" becomes "12" and a second call replaces the earlier
                    // suffix instead of stacking another.
                    rawValue = rawValue.Substring(0, rawValue.IndexOf("exp:") - 1);
                }
                // With MirroringVirtualPath "/mirror" and filename "b.jpg" this yields
                // "12~exp:/mirror/b.jpg"; a null value is returned unchanged.
                rawProperty.Value = rawValue + "~exp:" + UriUtil.EnsureSlashAtEnd(DataFactory.Instance.MirroringVirtualPath) + filename;
            }
            return rawProperty;
        }

        /// <summary>
        /// Import settings are constant: original storage, no export conversion format, and the
        /// format id given to SetImportConversionFormat is ignored.
        /// </summary>
        public ImageStorageTypes GetImportImageStorageTypes(RawProperty rawProperty)
        {
            return ImageStorageTypes.Original;
        }

        public ConversionFormat GetExportConversionFormat(RawProperty rawProperty)
        {
            return null;
        }


        public RawProperty SetImportConversionFormat(RawProperty rawProperty, int formatId)
        {
            return rawProperty;
        }


        #region IMirroringProperty Members


        /// <summary>
        /// Returns the source property unchanged.
        /// </summary>
        public RawProperty Initialize(object sender, TransformPropertyEventArgs e)
        {
            return e.PropertySource;
        }

        #endregion
    }
}
