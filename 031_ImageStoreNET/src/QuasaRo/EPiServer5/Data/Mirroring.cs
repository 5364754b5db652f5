using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;
using System.Web.Hosting;

using EPiServer.Core.Transfer;
using EPiServer.Enterprise;
using EPiServer.Web.Hosting;

using Meridium;
using Meridium.IO;
using Meridium.Web.MILHtml;

using System.Reflection;
using System.IO.Packaging;

using log4net;

using ImageStoreNET.Classes.Util;
using ImageStoreNET.Classes.Data;
using ImageStoreNET.Classes.Handlers;
using QuasaRo.EPiServer5.Mirroring;
using User = ImageStoreNET.CMS.Data.User;

namespace QuasaRo.EPiServer5.Data
{
    /// <summary>
    /// The only instance state is the cached mirroring directory. The two public methods have
    /// event-handler signatures and expect a DataImporter or DataExporter as the sender; everything
    /// else is a private helper they call.
    /// </summary>
    public class Mirroring
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(Mirroring));

        /// <summary>
        /// Backing field for IVMirroringDirectory. It is set only by the property getter and stays
        /// null until a lookup or creation succeeds, so a failed resolution is tried again on the
        /// next access.
        /// </summary>
        private UnifiedDirectory _ivMirroringDirectory = null;
        /// <summary>
        /// Returns null when MirroringVirtualPath is empty. Otherwise it first asks the virtual
        /// path provider for the directory directly; if that gives no UnifiedDirectory, it builds
        /// the path one segment at a time, creating segments that are missing, and caches the
        /// result.
        /// </summary>
        public UnifiedDirectory IVMirroringDirectory
        {
            get
            {
                if (_ivMirroringDirectory == null)
                {
                    string ivMirroringVirtualPath = DataFactory.Instance.MirroringVirtualPath;
                    if (string.IsNullOrEmpty(ivMirroringVirtualPath)) return null;

                    // The configured path may be percent-encoded, so the direct lookup uses the
                    // decoded form, for example "/Global%20Files/Mirror/" becomes "/Global
                    // Files/Mirror/".
                    string unescapedVirtualPath = Uri.UnescapeDataString(ivMirroringVirtualPath);

                    _ivMirroringDirectory = HostingEnvironment.VirtualPathProvider.GetDirectory(unescapedVirtualPath) as UnifiedDirectory;
                    if (_ivMirroringDirectory == null)
                    {
                        // Fallback walk over the configured path. Empty and whitespace-only
                        // segments, which come from leading, trailing or doubled slashes, are
                        // skipped. For "/Mirror/Images/" the first segment opens "/Mirror/", and
                        // then "/Mirror/Images" is opened or created beneath it.
                        string[] parts = ivMirroringVirtualPath.Split('/');
                        bool firstRun = true;
                        string path = "";
                        foreach (string s in parts)
                        {
                            if (s != null)
                            {
                                string vpart = s.Trim();
                                if (vpart.Length > 0)
                                {
                                    path = path + "/" + vpart;
                                    if (firstRun)
                                    {
                                        firstRun = false;
                                        // The first segment is only looked up, never created. If
                                        // it is not a UnifiedDirectory the field stays null, and
                                        // every later segment is skipped, because each step needs
                                        // a non-null parent.
                                        _ivMirroringDirectory = HostingEnvironment.VirtualPathProvider.GetDirectory("/" + vpart + "/") as UnifiedDirectory;
                                    }
                                    else
                                    {
                                        if (_ivMirroringDirectory != null)
                                        {
                                            // Existence is tested on the accumulated path, such as
                                            // "/Mirror/Images". A missing segment is created as a
                                            // child of the current directory, so the whole chain
                                            // is built down to the last segment.
                                            if (!HostingEnvironment.VirtualPathProvider.DirectoryExists(path))
                                            {
                                                _ivMirroringDirectory = _ivMirroringDirectory.CreateSubdirectory(vpart);
                                            }
                                            else
                                            {
                                                _ivMirroringDirectory = HostingEnvironment.VirtualPathProvider.GetDirectory(path) as UnifiedDirectory;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // Can still be null here when the root segment could not be resolved; the export
                // handler treats null as "do nothing".
                return _ivMirroringDirectory;
            }
        }



        #region Import

        /// <summary>
        /// Runs for each imported property, but only when ExportQuasaRoProperties is set and the
        /// type name starts with "ImageStoreNET." or is an XHTML string. For each image reference
        /// in the property value it locates the image and its XML sidecar in the package, imports
        /// the file, and writes the new id back into the property. It then brings conversion
        /// formats and album settings in line with the sidecar.
        /// </summary>
        public void DataImporter_ImportPropertyEvent(object sender, TransformPropertyEventArgs e)
        {
            if (!DataFactory.Instance.ExportQuasaRoProperties)
                return;

            // A direct cast outside the try block, so a sender of any other type throws
            // InvalidCastException to the caller instead of being logged.
            DataImporter importer = (DataImporter)sender;

            if (importer != null && e.PropertySource != null
                && e.PropertySource.TypeName != null)
            {
                if (e.PropertySource.TypeName.StartsWith("ImageStoreNET.")
                    || e.PropertySource.TypeName.StartsWith("EPiServer.SpecializedProperties.PropertyXhtmlString"))
                {
                    try
                    {
                        // The factory returns null for property types it has no handler for.
                        // IsImported returning true means nothing in the value still needs
                        // resolving. In both cases the property is left as it arrived.
                        IMirroringProperty mp = MirroringPropertyFactory.GetProperty(e.PropertySource);
                        if (mp == null || mp.IsImported(e.PropertySource))
                        {
                            if (Log.IsDebugEnabled)
                            {
                                if (mp == null)
                                    Log.Debug("DataImporter_ImportPropertyEvent: No implementaion for property, " + e.PropertySource.TypeName);
                                else
                                    Log.Debug("DataImporter_ImportPropertyEvent: IsImported " + mp.IsImported(e.PropertySource) + ", " + e.PropertySource.Value);
                            }
                            return;
                        }

                        if (Log.IsDebugEnabled)
                            Log.Debug("Importing " + e.PropertySource.TypeName + " - " + e.PropertySource.Value);
                        // Each pass handles one image reference. SetNewId rewrites that reference
                        // in PropertySource, and the loop ends when IsImported reports that no
                        // reference is pending. Without that rewrite the same file name would be
                        // returned again and the loop would not end.
                        while (true)
                        {
                            string imageFileName = mp.GetVirtualFilename(e.PropertySource);
                            if (Log.IsDebugEnabled)
                                Log.Debug("DataImporter_ImportPropertyEvent: imageFileName " + imageFileName);

                            if (imageFileName == null)
                            {
                                // With no file name left to resolve, the property's id is cleared
                                // through SetNewId and the handler ends.
                                e.PropertySource = mp.SetNewId(e.PropertySource, null);
                                return;
                            }
                            // Export stores the image under a name and its metadata under the same
                            // name plus ".xml", for example "/Mirror/photo.jpg" and
                            // "/Mirror/photo.jpg.xml", so the sidecar name is derived here in the
                            // same way.
                            string filename = imageFileName + ".xml";

                            XmlSerializer xmlSerializer = new XmlSerializer(typeof(MirroringXmlObject));
                            MirroringXmlObject mxo = null;

                            Uri uri = new Uri(filename, UriKind.Relative);
                            // The package is opened from the importer's stream on every pass. The
                            // sidecar is optional: when its part is missing, mxo stays null and
                            // ImportAndGetId falls back to empty defaults.
                            ZipPackage zip = Package.Open(importer.Stream) as ZipPackage;
                            if (zip.PartExists(uri))
                            {
                                ZipPackagePart zipPart = zip.GetPart(uri) as ZipPackagePart;
                                using (TextReader tr = new StreamReader(zipPart.GetStream(FileMode.Open)))
                                    mxo = (MirroringXmlObject)xmlSerializer.Deserialize(tr);
                            }

                            // The image part itself is fetched whether or not a sidecar was found;
                            // ImportAndGetId copies its stream to disk.
                            ZipPackagePart zipImagePart = zip.GetPart(new Uri(imageFileName, UriKind.Relative)) as ZipPackagePart;
                            // The returned string is a numeric database id for most storage types,
                            // but for Edited images it is the file name on disk. This is why it is
                            // parsed with TryParse below rather than int.Parse.
                            string id = ImportAndGetId(imageFileName, mxo, mp.GetImportImageStorageTypes(e.PropertySource), zipImagePart);
                            //Take care of metadata and categories
                            DataObject dob = null;
                            // Only a numeric id yields a DataObject. Edited images therefore skip
                            // the conversion-format and album steps, which need both a sidecar and
                            // a DataObject.
                            int tmpid;
                            if (int.TryParse(id, out tmpid))
                                DataFactory.Instance.GetDataObject(tmpid, out dob);
                            e.PropertySource = mp.SetNewId(e.PropertySource, id);
                            if (mxo != null && dob != null)
                            {
                                // The sidecar's conversion format is matched to a stored one, or
                                // created, by ImportConversionFormat. Its local id is then written
                                // into the property, because the id from the exporting site may
                                // not exist here.
                                ConversionFormat conversionFormat = ImportConversionFormat(mxo.ConversionFormat);
                                if (conversionFormat != null)
                                    e.PropertySource = mp.SetImportConversionFormat(e.PropertySource, conversionFormat.ConversionFormatId);

                                if (dob.Album != null)
                                {
                                    bool albumChanged = false;
                                    // Collects the formats named in the sidecar's album list, both
                                    // newly added ones and existing album entries. This whole list
                                    // is what SetAlbumConversionFormats receives.
                                    ConversionFormatList albumConversionFormat = new ConversionFormatList();
                                    foreach (ConversionFormat cf in mxo.AlbumConversionFormatCollection)
                                    {
                                        if (Log.IsDebugEnabled)
                                            Log.Debug("ConversionFormat: " + cf.Name);

                                        conversionFormat = ImportConversionFormat(cf);
                                        if (conversionFormat != null)
                                        {
                                            // A format the album lacks is marked selected and
                                            // queued for the album. A format the album already has
                                            // is compared field by field with the imported one
                                            // and, if any field differs, overwritten with the
                                            // imported values.
                                            if (!dob.Album.ConversionFormats.Contains(conversionFormat))
                                            {
                                                conversionFormat.Selected = true;
                                                albumConversionFormat.Add(conversionFormat);
                                                albumChanged = true;
                                                if (Log.IsDebugEnabled)
                                                    Log.Debug("ConversionFormat added to album:" + conversionFormat.Name);
                                            }
                                            else
                                            {
                                                if (Log.IsDebugEnabled)
                                                    Log.Debug("ConversionFormat exists on album:" + conversionFormat.Name);

                                                ConversionFormat cfOnAlbum = dob.Album.ConversionFormats.GetConversionFormatByConversionFormatId(conversionFormat.ConversionFormatId);
                                                if (cfOnAlbum.CompressionQuality != conversionFormat.CompressionQuality
                                                    || cfOnAlbum.ConversionFormatType != conversionFormat.ConversionFormatType
                                                    || cfOnAlbum.DPI != conversionFormat.DPI
                                                    || cfOnAlbum.Height != conversionFormat.Height
                                                    || cfOnAlbum.KeepAspectRatio != conversionFormat.KeepAspectRatio
                                                    || cfOnAlbum.AspectRatio != conversionFormat.AspectRatio
                                                    || cfOnAlbum.AspectRatio != conversionFormat.AspectRatio
                                                    || cfOnAlbum.Selected != conversionFormat.Selected
                                                    || cfOnAlbum.UnsharpMask != conversionFormat.UnsharpMask
                                                    || cfOnAlbum.Width != conversionFormat.Width)
                                                {
                                                    cfOnAlbum.CompressionQuality = conversionFormat.CompressionQuality;
                                                    cfOnAlbum.ConversionFormatType = conversionFormat.ConversionFormatType;
                                                    cfOnAlbum.DPI = conversionFormat.DPI;
                                                    cfOnAlbum.Height = conversionFormat.Height;
                                                    cfOnAlbum.KeepAspectRatio = conversionFormat.KeepAspectRatio;
                                                    cfOnAlbum.AspectRatio = conversionFormat.AspectRatio;
                                                    cfOnAlbum.Selected = conversionFormat.Selected;
                                                    cfOnAlbum.UnsharpMask = conversionFormat.UnsharpMask;
                                                    cfOnAlbum.Width = conversionFormat.Width;
                                                    albumChanged = true;

                                                    if (Log.IsDebugEnabled)
                                                        Log.Debug("ConversionFormat exists on album but has changed:" + conversionFormat.Name);
                                                }
                                                // Existing formats are forced to selected and kept
                                                // in the list even when unchanged, but the list is
                                                // saved only if at least one format was added or
                                                // changed.
                                                cfOnAlbum.Selected = true;
                                                albumConversionFormat.Add(cfOnAlbum);
                                            }
                                        }
                                    }
                                    // When every imported format already matched the album,
                                    // nothing is written back.
                                    if (albumChanged)
                                    {
                                        DataFactory.Instance.SetAlbumConversionFormats(dob.AlbumId, albumConversionFormat);
                                    }
                                }
                            }
                            //Hack!
                            if (e.PropertySource.TypeName.StartsWith("EPiServer.SpecializedProperties.PropertyXhtmlString"))
                            {
                                // For XHTML, SetNewId rewrote the markup in PropertySource, so the
                                // rewritten value is copied to the destination as well.
                                e.PropertyDestination.Value = e.PropertySource.Value;
                            }
                            // The exit test is made after the rewrite, so a property with several
                            // image references takes one pass per reference.
                            if (mp.IsImported(e.PropertySource))
                                break;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any failure is logged and swallowed. The property keeps whatever value
                        // SetNewId had produced before the exception, and the import goes on with
                        // the next property.
                        Log.Error("Faild to import " + e.PropertySource.TypeName, ex);
                    }
                }
            }
        }

        #endregion

        #region Export

        /// <summary>
        /// Runs for each exported property. ImageStoreNET properties, and XHTML strings when
        /// ExportQuasaRoProperties is on, have their images copied into the export package with XML
        /// sidecars. With the flag off, ImageStoreNET values are cleared and XHTML strings have
        /// their image links copied into the mirroring directory and rewritten. Copied mirroring
        /// files are then added to the exporter's file transfer.
        /// </summary>
        public void DataExporter_ExportPropertyEvent(Object sender, TransformPropertyEventArgs e)
        {
            // The whole handler, including the package route that does not use the directory, is
            // skipped when no mirroring directory can be resolved.
            if (IVMirroringDirectory == null) return;

            DataExporter exporter = sender as DataExporter;
            // Holds the files that the XHTML branch writes into the mirroring directory; they are
            // handed to the exporter's FileTransfer near the end.
            List<VirtualFile> filesCopied = new List<VirtualFile>();

            bool propertyChanged = false;

            // Test exports leave every property as it is.
            if (exporter != null && exporter.IsTest)
                return;//No Mirroring on test

            if (exporter != null && e.PropertySource != null
                && e.PropertySource.TypeName != null)
            {
                // ImageStoreNET types always take this branch. XHTML takes it only when the flag
                // is on; otherwise an XHTML type whose name matches exactly falls through to the
                // link-rewriting branch below.
                if (e.PropertySource.TypeName.StartsWith("ImageStoreNET.")
                    || (e.PropertySource.TypeName.StartsWith("EPiServer.SpecializedProperties.PropertyXhtmlString")
                    && DataFactory.Instance.ExportQuasaRoProperties))
                {
                    #region Debug
                    if (Log.IsDebugEnabled)
                        Log.Debug("ExportQuasaRoProperties (" + DataFactory.Instance.ExportQuasaRoProperties + ") : Exporting property " + e.PropertySource.TypeName + " value = " + e.PropertySource.Value);

                    #endregion Debug
                    try
                    {

                        if (DataFactory.Instance.ExportQuasaRoProperties)
                        {
                            #region ExportQuasaRoProperties
                            IMirroringProperty mp = MirroringPropertyFactory.GetProperty(e.PropertySource);
                            if (mp == null)
                                return;
                            // The mirroring property is given the exporter and event args before
                            // the first IsExported check, so that check and the file lookups below
                            // can use them.
                            mp.Initialize(sender, e);
                            if (mp.IsExported(e.PropertySource))
                                return;
                            // Each pass exports one file. SetImageFileName then changes the value
                            // so that the next call to GetExportingFile moves on, and IsExported
                            // eventually reports completion.
                            while (true)
                            {
                                FileInfo originalFile = mp.GetExportingFile(e.PropertySource);
                                DataObject originalDataObject = mp.GetDataObject(e.PropertySource);
                                if (originalFile == null)
                                    break;//Other file already exported;

                                originalFile.Refresh();
                                if (!originalFile.Exists)
                                    break;//File don't exists in EPiServer

                                // Despite its name, this holds the whole file name, e.g.
                                // "photo.jpg". It is joined to MirroringVirtualPath, such as
                                // "/Mirror/", to form the part name "/Mirror/photo.jpg" and the
                                // sidecar "/Mirror/photo.jpg.xml".
                                string extension = originalFile.Name;

                                string virtualFilename = UriUtil.EnsureSlashAtEnd(DataFactory.Instance.MirroringVirtualPath) + extension;
                                string virtualFilenameXml = UriUtil.EnsureSlashAtEnd(DataFactory.Instance.MirroringVirtualPath) + extension + ".xml";

                                // GetZipPackagePart returns null for a part that already exists,
                                // so an image shared by several properties is stored in the
                                // package only once.
                                CopyFileToPackage(exporter, originalFile, virtualFilename);
                                // A sidecar is written only when the file has a DataObject. The
                                // file's actual length and the property's conversion format go
                                // into it alongside the object's album, categories and metadata.
                                if (originalDataObject != null)
                                    CopyImageXmlToPackage(exporter, originalDataObject, virtualFilenameXml, originalFile.Length, mp.GetExportConversionFormat(e.PropertySource));
                                // The package file name is recorded in the property value, which
                                // is what lets IsExported report progress on the next check.
                                e.PropertySource = mp.SetImageFileName(e.PropertySource, extension);
                                if (mp.IsExported(e.PropertySource))
                                    break;
                            }
                            // If the loop ended early, because no file was returned or the file is
                            // missing on disk, the name is cleared through SetImageFileName.
                            // Either way the property is marked handled.
                            if (!mp.IsExported(e.PropertySource))
                            {
                                e.PropertySource = mp.SetImageFileName(e.PropertySource, null);
                                e.IsHandled = true;
                            }
                            else
                            {
                                e.IsHandled = true;
                            }
                            #endregion ExportQuasaRoProperties
                        }
                        else
                        {
                            #region No ExportQuasaRoProperties
                            // With QuasaRo property export turned off, the value is cleared
                            // rather than exported.
                            e.PropertySource.Value = null;
                            // Marks the cleared value as handled, the same as on the flag-on
                            // route.
                            e.IsHandled = true;
                            #endregion No ExportQuasaRoProperties
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.Error("Faild to export " + e.PropertySource.TypeName, ex);
                    }
                }
                else if (e.PropertySource.TypeName.Equals("EPiServer.SpecializedProperties.PropertyXhtmlString"))
                {
                    //If there earlier (in IV3 and IV4) were an option to not copy mirrored images, we'll keep that configuration (based on MirroringPath being set or not)
                    //Convert
                    #region Debug
                    if (Log.IsDebugEnabled)
                        Log.Debug("Old style export! ExportQuasaRoProperties (" + DataFactory.Instance.ExportQuasaRoProperties + ") : Exporting property " + e.PropertySource.TypeName + " value = " + e.PropertySource.Value);
                    #endregion Debug
                    // This branch handles XHTML strings when QuasaRo property export is off.
                    // Image references in img src and a href are copied into the mirroring
                    // directory as unified files, and the markup is rewritten to point at those
                    // copies.
                    string xhtmlstring = e.PropertySource.Value;

                    // A null XHTML value leaves propertyChanged false, so the property is not
                    // touched.
                    if (xhtmlstring != null)
                    {
                        HtmlParser parser = new HtmlDomainTreeParser(false, false);
                        HtmlDocument doc = parser.Parse(xhtmlstring);

                        // Each img src is parsed as an image URL. When the URL resolves to a file
                        // that still exists on disk, the file is copied into the mirroring
                        // directory and src is pointed at the copy.
                        HtmlNodeCollection imgNodes = doc.Nodes.FindByName("img");
                        if (imgNodes != null)
                        {
                            //Images
                            for (int j = 0; j < imgNodes.Count; j++)
                            {
                                // Nodes that are not elements are skipped.
                                HtmlElement imgElement = imgNodes[j] as HtmlElement;
                                if (imgElement != null)
                                {
                                    HtmlAttribute attrSrc = imgElement.Attributes["src"];
                                    if (attrSrc != null && attrSrc.Value != null)
                                    {
                                        // Only attributes that UrlBuilder can parse are
                                        // considered; anything else stays unchanged.
                                        UrlBuilder ub = UrlBuilder.ParseUrl(attrSrc.Value);
                                        if (ub != null)
                                        {
                                            // ParseUrlAndGetImage resolves the QuasaRo URL to
                                            // the physical file. Only files that still exist on
                                            // disk are copied and rewritten. Other references are
                                            // left as they are.
                                            FileInfo originalFile = ImageHandler.ParseUrlAndGetImage(attrSrc.Value).File;

                                            if (originalFile != null)
                                            {
                                                originalFile.Refresh();
                                                if (originalFile.Exists)
                                                {
                                                    //Do export
                                                    string extension = EPiServer.Configuration.Settings.Instance.SiteDisplayName + "_" + ub.Id + "_" + ub.ConversionFormatId + "_" + ub.Scope + "_" + ub.Width + "_" + ub.Height + "_" + (ub.PreserveAspectRatio ? "0" : "1") + "_" + ub.CompressionQuality + "_" + ub.Dpi + "_" + (ub.ICCProfile != null ? ub.ICCProfile : "none") + "_" + (ub.Filename != null ? ub.Filename : "none") + originalFile.Extension;
                                                    // The copy's name is built from the site display
                                                    // name and every URL parameter, so each distinct
                                                    // rendering gets its own stable name. For example,
                                                    // site "Intra", Id 12, format 3, scope S, 200x150,
                                                    // aspect preserved, quality 85, 72 dpi, no profile
                                                    // and no file name, ".jpg" gives
                                                    // "Intra_12_3_S_200_150_0_85_72_none_none.jpg". A
                                                    // preserved aspect ratio is written as "0".
                                                    // AddUnifiedFile returns an existing file of that
                                                    // name instead of copying again.
                                                    VirtualFile uFile = AddUnifiedFile(originalFile, extension);
                                                    filesCopied.Add(uFile);

                                                    // The markup now points at the copy's virtual path
                                                    // in the mirroring directory instead of at the
                                                    // original image URL.
                                                    attrSrc.Value = uFile.VirtualPath;
                                                    propertyChanged = true;
                                                }

                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // The same resolve, copy and rewrite is applied to href attributes of
                        // anchor elements, for links that point straight at stored images.
                        HtmlNodeCollection aNodes = doc.Nodes.FindByName("a", true);
                        if (aNodes != null)
                        {
                            for (int j = 0; j < aNodes.Count; j++)
                            {
                                HtmlElement aElement = aNodes[j] as HtmlElement;
                                if (aElement != null)
                                {
                                    HtmlAttribute attrHref = aElement.Attributes["href"];
                                    if (attrHref != null && attrHref.Value != null)
                                    {
                                        UrlBuilder ub = UrlBuilder.ParseUrl(attrHref.Value);
                                        if (ub != null)
                                        {
                                            FileInfo originalFile = ImageHandler.ParseUrlAndGetImage(attrHref.Value).File;

                                            if (originalFile != null)
                                            {
                                                originalFile.Refresh();
                                                if (originalFile.Exists)
                                                {
                                                    //Do export
                                                    string extension = EPiServer.Configuration.Settings.Instance.SiteDisplayName + "_" + ub.Id + "_" + ub.ConversionFormatId + "_" + ub.Scope + "_" + ub.Width + "_" + ub.Height + "_" + (ub.PreserveAspectRatio ? "0" : "1") + "_" + ub.CompressionQuality + "_" + ub.Dpi + "_" + (ub.ICCProfile != null ? ub.ICCProfile : "none") + "_" + (ub.Filename != null ? ub.Filename : "none") + originalFile.Extension;
                                                    VirtualFile uFile = AddUnifiedFile(originalFile, extension);
                                                    filesCopied.Add(uFile);

                                                    attrHref.Value = uFile.VirtualPath;
                                                    propertyChanged = true;
                                                }

                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // The parsed tree is serialized back to markup. It is written to the
                        // property only if an attribute was actually rewritten, so untouched
                        // values keep their exact original text.
                        xhtmlstring = doc.HTML;
                    }
                    if (propertyChanged && xhtmlstring != null)
                    {
                        e.PropertySource.Value = xhtmlstring;
                    }
                }

                //Fix for mirroring to Mediachace
                if (exporter.FileTransfer != null)
                {
                    // Only files written by the XHTML branch are in the list. ExcludeFiles is
                    // switched off so the transfer carries them, and each file is added by its
                    // virtual path.
                    foreach (VirtualFile vf in filesCopied)
                    {
                        exporter.ExcludeFiles = false;
                        exporter.FileTransfer.AddFile(vf.VirtualPath);
                    }
                }
                if (Log.IsDebugEnabled)
                    Log.Debug("Property exported : " + e.PropertySource.Value);
            }
        }

        /// <summary>
        /// Writes the XML sidecar for one image into the package. The given fileSize wins over the
        /// object's PhysicalFileSize; on import that size is compared with stored records to spot
        /// images imported before. Any exception is logged here and not rethrown, so the export
        /// goes on.
        /// </summary>
        private void CopyImageXmlToPackage(DataExporter de, DataObject dob, string virtualFilename, long? fileSize, ConversionFormat conversionFormat)
        {
            StreamWriter sw = null;
            try
            {

                // A null part means the sidecar is already in the package, and nothing is written.
                ZipPackagePart zipPart = GetZipPackagePart(de, virtualFilename, IOUtil.GetContentType(".xml"));
                if (zipPart == null)
                    return;
                sw = new StreamWriter(zipPart.GetStream(FileMode.Create, FileAccess.Write));

                // The album path and description read here are what ImportAlbum later uses to find
                // or create the album on import.
                MirroringXmlObject myXmlObj = new MirroringXmlObject()
                {
                    AlbumPath = dob.Album.AlbumPath,
                    AlbumDescription = dob.Album.Description,
                    DateAdded = dob.DateAdded,
                    FileName = dob.Filename,
                    OriginalFileName = dob.OriginalFilename,
                };
                // ImportAndGetId compares this value with existing files to decide whether an
                // image is already imported.
                myXmlObj.FileSize = fileSize.HasValue ? fileSize.Value : dob.PhysicalFileSize;
                myXmlObj.CategoryCollection = dob.Categories;
                myXmlObj.MetaDateCollection = dob.MetaData;
                myXmlObj.ConversionFormat = conversionFormat;
                myXmlObj.AlbumConversionFormatCollection = dob.Album.ConversionFormats;

                // The serializer is built for MirroringXmlObject, the same type the import handler
                // deserializes, so both sides share one XML shape.
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(MirroringXmlObject));
                xmlSerializer.Serialize(sw, myXmlObj);
            }
            catch (Exception ex)
            {
                Log.Error("Failed to copy file to package : " + virtualFilename, ex);
            }
            finally
            {
                // Closing the writer also closes the part stream, and the flush before it makes
                // sure the serialized XML reaches the part.
                if (sw != null)
                {
                    sw.Flush();
                    sw.Close();
                }
            }
        }

        /// <summary>
        /// Maps a storage type to a physical folder under the DataFactory folders. ConversionFormat
        /// and ShoppingOrder append the id, Temp appends the user name, and Extensions appends a
        /// fixed subfolder. The import path always passes id 0, so ConversionFormat resolves to
        /// "&lt;ImageFolder&gt;\ConversionFormats\0". Any other enum value throws
        /// NotSupportedException.
        /// </summary>
        private static string GetFolderPath(ImageStorageTypes type, User user, int id)
        {
            switch (type)
            {
                case ImageStorageTypes.Original:
                    return DataFactory.Instance.ImageFolder.FullName;
                case ImageStorageTypes.ConversionFormat:
                    return (DataFactory.Instance.ImageFolder.FullName + @"\ConversionFormats\" + id);
                case ImageStorageTypes.Edited:
                    return DataFactory.Instance.EditedImageFolder.FullName;
                case ImageStorageTypes.External:
                    return DataFactory.Instance.ExternalImageFolder.FullName;
                case ImageStorageTypes.Temp:
                    return DataFactory.Instance.TempImageFolder.FullName + @"\" + user.Name;
                case ImageStorageTypes.ShoppingOrder:
                    return (DataFactory.Instance.ShoppingOrderFolder.FullName + @"\" + id);
                case ImageStorageTypes.Extensions:
                    return (DataFactory.Instance.ImageFolder.FullName + @"\Extensions");
            }
            throw new NotSupportedException("ImageStorageType " + type + " is not supported");
        }

        /// <summary>
        /// Copies a physical file into the mirroring directory under fileName and returns the
        /// virtual file. It returns null when there is no mirroring directory, and returns an
        /// existing file with that name unchanged, whatever its content.
        /// </summary>
        private VirtualFile AddUnifiedFile(FileInfo originalFile, string fileName)
        {
            string physicalFilename = UriUtil.EnsureSlashAtEnd(DataFactory.Instance.MirroringVirtualPath) + fileName;
            UnifiedDirectory uParentDir = IVMirroringDirectory;
            if (uParentDir == null)
            {
                return null;
            }
            // The existence test builds the path from MirroringVirtualPath, while creation below
            // uses the resolved directory's VirtualPath.
            if (HostingEnvironment.VirtualPathProvider.FileExists(physicalFilename))
            {
                VirtualFile f = HostingEnvironment.VirtualPathProvider.GetFile(physicalFilename);
                return f;
            }

            // The loop keeps fileName when no UnifiedFile sits at that path. Otherwise it switches
            // to a "~EPI" + (ticks + 1) + ".TMP" name and tries again until a free name is found.
            long id = DateTime.Now.Ticks;
            string randomFilename = fileName;
            string randomPath = Path.Combine(uParentDir.VirtualPath, randomFilename);
            while ((HostingEnvironment.VirtualPathProvider.GetFile(randomPath) as UnifiedFile) != null)
            {
                id = DateTime.Now.Ticks;
                randomFilename = "~EPI" + (id + 1) + ".TMP";
                randomPath = Path.Combine(uParentDir.VirtualPath, randomFilename);
            }
            UnifiedFile uFile = uParentDir.CreateFile(randomFilename);

            // On a versioning file system the new file is checked out before it is written and
            // checked in afterwards, so the copied content is stored as a version.
            IVersioningFile uvFile = uFile as IVersioningFile;
            if (uvFile != null)
                uvFile.CheckOut();

            Stream outputStream = uFile.Open(FileMode.Create, FileAccess.Write);

            Stream inputStream = originalFile.OpenRead();

            // Copies in 8096-byte chunks until Read returns 0, writing exactly the number of bytes
            // read on each pass.
            byte[] data = new byte[8096];
            int read;
            while ((read = inputStream.Read(data, 0, 8096)) > 0)
            {
                outputStream.Write(data, 0, read);
            };
            outputStream.Flush();
            outputStream.Close();
            inputStream.Close();

            if (uvFile != null)
                uvFile.CheckIn("File exported by QuasaRo");

            return uFile;
        }

        /// <summary>
        /// Streams a physical file into a new package part. A part that already exists is left
        /// alone. Errors are logged and not rethrown, and both streams are closed in the finally
        /// block whether or not the copy finished.
        /// </summary>
        private void CopyFileToPackage(DataExporter de, FileInfo file, string virtualFilename)
        {
            Stream outputStream = null;
            Stream inputStream = null;
            try
            {

                // The content type comes from the file name's extension through
                // IOUtil.GetContentType.
                ZipPackagePart zipPart = GetZipPackagePart(de, virtualFilename, IOUtil.GetContentType(file.Name));
                if (zipPart == null)
                    return;
                outputStream = zipPart.GetStream(FileMode.Create, FileAccess.Write);

                inputStream = file.OpenRead();

                byte[] data = new byte[8096];
                int read;
                while ((read = inputStream.Read(data, 0, 8096)) > 0)
                {
                    outputStream.Write(data, 0, read);
                };
            }
            catch (Exception ex)
            {
                Log.Error("Failed to copy file to package : " + virtualFilename, ex);
            }
            finally
            {
                if (outputStream != null)
                    outputStream.Flush();
                if (outputStream != null)
                    outputStream.Close();
                if (outputStream != null)
                    outputStream.Dispose();
                if (inputStream != null)
                    inputStream.Close();
                if (inputStream != null)
                    inputStream.Dispose();
            }
        }

        /// <summary>
        /// Gets the exporter's zip package by reading a non-public "_package" field through
        /// reflection, on the exporter's own type or else its direct base type, and creates a part
        /// there. Both callers call it inside their own try blocks, so the exceptions thrown here
        /// end up logged there.
        /// </summary>
        private ZipPackagePart GetZipPackagePart(DataExporter de, string virtualFilename, string contentType)
        {
            FieldInfo aField = de.GetType().GetField("_package", BindingFlags.NonPublic | BindingFlags.Instance) ?? de.GetType().BaseType.GetField("_package", BindingFlags.NonPublic | BindingFlags.Instance);
            if (aField == null)
            {
                Log.Error("aField is null");
                throw new Exception("Unable to get ZipPackagePart for exporting QuasaRo properties");
            }
            object o = aField.GetValue(de);
            ZipPackage package = o as ZipPackage;
            if (package == null)
            {
                Log.Error("package is null");
                throw new Exception("Unable to get ZipPackagePart for exporting QuasaRo properties");
            }
            // Returns null for a part that already exists; callers treat null as "already written"
            // and skip the copy.
            if (package.PartExists(new Uri(virtualFilename, UriKind.Relative)))
            {
                Log.Info("File " + virtualFilename + " already exists in package");
                return null;
            }

            // Parts are created uncompressed, with the given content type, at the relative URI
            // built from the virtual file name.
            return package.CreatePart(new Uri(virtualFilename, UriKind.Relative), contentType, CompressionOption.NotCompressed) as ZipPackagePart;
        }

        #endregion Export

        #region Importing package


        /// <summary>
        /// Brings one packaged image into the local store and returns its id. For Edited images it
        /// returns the file name instead and creates no database record. Otherwise it reuses a
        /// record that matches the sidecar's date and original name, or writes the file under a
        /// free name and registers it in the album named by the sidecar. Categories and metadata
        /// from the sidecar are merged into the record either way.
        /// </summary>
        private static string ImportAndGetId(string imageFileName, MirroringXmlObject mxo, ImageStorageTypes storageType, ZipPackagePart zipPart)
        {
            if (Log.IsDebugEnabled)
                Log.Debug("imageFileName = " + imageFileName + ", storageType = " + storageType);

            // Defaults used when there is no sidecar: MinValue date, empty names and zero size.
            DateTime dtMSengRegDate = DateTime.MinValue;
            string name = "";
            string originalFileName = "";
            long fileSize = 0;

            if (mxo != null)
            {
                dtMSengRegDate = mxo.DateAdded;
                name = Path.GetFileName(mxo.FileName);
                originalFileName = mxo.OriginalFileName;
                fileSize = mxo.FileSize;
            }

            User user = DataFactory.Instance.SystemUser;
            // Id 0 is passed, so storage types that append an id resolve to the "0" subfolder.
            string path = GetFolderPath(storageType, user, 0);
            if (storageType == ImageStorageTypes.Edited)
            {
                // Only the last path segment is kept and prefixed, e.g. "/Mirror/photo.jpg"
                // becomes "imp_photo.jpg".
                name = @"imp_" + Path.GetFileName(imageFileName.Substring(imageFileName.LastIndexOf(@"/") + 1));
                //We expect imageFileName to contain e.g. "/mirroringPath/image.jpj", we only care about filename
                if (System.IO.File.Exists(path + @"\" + name))
                {
                    // An existing edited file with that name is reused only when the sidecar size
                    // is positive and equals the file's length.
                    FileInfo fileInfo = new FileInfo(path + @"\" + name);
                    // An existing edited file is reused only when the sidecar gave a positive size
                    // and its length equals that size. In that case no new copy is written.
                    if (fileSize > 0 && fileInfo.Length == fileSize)
                    {
                        if (Log.IsDebugEnabled)
                            Log.Debug("Edited file already exists: " + name + ", " + fileSize);
                        return name;
                    }
                }
            }
            else
            {
                // Looks for a record with the same date added and original file name; the code
                // treats -1 as no match.
                int fileID = DataFactory.Instance.GetDataObjectId(dtMSengRegDate, originalFileName);
                if (fileID != -1)
                {
                    //Already imported?
                    DataObject o;
                    DataFactory.Instance.GetDataObject(fileID, out o);
                    // A found record counts as already imported when its stored file name or its
                    // physical size matches the sidecar; then sidecar categories and metadata are
                    // merged into it and its id is returned.
                    if (o.Filename == name || o.PhysicalFileSize == fileSize)
                    {
                        SetCategories(o, mxo.CategoryCollection);
                        SetMetaData(o, mxo.MetaDateCollection);

                        //Fixes problems with broken intstallations
                        FileInfo fi = new FileInfo(path + @"\" + name);
                        // If the record exists but its file is missing on disk, the file is
                        // restored from the package part.
                        if (!fi.Exists)
                        {
                            TransferFileFromZipToDisk(fi, zipPart);
                            if (Log.IsWarnEnabled)
                                Log.Warn("File already imported, but is missing: " + name + ", " + fileSize + ", fileId = " + fileID);
                        }
                        else
                        {
                            if (Log.IsDebugEnabled)
                                Log.Debug("File already exists: " + name + ", " + fileSize + ", fileId = " + fileID);
                        }
                        return fileID.ToString();
                    }
                }
            }
            //A new one!
            while (DataFactory.Instance.PathExist(name) || System.IO.File.Exists(path + @"\" + name))
            {
                // Called while the name is taken in the database or on disk. It keeps the
                // extension and swaps the rest for a 20-character random name, e.g. "photo.jpg"
                // becomes a random name plus ".jpg", and checks again.
                string ext = name.Substring(name.LastIndexOf("."));
                name = IOUtil.RandomizeFileName(20) + ext;
            }
            FileInfo file = new FileInfo(path + @"\" + name);
            TransferFileFromZipToDisk(file, zipPart);
            // Edited images end here: the file is written and its name is the id.
            if (storageType == ImageStorageTypes.Edited)
            {
                if (Log.IsDebugEnabled)
                    Log.Debug("ID: " + name);
                return name;
            }

            string id;
            try
            {
                // The album is found or created from the sidecar path, then the file is registered
                // in it. Any failure deletes the file just written and rethrows, so the import
                // handler logs it.
                int albumId = ImportAlbum(mxo.AlbumPath, mxo.AlbumDescription);
                id = DataFactory.Instance.ImportFileIntoDatabase(name, originalFileName, dtMSengRegDate, albumId).ToString();
                if (Log.IsDebugEnabled)
                    Log.Debug("File imported: " + name + ", " + originalFileName + ", " + dtMSengRegDate + ", " + albumId);
            }
            catch (Exception)
            {
                file.Delete();
                throw;
            }

            DataObject ndob;
            // The new record is loaded again so that categories and metadata can be attached to
            // it.
            DataFactory.Instance.GetDataObject(int.Parse(id), out ndob);
            SetCategories(ndob, mxo.CategoryCollection);
            SetMetaData(ndob, mxo.MetaDateCollection);
            if (Log.IsDebugEnabled)
                Log.Debug("ID: " + id);
            return id;
        }

        /// <summary>
        /// Copies a package part onto a physical file in 256-byte chunks until the part stream is
        /// exhausted, then flushes and closes both streams.
        /// </summary>
        private static void TransferFileFromZipToDisk(FileInfo fi, ZipPackagePart zip)
        {
            FileStream fOut = fi.OpenWrite();
            Stream strm = zip.GetStream();
            byte[] data = new byte[256];
            int length;
            length = strm.Read(data, 0, 256);
            while (length > 0)
            {
                fOut.Write(data, 0, length);
                length = strm.Read(data, 0, 256);
            }
            fOut.Flush();
            fOut.Close();
            strm.Close();
            fOut.Dispose();
            strm.Dispose();
        }

        /// <summary>
        /// Adds each incoming category to the object, matching by name against all stored
        /// categories. A name that is not stored yet is created through UpdateCategory and then
        /// looked up again by name, so the stored instance is what gets attached. The object's
        /// whole category list is saved after every single addition.
        /// </summary>
        private static void SetCategories(DataObject dob, CategoryList cList)
        {
            foreach (Category cat in cList)
            {
                bool categoryExists = false;
                foreach (Category sCat in DataFactory.Instance.Categories)
                {
                    if (cat.Name == sCat.Name)
                    {
                        if (!dob.Categories.Contains(sCat))
                        {
                            dob.Categories.Add(sCat);
                            DataFactory.Instance.UpdateImageCategories(dob.Id, dob.Categories);
                        }
                        categoryExists = true;
                        break;
                    }
                }
                if (!categoryExists)
                {
                    // Creates the category by name only, then scans the refreshed category list to
                    // attach the stored instance.
                    DataFactory.Instance.UpdateCategory(-1, cat.Name);
                    foreach (Category sCat in DataFactory.Instance.Categories)
                    {
                        if (cat.Name == sCat.Name)
                        {
                            dob.Categories.Add(sCat);
                            DataFactory.Instance.UpdateImageCategories(dob.Id, dob.Categories);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Merges incoming metadata fields into the object and its album. A stored field with the
        /// same name and type gets the incoming value and flags. A same-name field of another type
        /// leads to a renamed field, "_imported" plus an optional counter. With no same-name field
        /// a new definition is created. Every field that ends up attached is also added to, or
        /// synced on, the object's album through SetAlbumMetaData.
        /// </summary>
        private static void SetMetaData(DataObject dob, MetaDataList mdList)
        {
            foreach (MetaData meta in mdList)
            {
                //Check if metadata with same name from same type al ready exist
                bool metaDataExists = false;
                // Set when any stored field has the incoming name; when no match of the same type
                // is found, this triggers the rename path below.
                bool metaDataTypeDiffers = false;

                foreach (MetaData sMeta in DataFactory.Instance.MetaData)
                {
                    // Only the first stored field with the incoming name is considered, because
                    // the loop breaks there whether or not the types match.
                    if (sMeta.Name == meta.Name)
                    {
                        //Metadata with same name exist
                        metaDataTypeDiffers = true;
                        if (sMeta.MetaDataType.MetaDataTypeId != meta.MetaDataType.MetaDataTypeId)
                        {//Differs - look for next metadata with same name (breaking .. not here!)

                            break;
                        }
                        else
                        {
                            metaDataExists = true;

                            // Value and flags are copied onto the shared definition from
                            // DataFactory.Instance.MetaData, which is the instance then attached
                            // to the object and the album.
                            sMeta[null] = meta.Value;
                            sMeta.AlbumMustBeEntered = meta.AlbumMustBeEntered;
                            sMeta.UseAsAltText = meta.UseAsAltText;
                            sMeta.Description = meta.Description;
                            sMeta.MustBeEntered = meta.MustBeEntered;
                            sMeta.DefaultShow = meta.DefaultShow;
                            sMeta.UseAsAltText = meta.UseAsAltText;

                            // The object's metadata list is saved only when the field was newly
                            // added, but the album is synced in both cases.
                            if (!dob.MetaData.Contains(sMeta))
                            {
                                dob.MetaData.Add(sMeta);
                                SetAlbumMetaData(dob.Album, sMeta);
                                DataFactory.Instance.UpdateImageMetadata(dob.Id, dob.MetaData);
                                if (Log.IsDebugEnabled)
                                    Log.Debug("Metadata added to dataObject: " + sMeta.Name + ", " + sMeta.MetaDataType + ", " + sMeta.MustBeEntered + ", " + sMeta.DefaultShow + sMeta.UseAsAltText);
                            }
                            else
                            {
                                if (Log.IsDebugEnabled)
                                    Log.Debug("Metadata already exists on dataObject: " + sMeta.Name + ", " + sMeta.MetaDataType.Name + ", " + sMeta.MustBeEntered + ", " + sMeta.DefaultShow + ", " + sMeta.UseAsAltText);
                                SetAlbumMetaData(dob.Album, sMeta);
                            }

                            break;
                        }
                    }
                }
                if (!metaDataExists)
                {
                    bool notExists = false;
                    int i = 0;
                    // Rename example: "Caption" whose stored field has a different type becomes
                    // "Caption_imported". If that name is held by a field that differs in type,
                    // description or MustBeEntered, the next tries are "Caption_imported1",
                    // "Caption_imported2" and so on. A name that matches on all three is reused
                    // instead of creating a field.
                    if (metaDataTypeDiffers)
                    {
                        meta.Name = meta.Name + "_imported";
                        string nameRootStr = meta.Name;
                        // The loop ends when a pass finds no same-name clash, or when a matching
                        // field was reused, which leaves notExists true.
                        while (!notExists)
                        {
                            notExists = true;
                            foreach (MetaData sMeta in DataFactory.Instance.MetaData)
                            {
                                if (sMeta.Name == meta.Name)
                                {
                                    if (sMeta.MetaDataType.MetaDataTypeId == meta.MetaDataType.MetaDataTypeId && sMeta.Description == meta.Description && sMeta.MustBeEntered == meta.MustBeEntered)
                                    {
                                        sMeta[null] = meta.Value;
                                        sMeta.AlbumMustBeEntered = meta.AlbumMustBeEntered;
                                        sMeta.UseAsAltText = meta.UseAsAltText;
                                        sMeta.Description = meta.Description;
                                        sMeta.MustBeEntered = meta.MustBeEntered;
                                        sMeta.DefaultShow = meta.DefaultShow;
                                        sMeta.UseAsAltText = meta.UseAsAltText;
                                        if (Log.IsDebugEnabled)
                                            Log.Debug("Found match for " + sMeta.Name);
                                        if (!dob.MetaData.Contains(sMeta))
                                        {
                                            dob.MetaData.Add(sMeta);
                                            SetAlbumMetaData(dob.Album, sMeta);
                                            DataFactory.Instance.UpdateImageMetadata(dob.Id, dob.MetaData);
                                            if (Log.IsDebugEnabled)
                                                Log.Debug("Metadata added " + sMeta.Name);
                                        }
                                        else
                                        {
                                            if (Log.IsDebugEnabled)
                                                Log.Debug("Metadata already exists " + sMeta.Name);
                                            SetAlbumMetaData(dob.Album, sMeta);
                                        }
                                        metaDataExists = true;
                                        break;
                                    }
                                    else
                                    {
                                        // A clash moves to the next numbered name and starts a new
                                        // scan from the beginning of the stored list.
                                        notExists = false;
                                        i++;
                                        meta.Name = nameRootStr + i;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    // A field reused under the renamed name is already attached, so creation is
                    // skipped.
                    if (metaDataExists)
                        continue;
                    // The IPTC key is mapped by name to the local key id. It stays -1 when the
                    // incoming IptcKeyID is not positive or no local key has that name.
                    int iptcId = -1;
                    if (meta.IptcKeyID > 0)
                    {
                        foreach (IptcKey iptc in DataFactory.Instance.IptcKeys)
                        {
                            if (iptc.Name == meta.IptcKey.Name)
                            {
                                iptcId = iptc.ID;
                                break;
                            }
                        }
                    }

                    if (Log.IsInfoEnabled)
                        Log.Info("Metadata created: (-1, " + meta.Name + ", " + meta.Description + ", " + meta.MustBeEntered + ", " + meta.AlbumMustBeEntered + ", " + meta.UseAsAltText + ", " + meta.UseAsSystemAltText + ", " + false + ", " + meta.MetaDataType.MetaDataTypeId + ", " + iptcId + ")");

                    // The new definition is saved with the possibly renamed name; its stored id is
                    // not known until the list is read again.
                    MetaData newMeta = new MetaData(-1, meta.Name, meta.Description, meta.MustBeEntered, meta.AlbumMustBeEntered, meta.UseAsAltText, meta.UseAsSystemAltText, false, meta.MetaDataType.MetaDataTypeId, iptcId);
                    DataFactory.Instance.UpdateMetaData(newMeta);

                    //Workaround to find out the new id.. (Refreshed everytime)
                    MetaDataList mdl = DataFactory.Instance.MetaData;
                    // The refreshed list is searched by name, and the last entry with that name
                    // becomes the instance attached to the object.
                    foreach (MetaData nmd in mdl)
                    {
                        if (nmd.Name == newMeta.Name)
                        {
                            newMeta = nmd;
                        }
                    }
                    dob.MetaData.Add(newMeta);
                    // The value is set on the entry just appended, then the object's whole
                    // metadata list is saved.
                    dob.MetaData[dob.MetaData.Count - 1][null] = meta.Value;
                    DataFactory.Instance.UpdateImageMetadata(dob.Id, dob.MetaData);
                    SetAlbumMetaData(dob.Album, newMeta);
                }
            }
        }

        /// <summary>
        /// Makes sure the album lists the metadata field. When the field is already there, its
        /// AlbumMustBeEntered and UseAsAltText flags are brought in line with the incoming ones.
        /// The album is saved only when something was added or changed.
        /// </summary>
        private static void SetAlbumMetaData(Album album, MetaData md)
        {
            if (!album.MetaData.Contains(md))
            {
                album.MetaData.Add(md);
                DataFactory.Instance.UpdateAlbum(album);
            }
            else
            {
                if (Log.IsDebugEnabled)
                    Log.Debug(md.Name + ", " + md.AlbumMustBeEntered + ", " + md.UseAsAltText);
                // The album's own entry is looked up by MetaDataId, and its flags are compared and
                // updated.
                MetaData smd = album.MetaData.GetMetaDataByMetaDataId(md.MetaDataId);
                if (smd.AlbumMustBeEntered != md.AlbumMustBeEntered || smd.UseAsAltText != md.UseAsAltText)
                {
                    if (Log.IsDebugEnabled)
                        Log.Debug("metadata changed: " + md.Name + ", " + md.AlbumMustBeEntered + " - " + smd.AlbumMustBeEntered + ", " + md.UseAsAltText + " - " + smd.UseAsAltText);
                    smd.AlbumMustBeEntered = md.AlbumMustBeEntered;
                    smd.UseAsAltText = md.UseAsAltText;
                    DataFactory.Instance.UpdateAlbum(album);
                }
                else
                {
                    if (Log.IsDebugEnabled)
                        Log.Debug("Metadata is the same: " + smd.Name + ", " + smd.AlbumMustBeEntered + ", " + smd.UseAsAltText);
                }
            }
        }

        /// <summary>
        /// Walks the slash-separated path from the root album, matching child names without regard
        /// to case, and creates any missing album as a child of the previous one. For
        /// "/Events/Summer", an existing "events" is reused and "Summer" is created beneath it.
        /// Returns the id of the last album in the path.
        /// </summary>
        private static int ImportAlbum(string albumPath, string albumDescription)
        {
            // A single leading slash is dropped so that the first segment is not empty.
            if (albumPath.StartsWith("/"))
                albumPath = albumPath.Substring(1);

            Album a = DataFactory.Instance.RootAlbum;
            foreach (string s in albumPath.Split('/'))
            {
                bool albumExists = false;
                foreach (Album sa in a.ChildAlbums)
                {
                    if (sa.Name.ToLower() == s.ToLower())
                    {
                        //album exists - jump to next!
                        a = sa;
                        albumExists = true;
                        break;
                    }
                }
                if (!albumExists)
                {
                    //create new
                    int parentId = a.Id;
                    // A created album gets the imported description; this applies to every album
                    // created along the path, not only the last one.
                    a = new Album(s, 0);
                    a.ParentAlbumId = parentId;
                    a.Description = albumDescription;
                    DataFactory.Instance.UpdateAlbum(a);
                }
            }
            // For a created album this is the Id it holds after UpdateAlbum has run.
            return a.Id;
        }

        /// <summary>
        /// Maps an imported conversion format onto the stored user formats by name and returns the
        /// stored format to use, or null for null input. A same-name format of the same type gets
        /// the imported size, quality and sharpening settings. A same-name format of another type
        /// leads to a renamed copy, "_imported" plus an optional counter. With no same-name format,
        /// a new one is created under the original name, with Selected false.
        /// </summary>
        private static ConversionFormat ImportConversionFormat(ConversionFormat cf)
        {
            // With debug logging off, a null format falls through to the final return null, so the
            // result is the same either way.
            if (Log.IsDebugEnabled)
            {
                if (cf != null)
                    Log.Debug(cf.Name + ", " + cf.ConversionFormatType + ", " + cf.Height + ", " + cf.Width + ", " + cf.DPI + ", " + cf.KeepAspectRatio + ", " + cf.UnsharpMask + ", " + cf.ICCProfile + ", " + cf.CompressionQuality + ", " + cf.AspectRatio);
                else
                {
                    Log.Debug("cf is null");
                    return null;
                }
            }
            if (cf != null)
            {
                // Works on a clone of the user formats; a changed entry is saved through
                // SetConversionFormat. When the clone is not a ConversionFormatList, an empty list
                // is used and the format is created as new.
                ConversionFormatList cfl = DataFactory.Instance.AllConversionFormats.UserFormats.Clone() as ConversionFormatList;
                if (cfl == null)
                    cfl = new ConversionFormatList();
                bool cfExists = false;

                foreach (ConversionFormat scf in cfl)
                {
                    if (scf.Name == cf.Name)
                    {
                        //Exists
                        cfExists = true;
                        // Only the first same-name format is examined. A type mismatch leaves
                        // cfExists true, which leads to the rename path below.
                        if (scf.ConversionFormatType != cf.ConversionFormatType)
                        {
                            break;
                        }
                        else
                        {
                            if (Log.IsDebugEnabled)
                                Log.Debug("ConversionFormat existed :" + scf.Name);

                            // ICCProfile is not compared or copied here, so a format that matches
                            // otherwise is returned unchanged.
                            if (scf.Width != cf.Width
                                || scf.Height != cf.Height
                                || scf.DPI != cf.DPI
                                || scf.CompressionQuality != cf.CompressionQuality
                                || scf.KeepAspectRatio != cf.KeepAspectRatio
                                || scf.AspectRatio != cf.AspectRatio
                                || scf.UnsharpMask != cf.UnsharpMask
                                )
                            {
                                //Update
                                scf.Width = cf.Width;
                                scf.Height = cf.Height;
                                scf.DPI = cf.DPI;
                                scf.CompressionQuality = cf.CompressionQuality;
                                scf.KeepAspectRatio = cf.KeepAspectRatio;
                                scf.AspectRatio = cf.AspectRatio;
                                scf.UnsharpMask = cf.UnsharpMask;
                                DataFactory.Instance.SetConversionFormat(scf);
                                Log.Info("Conversionformat updated : " + scf.Name + ", " + scf.Width + ", " + scf.Height + ", " + scf.DPI + ", " + scf.CompressionQuality + ", " + scf.KeepAspectRatio + ", " + scf.UnsharpMask + ", " + scf.AspectRatio);
                            }
                            else
                            {
                                if (Log.IsDebugEnabled)
                                    Log.Debug("ConversionFormat hasn't changed!");
                            }
                            // The stored format is returned, so callers get its local
                            // ConversionFormatId.
                            return scf;
                        }
                    }
                }

                // Rename example: "Thumb" stored with another type becomes "Thumb_imported", then
                // "Thumb_imported1", "Thumb_imported2" and so on, until no user format has that
                // name. The rename is applied to the passed-in object itself.
                if (cfExists)
                {//Create new ConversionFormat
                    bool notExists = false;
                    int i = 0;
                    cf.Name = cf.Name + "_imported";
                    string nameRootStr = cf.Name;
                    while (!notExists)
                    {
                        notExists = true;
                        foreach (ConversionFormat scf in cfl)
                        {
                            if (scf.Name == cf.Name)
                            {
                                notExists = false;
                                i++;
                                cf.Name = nameRootStr + i;
                                break;
                            }
                        }
                    }
                }
                // The new format copies every imported setting, including the ICC profile, but is
                // always created unselected.
                ConversionFormat newCF = new ConversionFormat(-1, cf.Name, cf.ConversionFormatType, cf.Height, cf.Width, cf.DPI, cf.KeepAspectRatio, cf.UnsharpMask, /*Selected*/false, cf.ICCProfile, cf.CompressionQuality, cf.AspectRatio);
                if (Log.IsDebugEnabled)
                    Log.Debug("ConversionFormat created : -1, " + cf.Name + ", " + cf.ConversionFormatType + ", " + cf.Height + ", " + cf.Width + ", " + cf.DPI + ", " + cf.KeepAspectRatio + ", " + cf.UnsharpMask + ", " + /*Selected*/false + ", " + cf.ICCProfile + ", " + cf.CompressionQuality + ", " + cf.AspectRatio);
                // The created object is returned as it stands after SetConversionFormat, and its
                // ConversionFormatId is what the import handler writes into the property.
                DataFactory.Instance.SetConversionFormat(newCF);
                return newCF;
            }
            return null;
        }

        #endregion
    }
}
