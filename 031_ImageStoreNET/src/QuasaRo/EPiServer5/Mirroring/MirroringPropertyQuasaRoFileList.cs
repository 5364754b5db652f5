/*
 * Implements the same mirroring contract for a property whose raw value is a comma-separated list
 * of file ids with a trailing comma, such as "7,8,". Every method strips one trailing comma before
 * splitting, and entries are handled left to right. SetImageFileName marks the first entry without
 * "exp:", GetVirtualFilename and SetNewId work on the entry just before the first unmarked one,
 * and GetDataObject and GetExportingFile read the first unmarked entry as an id. Rewrites rejoin
 * the entries with commas and add a trailing comma.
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
    class MirroringPropertyQuasaRoFileList : IMirroringProperty
    {
        public DataObject GetDataObject(EPiServer.Core.RawProperty rawProperty)
        {
            string rawValue = rawProperty.Value;
            // Only one trailing comma is removed, so "7,8," splits into "7" and "8".
            if (rawValue.EndsWith(","))
                rawValue = rawValue.Substring(0, rawValue.Length-1);
            string[] values = rawValue.Split(new char[] { ',' });
            for (int i=0; i<values.Length; i++)
            {
                // Only the first entry without "exp:" is looked up. The method returns after it
                // even if the lookup yields null, and it returns null when every entry is marked.
                if (!values[i].Contains("exp:"))
                {
                    ImageStoreNET.Classes.Data.DataObject dataObject = null;
                    int id;
                    int.TryParse(values[i], out id);
                    if (id != -1)
                        DataFactory.Instance.GetDataObject(id, out dataObject);
                    return dataObject;
                }
            }
            return null;
        }

        /// <summary>
        /// Selects the entry the same way as GetDataObject, but resolves the id to a file on disk
        /// by building an image URL and parsing it back through ImageHandler.
        /// </summary>
        public FileInfo GetExportingFile(EPiServer.Core.RawProperty rawProperty)
        {
            string rawValue = rawProperty.Value;
            if (rawValue.EndsWith(","))
                rawValue = rawValue.Substring(0, rawValue.Length - 1);
            string[] values = rawValue.Split(new char[] { ',' });
            for (int i = 0; i < values.Length; i++)
            {
                if (!values[i].Contains("exp:"))
                {
                    FileInfo dataObject = null;
                    int id;
                    int.TryParse(values[i], out id);
                    if (id != -1)
                    {
                        UrlBuilder builder = UrlBuilder.Create();
                        builder.Id = id;
                        dataObject = ImageStoreNET.Classes.Handlers.ImageHandler.ParseUrlAndGetImage(builder.ToString()).File;
                    }
                    return dataObject;
                }
            }
            return null;
        }

        public string GetVirtualFilename(EPiServer.Core.RawProperty rawProperty)
        {
            int index = 0;
            string rawValue = rawProperty.Value;
            if (rawValue.EndsWith(","))
                rawValue = rawValue.Substring(0, rawValue.Length - 1);
            string[] values = rawValue.Split(new char[] { ',' });
            for (int i = 0; i < values.Length; i++)
            {
                // After the loop, index is the entry just before the first unmarked one, or the
                // last entry when all are marked; it is -1 when the first entry is unmarked.
                index = i;
                if (!values[i].Contains("exp:"))
                {
                    index--;
                    break;
                }
            }
            // For "7exp:/m/x.jpg,8," index ends at 0 and the result is "/m/x.jpg"; for "8,9," it
            // is -1 and null is returned.
            if (index < 0)
                return null;

            return values[index].Substring(values[index].LastIndexOf("exp:") + "exp:".Length);
        }

        /// <summary>
        /// Uses the same index rule as GetVirtualFilename and replaces that whole entry, id and
        /// marker together, with newId.
        /// </summary>
        public RawProperty SetNewId(RawProperty rawProperty, string newId)
        {
            int index = 0;
            string rawValue = rawProperty.Value;
            if (rawValue.EndsWith(","))
                rawValue = rawValue.Substring(0, rawValue.Length - 1);
            string[] values = rawValue.Split(new char[] { ',' });
            for (int i = 0; i < values.Length; i++)
            {
                index = i;
                if (!values[i].Contains("exp:"))
                {
                    index--;
                    break;
                }
            }
            // With no marked entry before the first unmarked one, the value is returned as is,
            // without comma normalization.
            if (index < 0)
                return rawProperty;
            values[index] = newId;
            // Entries are rejoined with a leading comma that Substring(1) drops, then a trailing
            // comma is added: "7exp:/m/x.jpg,8," with newId "21" becomes "21,8,".
            string allValues = "";
            for (int i = 0; i < values.Length; i++)
            {
                allValues+="," + values[i];
            }
            rawProperty.Value = allValues.Substring(1) + ",";
            return rawProperty;
        }

        /// <summary>
        /// True only when no entry is marked; an empty value splits into one empty entry and so
        /// counts as imported.
        /// </summary>
        public bool IsImported(RawProperty rawProperty)
        {
            string rawValue = rawProperty.Value;
            if (rawValue.EndsWith(","))
                rawValue = rawValue.Substring(0, rawValue.Length - 1);
            foreach (string s in rawValue.Split(new char[] { ',' }))
            {
                if (s.Contains("exp:"))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// True only when every entry is marked, so a partly marked list is neither imported nor
        /// exported.
        /// </summary>
        public bool IsExported(RawProperty rawProperty)
        {
            string rawValue = rawProperty.Value;
            if (rawValue.EndsWith(","))
                rawValue = rawValue.Substring(0, rawValue.Length - 1);
            foreach (string s in rawValue.Split(new char[] { ',' }))
            {
                if (!s.Contains("exp:"))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Unlike the single-file property, the marker is appended directly to the id without a "~"
        /// separator.
        /// </summary>
        public RawProperty SetImageFileName(RawProperty rawProperty, string filename)
        {
            string rawValue = rawProperty.Value;
            if (rawValue.EndsWith(","))
                rawValue = rawValue.Substring(0, rawValue.Length - 1);
            string[] values = rawValue.Split(new char[] { ',' });
            for (int i = 0; i < values.Length; i++)
            {
                if (!values[i].Contains("exp:"))
                {
                    // With MirroringVirtualPath "/mirror" and filename "a.jpg", "7,8," becomes
                    // "7exp:/mirror/a.jpg,8,".
                    values[i] = values[i] + "exp:" + UriUtil.EnsureSlashAtEnd(DataFactory.Instance.MirroringVirtualPath) + filename;
                    break;
                }
            }
            // If every entry was already marked, the rejoined value equals the input apart from
            // the trailing comma.
            string allValues = "";
            for (int i = 0; i < values.Length; i++)
            {
                allValues += "," + values[i];
            }
            rawProperty.Value = allValues.Substring(1) + ",";
            return rawProperty;
        }

        /// <summary>
        /// Import options are fixed: original storage, no export conversion format, and the format
        /// id given to SetImportConversionFormat is ignored.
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
        /// Passes the source property through unchanged.
        /// </summary>
        public RawProperty Initialize(object sender, TransformPropertyEventArgs e)
        {
            return e.PropertySource;
        }

        #endregion
    }
}
