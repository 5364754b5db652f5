/*
 * Wraps a ManagedImage loaded from a file, stream, byte array, text, bitmap or URL, and exposes
 * its size, frames, resolution and metadata along with raster operations on it. Each static From*
 * factory creates an instance, calls Load or LoadImage, and writes an operation log entry tagged
 * with the instance id and a per-instance counter. LoadImage asks GetLoadModules for an ordered
 * list of import modules and tries each one through CreateImageWithModule until one yields an
 * image, collecting the failure messages on the way. After a successful load,
 * SetPostImageLoadProperties recomputes the bounding box and page rotation, and LoadMetadata fills
 * the Exif, IPTC and Photoshop holders. State is shared through mReadOptions (module, frame,
 * flags, extension) and mImage. The raster-only operations call Rasterize first, which swaps in a
 * new ManagedImage.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;


namespace WebAlvetor.ImageGlue7
{
    [
        Category("Component"),
        Description("An image to be drawn onto a canvas.")
    ]
    public sealed partial class XImage : IDisposable
    {

        #region Object methods
        /// <summary>
        /// The loaded image. It is null until a load succeeds and again after Dispose. Most getters
        /// return a default when it is null, but Frame's setter, HasTransparentColor and the
        /// scaling helpers dereference it directly and need a loaded image.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ManagedImage mImage = null;
        /// <summary>
        /// Read settings handed to ManagedImage.OpenFile and OpenBytes. They carry the chosen
        /// module, the current frame, the metadata flags and the file extension. This object is
        /// disposed with the XImage, and any member that reads it afterwards sees null.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ReadOptions mReadOptions = new ReadOptions();
        /// <summary>
        /// The module that produced the current image, expressed as the public enum. It stays 0
        /// until CreateImageWithModule or SetPostImageLoadProperties(ReadOptions) sets it, and
        /// Time, HRes, VRes and the bounding-box code branch on it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private XImageLoadOptions.ModuleType mFormat = 0;
        /// <summary>
        /// The type string copied from ManagedImage.ImageType when a module succeeds. It stays
        /// empty otherwise.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string mType = string.Empty;
        /// <summary>
        /// Rebuilt by SetDefaultBoundingBox after every load, frame change or rasterization. It
        /// stays null until then, so ScaledBoundingBox and MapSelectionToDocument need a loaded
        /// image.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private XRect mBoundingBox = null;
        /// <summary>
        /// Failure messages from every module tried during one LoadImage call, joined by
        /// SetLoadException. It is cleared once a module succeeds, and otherwise becomes part of
        /// the final exception text.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string mLoadException = null;
        /// <summary>
        /// Set only by LoadMetadata, and only when the IPTC flag is on in mReadOptions and loading
        /// succeeded.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IPTCData mIPTC = null;
        /// <summary>
        /// Set only by LoadMetadata, and only when the Exif flag is on and ExifData.LoadInfo
        /// reported success.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ExifData mExif = null;
        /// <summary>
        /// Set by LoadMetadata whenever the Photoshop flag is on, whatever LoadInfo returns.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private PhotoshopData mIrbData = null;
        /// <summary>
        /// Sequence number for log entries of this instance. Every log write post-increments it, so
        /// the entries read 1, 2, 3 and so on. For example, FromFile calls Load, which logs 1, and
        /// then logs 2 itself.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int mOperationCounter = 1;
        /// <summary>
        /// Identifier passed to every log entry so that entries from one instance can be grouped.
        /// The public constructor assigns a new Guid, while the internal constructor does not
        /// assign it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Guid mID = default(Guid);
        /// <summary>
        /// Explicit value for OriginalPdfSize. While it is null, the getter works the size out from
        /// the PDF page instead.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private XPoint mOriginalPdfSize = null;
        /// <summary>
        /// Set at the end of LoadImage to the path only when that path names an existing file.
        /// Loads from data, or from a non-existent path, leave it null.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string mFileName = null;

        /// <exclude/>
        [
            Category("Operation"),
            Description("XImage default constructor.")
        ]
        public XImage()
        {
            // A fresh Guid per instance keeps log entries from different images apart.
            mID = Guid.NewGuid();
        }

        /// <summary>
        /// Wraps an image that has already been opened. Unlike the load paths, it does not set
        /// mFormat, mType, mID or the bounding box.
        /// </summary>
        internal XImage(ManagedImage inImage)
        {
            // A null image is rejected at once, so that mImage is non-null for every instance
            // built this way.
            if (inImage == null)
            {
                throw global::WebAlvetor.ImageGlue.Internal.IGException.Create(ManifestStrings.ResolveString(-42396581));
            }
            mImage = inImage;
        }

        /// <exclude/>
        [
            Category("Operation"),
            Description("XImage destructor.")
        ]
        ~XImage()
        {
            // Passes false, so the finalizer does not dispose mImage or mReadOptions; only an
            // explicit Dispose releases them.
            Dispose(false);
        }


        /// <summary>
        ///      Create an image from file.
        ///      </summary>
        [
            Category("Operation"),
            Description("Create an image from file.")
        ]
        public static XImage FromFile(string inFile)
        {
            // The start time is captured before loading and handed to the log entry written
            // afterwards.
            DateTime lt = DateTime.Now;
            XImage lImage = new XImage();
            // Default load options have no explicit modules, so GetLoadModules picks modules from
            // metadata needs, configuration or format detection.
            lImage.Load(inFile, new XImageLoadOptions());
            // Load has already logged with counter 1, so this entry is written with 2 and leaves
            // the counter at 3.
            LogWriter.Write(LogWriter.LogKind.OperationLog, lImage.mID, ManifestStrings.ResolveString(-42343438), lt, lImage.mOperationCounter++);
            return lImage;
        }


        /// <summary>
        ///      Create an image from file.
        ///      </summary>
        [
            Category("Operation"),
            Description("Create an image from file.")
        ]
        public static XImage FromFile(string inFile, XImageLoadOptions inOptions)
        {
            DateTime lt = DateTime.Now;
            XImage lImage = new XImage();
            // The caller's options go straight through; null options make LoadImage throw before
            // any module is tried.
            lImage.Load(inFile, inOptions);
            LogWriter.Write(LogWriter.LogKind.OperationLog, lImage.mID, ManifestStrings.ResolveString(-42343438), lt, lImage.mOperationCounter++);
            return lImage;
        }


        /// <summary>
        ///      Create an image from a text file.
        ///      </summary>
        [
            Category("Operation"),
            Description("Create an image from a text file.")
        ]
        public static XImage FromTextFile(string inFile, DrawOptions inOptions)
        {
            DateTime lt = DateTime.Now;
            // This path calls LoadImage directly and skips Load's own check. Without this check, a
            // null path with no data would reach Path.GetExtension(null).ToLowerInvariant() in
            // GetLoadModules.
            if (inFile == null)
            {
                throw global::WebAlvetor.ImageGlue.Internal.IGException.Create(ManifestStrings.ResolveString(-42343484));
            }
            XImage lImage = new XImage();
            XImageLoadOptions lOptions = new XImageLoadOptions();
            // Because Modules is non-empty, GetLoadModules uses exactly this list, so only the
            // Text module is tried.
            lOptions.Modules.Add(XImageLoadOptions.ModuleType.Text);
            // The draw options reach CreateImageWithModule, where SetTextProperties turns them
            // into font, size and style settings before the module opens the file.
            lImage.LoadImage(inFile, null, lOptions, inOptions);
            LogWriter.Write(LogWriter.LogKind.OperationLog, lImage.mID, ManifestStrings.ResolveString(-42344386), lt, lImage.mOperationCounter++);
            return lImage;
        }


        /// <summary>
        ///      Create an image from stream.
        ///      </summary>
        [
            Category("Operation"),
            Description("Create an image from stream.")
        ]
        public static XImage FromStream(string inType, Stream inStream)
        {
            DateTime lt = DateTime.Now;
            XImage lImage = new XImage();
            // Load(Stream, ...) copies the stream's remaining bytes and loads them as data with
            // the given type.
            lImage.Load(inStream, inType, new XImageLoadOptions());
            LogWriter.Write(LogWriter.LogKind.OperationLog, lImage.mID, ManifestStrings.ResolveString(-42344443), lt, lImage.mOperationCounter++);
            return lImage;
        }


        /// <summary>
        ///      Create an image from stream.
        ///      </summary>
        [
            Category("Operation"),
            Description("Create an image from stream.")
        ]
        public static XImage FromStream(string inType, Stream inStream, XImageLoadOptions inOptions)
        {
            DateTime lt = DateTime.Now;
            XImage lImage = new XImage();
            lImage.Load(inStream, inType, inOptions);
            LogWriter.Write(LogWriter.LogKind.OperationLog, lImage.mID, ManifestStrings.ResolveString(-42344443), lt, lImage.mOperationCounter++);
            return lImage;
        }


        /// <summary>
        ///      Create an image from a text stream.
        ///      </summary>
        [
            Category("Operation"),
            Description("Create an image from a text stream.")
        ]
        public static XImage FromTextStream(System.IO.Stream inStream, DrawOptions inOptions)
        {
            XImage lImage;
            byte[] lBuffer;
            XImageLoadOptions lOptions;
            DateTime lt = DateTime.Now;
            if (inStream == null)
            {
                throw global::WebAlvetor.ImageGlue.Internal.IGException.Create(ManifestStrings.ResolveString(-42396524));
            }
            // Only the bytes from the current position to the end are read. For example, Length
            // 1000 and Position 200 give a buffer of 800 bytes.
            long len = (inStream.Length - inStream.Position);
            // An empty remainder, or a position past the end, throws with both the length and the
            // position in the message.
            if (len <= 0)
            {
                throw global::WebAlvetor.ImageGlue.Internal.IGException.Create(string.Format(ManifestStrings.ResolveString(-42344339), inStream.Length, inStream.Position));
            }
            // The checked cast throws OverflowException when more than int.MaxValue bytes remain,
            // rather than producing a wrapped negative length.
            lBuffer = new byte[checked((int)(len))];
            inStream.Read(lBuffer, 0, lBuffer.Length);
            lImage = new XImage();
            lOptions = new XImageLoadOptions();
            lOptions.Modules.Add(XImageLoadOptions.ModuleType.Text);
            // The bytes are loaded under a fixed type string. That string reaches SetFileExtension
            // before the Text module opens the data.
            lImage.LoadImage(ManifestStrings.ResolveString(-42175600), lBuffer, lOptions, inOptions);
            LogWriter.Write(LogWriter.LogKind.OperationLog, lImage.mID, ManifestStrings.ResolveString(-42344367), lt, lImage.mOperationCounter++);
            return lImage;
        }


        /// <summary>
        ///      Create an image from binary data.
        ///      </summary>
        [
            Category("Operation"),
            Description("Create an image from binary data.")
        ]
        public static XImage FromData(string inType, byte[] inData)
        {
            DateTime lt = DateTime.Now;
            XImage lImage = new XImage();
            // Load(byte[], ...) rejects null data before module selection.
            lImage.Load(inData, inType, new XImageLoadOptions());
            LogWriter.Write(LogWriter.LogKind.OperationLog, lImage.mID, ManifestStrings.ResolveString(-42344270), lt, lImage.mOperationCounter++);
            return lImage;
        }


        /// <summary>
        ///      Create an image from binary data.
        ///      </summary>
        [
            Category("Operation"),
            Description("Create an image from binary data.")
        ]
        public static XImage FromData(string inType, byte[] inData, XImageLoadOptions inOptions)
        {
            DateTime lt = DateTime.Now;
            XImage lImage = new XImage();
            lImage.Load(inData, inType, inOptions);
            LogWriter.Write(LogWriter.LogKind.OperationLog, lImage.mID, ManifestStrings.ResolveString(-42344270), lt, lImage.mOperationCounter++);
            return lImage;
        }


        /// <summary>
        ///      Create an image from binary text data.
        ///      </summary>
        [
            Category("Operation"),
            Description("Create an image from binary text data.")
        ]
        public static XImage FromTextData(byte[] inData, DrawOptions inOptions)
        {
            DateTime lt = DateTime.Now;
            // Null data is rejected here because this path calls LoadImage directly and skips
            // Load's own check.
            if (inData == null)
            {
                throw global::WebAlvetor.ImageGlue.Internal.IGException.Create(ManifestStrings.ResolveString(-42396494));
            }
            XImage lImage = new XImage();
            XImageLoadOptions lOptions = new XImageLoadOptions();
            lOptions.Modules.Add(XImageLoadOptions.ModuleType.Text);
            lImage.LoadImage(ManifestStrings.ResolveString(-42175600), inData, lOptions, inOptions);
            LogWriter.Write(LogWriter.LogKind.OperationLog, lImage.mID, ManifestStrings.ResolveString(-42344316), lt, lImage.mOperationCounter++);
            return lImage;
        }


        /// <summary>
        ///      Create an image from a System.Drawing bitmap.
        ///      </summary>
        [
            Category("Operation"),
            Description("Create an image from a System.Drawing bitmap.")
        ]
        public static XImage FromBitmap(System.Drawing.Bitmap inBitmap)
        {
            DateTime lt = DateTime.Now;
            if (inBitmap == null)
            {
                throw global::WebAlvetor.ImageGlue.Internal.IGException.Create(ManifestStrings.ResolveString(-42344221));
            }
            // A zero width or height is rejected before any conversion is attempted.
            if (inBitmap.Width == 0 || inBitmap.Height == 0)
            {
                throw global::WebAlvetor.ImageGlue.Internal.IGException.Create(ManifestStrings.ResolveString(-42344229));
            }
            XImage lImage = new XImage();
            // Load(Bitmap) converts the bitmap directly. It skips module selection, metadata
            // loading and the update of mFormat.
            lImage.Load(inBitmap);
            LogWriter.Write(LogWriter.LogKind.OperationLog, lImage.mID, ManifestStrings.ResolveString(-42344158), lt, lImage.mOperationCounter++);
            return lImage;
        }


        /// <summary>
        ///      Create an image from a URL.
        ///      </summary>
        [
            Category("Operation"),
            Description("Create an image from a URL.")
        ]
        public static XImage FromUrl(string inUrl)
        {
            DateTime lt = DateTime.Now;
            // A null URL is rejected before option construction.
            if (inUrl == null)
            {
                throw global::WebAlvetor.ImageGlue.Internal.IGException.Create(ManifestStrings.ResolveString(-42344182));
            }
            // The module list is restricted to QuickTimeMovie. A string that is not an existing
            // file and has no data then passes GetLoadModules only when it starts with one of the
            // three accepted prefixes; otherwise it throws.
            XImageLoadOptions lModule = new XImageLoadOptions(XImageLoadOptions.ModuleType.QuickTimeMovie);
            XImage lImage = new XImage();
            lImage.Load(inUrl, lModule);
            LogWriter.Write(LogWriter.LogKind.OperationLog, lImage.mID, ManifestStrings.ResolveString(-42344081), lt, lImage.mOperationCounter++);
            return lImage;
        }


        /// <summary>
        /// Returns false for a fixed set of four extension strings and for any extension that
        /// OfficeInstallLocator.IsKnownProduct or ImageFileHelpers.IsKnownFormatName recognises,
        /// and true otherwise. GetLoadModules uses it as the last metadata branch: true adds
        /// ImageMagick, false falls back to the configuration lookup.
        /// </summary>
        private static bool ExtensionSupportsMetadata(string inExtension)
        {
            if (GeneralUtilities.EqualsIgnoreCase(inExtension, ManifestStrings.ResolveString(-42071917)) || OfficeInstallLocator.IsKnownProduct(inExtension) || ImageFileHelpers.IsKnownFormatName(inExtension) || GeneralUtilities.EqualsIgnoreCase(inExtension, ManifestStrings.ResolveString(-42071063)) || GeneralUtilities.EqualsIgnoreCase(inExtension, ManifestStrings.ResolveString(-42072034)) || GeneralUtilities.EqualsIgnoreCase(inExtension, ManifestStrings.ResolveString(-42342747)))
            {
                return false;
            }
            return true;
        }


        /// <summary>
        ///      Return a list of valid image modules.
        ///      </summary>
        [
            Category("Operation"),
            Description("Return a list of valid image modules.")
        ]
        public static IEnumerable<XImageLoadOptions.ModuleType> ValidLoadModules(string inPath)
        {
            // The flags check the license, do not throw on a missing path, and leave any Default
            // entry unexpanded. The result is therefore the configured or requested list, filtered
            // by license and disabled modules.
            return GetLoadModules(inPath, null, new XImageLoadOptions(), true, false, false);
        }

        /// <summary>
        ///      Return a list of valid image modules.
        ///      </summary>
        [
            Category("Operation"),
            Description("Return a list of valid image modules.")
        ]
        public static IEnumerable<XImageLoadOptions.ModuleType> ValidLoadModules(string inPath, XImageLoadOptions inOptions)
        {
            // Same as the overload above, but the caller's options decide the explicit modules and
            // metadata flags.
            return GetLoadModules(inPath, null, inOptions, true, false, false);
        }

        /// <summary>
        ///      Return a list of valid image modules.
        ///      </summary>
        [
            Category("Operation"),
            Description("Return a list of valid image modules.")
        ]
        public static IEnumerable<XImageLoadOptions.ModuleType> ValidLoadModules(byte[] inData, string inType)
        {
            // The type string fills the path-or-type slot and the bytes are passed for header
            // sniffing. The type is never checked against the file system beyond File.Exists.
            return GetLoadModules(inType, inData, new XImageLoadOptions(), true, false, false);
        }

        /// <summary>
        ///      Return a list of valid image modules.
        ///      </summary>
        [
            Category("Operation"),
            Description("Return a list of valid image modules.")
        ]
        public static IEnumerable<XImageLoadOptions.ModuleType> ValidLoadModules(byte[] inData, string inType, XImageLoadOptions inOptions)
        {
            // Same as the overload above, but with caller-supplied options.
            return GetLoadModules(inType, inData, inOptions, true, false, false);
        }

        /// <summary>
        /// Builds the ordered module list that LoadImage tries in turn. An explicit Modules list
        /// wins. Otherwise metadata flags pick modules by extension, and the configuration fills in
        /// when metadata is not needed. A Default entry can be expanded through format detection,
        /// and unlicensed or disabled modules are removed. inCheckLicense, inThrowOnNoPathOrData
        /// and inConvertDefault switch those steps for the public query and the internal load.
        /// </summary>
        private static IEnumerable<XImageLoadOptions.ModuleType> GetLoadModules(string inPathOrType, byte[] inData, XImageLoadOptions inOptions, bool inCheckLicense, bool inThrowOnNoPathOrData, bool inConvertDefault)
        {
            // A non-empty string is either an existing file, which is turned into a full path, or
            // a bare type or path that is not on disk.
            if (inPathOrType != null && inPathOrType.Length > 0)
            {
                if (File.Exists(inPathOrType))
                {
                    inPathOrType = Path.GetFullPath(inPathOrType);
                }
                else
                {
                    if (inData == null)
                    {
                        // With no data and no existing file, the load can only work when the
                        // string starts with one of three fixed prefixes. Anything else throws
                        // here, and only when inThrowOnNoPathOrData is set.
                        if (inThrowOnNoPathOrData && ! inPathOrType.StartsWith(ManifestStrings.ResolveString(-42375681)) && ! inPathOrType.StartsWith(ManifestStrings.ResolveString(-42396468)) && ! inPathOrType.StartsWith(ManifestStrings.ResolveString(-42396450)))
                        {
                            throw global::WebAlvetor.ImageGlue.Internal.IGException.Create(string.Format(ManifestStrings.ResolveString(-42396373), inPathOrType));
                        }
                    }
                    // A fixed marker string is prepended when it is missing, so that a bare type
                    // goes through Path.GetExtension below in the same way as a path.
                    if (! inPathOrType.Contains(ManifestStrings.ResolveString(-42046708)))
                    {
                        inPathOrType = ManifestStrings.ResolveString(-42046708) + inPathOrType;
                    }
                }
            }
            // Metadata is wanted if any of the three read flags is on. In that case the branch
            // below chooses modules able to read that metadata.
            bool lMetaData = inOptions.ReadExif || inOptions.ReadIPTC || inOptions.ReadPhotoshop;
            // Lower-cased here, so that the comparisons and the configuration key below use a
            // single case.
            string lExtension = System.IO.Path.GetExtension(inPathOrType).ToLowerInvariant();
            List<XImageLoadOptions.ModuleType> lModules = new List<XImageLoadOptions.ModuleType>();
            // With no explicit modules, the list is derived. Metadata branches come first, and the
            // configuration is used only when lMetaData ends up false.
            if (inOptions.Modules.Count == 0)
            {
                if (lMetaData)
                {
                    // With no extension but with bytes, the header is sniffed so that a matching
                    // extension can drive the branches below. If no signature matches, lExtension
                    // stays empty.
                    if (string.IsNullOrEmpty(lExtension) && inData != null)
                    {
                        if (ImageGlueHelpers.IsMpegFile(inData))
                        {
                            lExtension = ManifestStrings.ResolveString(-42287510);
                        }
                        else if (ImageGlueHelpers.IsTiffHeader(inData))
                        {
                            lExtension = ManifestStrings.ResolveString(-42287492);
                        }
                        else if (ImageGlueHelpers.IsTextSignatureOne(inData))
                        {
                            lExtension = ManifestStrings.ResolveString(-42399017);
                        }
                    }
                    // When no extension is known, Tiff, PhotoShop and ImageMagick are tried first.
                    // Clearing lMetaData then appends the configuration's default modules after
                    // them.
                    if (lExtension.Length == 0)
                    {
                        lModules.Add(XImageLoadOptions.ModuleType.Tiff);
                        lModules.Add(XImageLoadOptions.ModuleType.PhotoShop);
                        lModules.Add(XImageLoadOptions.ModuleType.ImageMagick);
                        lMetaData = false;
                    }
                    else if (GeneralUtilities.EqualsIgnoreCase(lExtension, ManifestStrings.ResolveString(-42287430)) || GeneralUtilities.EqualsIgnoreCase(lExtension, ManifestStrings.ResolveString(-42287492)))
                    {
                        // The metadata branches keep lMetaData true, so the configuration lookup
                        // is skipped and the list holds only these modules.
                        lModules.Add(XImageLoadOptions.ModuleType.Tiff);
                        lModules.Add(XImageLoadOptions.ModuleType.ImageMagick);
                    }
                    else if (GeneralUtilities.EqualsIgnoreCase(lExtension, ManifestStrings.ResolveString(-42287510)) || GeneralUtilities.EqualsIgnoreCase(lExtension, ManifestStrings.ResolveString(-42287442)) || GeneralUtilities.EqualsIgnoreCase(lExtension, ManifestStrings.ResolveString(-42287534)))
                    {
                        // For this group of extensions, BasicImage is tried before ImageMagick,
                        // and again the configuration is not consulted.
                        lModules.Add(XImageLoadOptions.ModuleType.BasicImage);
                        lModules.Add(XImageLoadOptions.ModuleType.ImageMagick);
                    }
                    else if (GeneralUtilities.EqualsIgnoreCase(lExtension, ManifestStrings.ResolveString(-42399017)) || GeneralUtilities.EqualsIgnoreCase(lExtension, ManifestStrings.ResolveString(-42342733)))
                    {
                        // For these two extensions, only PhotoShop is listed.
                        lModules.Add(XImageLoadOptions.ModuleType.PhotoShop);
                    }
                    else if (ExtensionSupportsMetadata(lExtension))
                    {
                        // Any other extension that supports metadata gets ImageMagick alone.
                        lModules.Add(XImageLoadOptions.ModuleType.ImageMagick);
                    }
                    else
                    {
                        // Extensions without metadata support fall through to the configuration
                        // lookup below.
                        lMetaData = false;
                    }

                }
                if (!lMetaData)
                {
                    // The extension's own configuration entry is used when present; otherwise the
                    // entry under a fixed fallback key is used. If neither exists, nothing is
                    // added.
                    ElementCollection lConfig = AppEnvironment.GetConfiguration().GetConfigSection().GetExtensions();
                    ExtensionElement lLoad = lConfig[lExtension] ?? lConfig[ManifestStrings.ResolveString(-42208626)];
                    if (lLoad?.ImportModules != null)
                    {
                        foreach (object lModule in lLoad.ImportModules)
                        {
                            // Configured modules are appended in their configured order, and any
                            // module already in the list is skipped.
                            XImageLoadOptions.ModuleType lModuleType = ConvertModule(((ModuleConfigEntry)lModule).ModuleType);
                            if (! lModules.Contains(lModuleType))
                            {
                                lModules.Add(lModuleType);
                            }
                        }
                    }
                }
            }
            else
            {
                // Explicit modules are copied in order with repeats dropped. For example, Gdi,
                // Tiff, Gdi becomes Gdi, Tiff.
                foreach (XImageLoadOptions.ModuleType lModule in inOptions.Modules)
                {
                    if (! lModules.Contains(lModule))
                    {
                        lModules.Add(lModule);
                    }
                }
            }
            // Only LoadImage asks for conversion. ValidLoadModules leaves Default in the list as
            // it is.
            int lDefaultIndex = inConvertDefault ? lModules.IndexOf(XImageLoadOptions.ModuleType.Default) : -1;
            // If Default is disabled in configuration, it is not expanded, and the disabled-module
            // filter below removes it.
            if (lDefaultIndex >= 0 && ! ModuleIsDisabled(XImageLoadOptions.ModuleType.Default))
            {
                XImageLoadOptions.ModuleType lModuleType = XImageLoadOptions.ModuleType.Default;
                using (ReadOptions lReadOptions = new ReadOptions())
                {
                    // A file is read for its first 256 bytes when no data was given. Otherwise the
                    // supplied bytes are handed to DetectFormat, together with flags saying
                    // whether the source is in memory and whether bytes were supplied.
                    bool lDataIsFile = inPathOrType != null && File.Exists(inPathOrType);
                    using (RenderContext2 lDefaultSize = new RenderContext2(96, 96))
                    {
                        byte[] lData = lDataIsFile && inData == null ? FileIO.ReadFileHead(inPathOrType, 256) : inData;
                        lModuleType = ConvertModule(lReadOptions.DetectFormat(inPathOrType, lData, null, ! lDataIsFile, inData == null, lDefaultSize));
                    }
                }
                // Replacements go into Default's own slot, so modules listed before it keep their
                // priority.
                lModules.RemoveAt(lDefaultIndex);
                // When detection yields Default or BasicImage, a fixed fallback chain is inserted,
                // skipping modules already listed. For example, Default, Tiff becomes Eps,
                // SwfVector, Gdi, Wic, PhotoShop, DigitalNative, Jbig2, Jpeg2000, FlashPix,
                // ImageMagick, QuickTimeMovie, Tiff, because the existing Tiff is pushed behind
                // the inserted entries.
                if (lModuleType == XImageLoadOptions.ModuleType.Default || lModuleType == XImageLoadOptions.ModuleType.BasicImage)
                {
                    if (! lModules.Contains(XImageLoadOptions.ModuleType.Eps))
                    {
                        lModules.Insert(lDefaultIndex++, XImageLoadOptions.ModuleType.Eps);
                    }
                    if (! lModules.Contains(XImageLoadOptions.ModuleType.SwfVector))
                    {
                        lModules.Insert(lDefaultIndex++, XImageLoadOptions.ModuleType.SwfVector);
                    }
                    if (! lModules.Contains(XImageLoadOptions.ModuleType.Gdi))
                    {
                        lModules.Insert(lDefaultIndex++, XImageLoadOptions.ModuleType.Gdi);
                    }
                    if (! lModules.Contains(XImageLoadOptions.ModuleType.Wic))
                    {
                        lModules.Insert(lDefaultIndex++, XImageLoadOptions.ModuleType.Wic);
                    }
                    if (! lModules.Contains(XImageLoadOptions.ModuleType.Tiff))
                    {
                        lModules.Insert(lDefaultIndex++, XImageLoadOptions.ModuleType.Tiff);
                    }
                    if (! lModules.Contains(XImageLoadOptions.ModuleType.PhotoShop))
                    {
                        lModules.Insert(lDefaultIndex++, XImageLoadOptions.ModuleType.PhotoShop);
                    }
                    if (! lModules.Contains(XImageLoadOptions.ModuleType.DigitalNative))
                    {
                        lModules.Insert(lDefaultIndex++, XImageLoadOptions.ModuleType.DigitalNative);
                    }
                    if (! lModules.Contains(XImageLoadOptions.ModuleType.Jbig2))
                    {
                        lModules.Insert(lDefaultIndex++, XImageLoadOptions.ModuleType.Jbig2);
                    }
                    if (! lModules.Contains(XImageLoadOptions.ModuleType.Jpeg2000))
                    {
                        lModules.Insert(lDefaultIndex++, XImageLoadOptions.ModuleType.Jpeg2000);
                    }
                    if (! lModules.Contains(XImageLoadOptions.ModuleType.FlashPix))
                    {
                        lModules.Insert(lDefaultIndex++, XImageLoadOptions.ModuleType.FlashPix);
                    }
                    if (! lModules.Contains(XImageLoadOptions.ModuleType.ImageMagick))
                    {
                        lModules.Insert(lDefaultIndex++, XImageLoadOptions.ModuleType.ImageMagick);
                    }
                    if (! lModules.Contains(XImageLoadOptions.ModuleType.QuickTimeMovie))
                    {
                        lModules.Insert(lDefaultIndex++, XImageLoadOptions.ModuleType.QuickTimeMovie);
                    }

                }
                else if (! lModules.Contains(lModuleType))
                {
                    lModules.Insert(lDefaultIndex++, lModuleType);
                }
            }
            if (lModules.Count > 0)
            {
                // The license is checked only for the public query. LoadImage passes false and
                // checks the license lazily per module, so it can record a message instead of
                // silently dropping the module.
                bool lNoPro = inCheckLicense && ! AppEnvironment.IsLicensed();
                // The disabled list may be null when the configuration returns none; the null
                // checks below handle that.
                ImportModuleKind[] lDisabled = AppEnvironment.GetConfiguration().GetConfigSection().GetDisabledImportModules()?.ToArray();
                if (lNoPro || lDisabled != null && lDisabled.Length != 0)
                {
                    // A module is removed when it needs the Pro license and none is present, or
                    // when its import kind appears in the disabled list.
                    lModules.RemoveAll(lModule => lNoPro && XImageLoadOptions.ModuleRequiresProLicense(lModule) || lDisabled != null && Array.IndexOf(lDisabled, ConvertModule(lModule)) >= 0);
                }
            }
            // The list may be empty, in which case LoadImage tries nothing and throws its load
            // failure.
            return lModules;
        }

        /// <summary>
        /// Linear scan of the configured disabled modules, matching each one after converting it to
        /// the public enum.
        /// </summary>
        private static bool ModuleIsDisabled(XImageLoadOptions.ModuleType inModule)
        {
            ConfigElementCollection lDisabled = AppEnvironment.GetConfiguration().GetConfigSection().GetDisabledImportModules();
            foreach (ModuleConfigEntry lDisableModule in lDisabled)
            {
                if (ConvertModule(lDisableModule.ModuleType) == inModule)
                {
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        ///      Load an image.
        ///      </summary>
        [
            Category("Operation"),
            Description("Load an image.")
        ]
        public void Load(string inPath, XImageLoadOptions inOptions)
        {
            // A null path is rejected here; LoadImage itself accepts a null path when data is
            // given.
            DateTime lt = DateTime.Now;
            if (inPath == null)
            {
                throw global::WebAlvetor.ImageGlue.Internal.IGException.Create(ManifestStrings.ResolveString(-42398573));
            }
            // LoadImage throws when no module succeeds, so the log entry below is written only
            // after a successful load.
            LoadImage(inPath, null, inOptions);
            LogWriter.Write(LogWriter.LogKind.OperationLog, mID, ManifestStrings.ResolveString(-42344080), lt, mOperationCounter++);
        }


        /// <summary>
        ///      Load an image.
        ///      </summary>
        [
            Category("Operation"),
            Description("Load an image.")
        ]
        public void Load(byte[] inData, string inType, XImageLoadOptions inOptions)
        {
            // Null data is rejected so that the type string is always paired with bytes.
            DateTime lt = DateTime.Now;
            if (inData == null)
            {
                throw global::WebAlvetor.ImageGlue.Internal.IGException.Create(ManifestStrings.ResolveString(-42396494));
            }
            // The type is passed as the path-or-type argument, so it drives extension handling and
            // module selection.
            LoadImage(inType, inData, inOptions);
            LogWriter.Write(LogWriter.LogKind.OperationLog, mID, ManifestStrings.ResolveString(-42344102), lt, mOperationCounter++);
        }


        /// <summary>
        ///      Load an image.
        ///      </summary>
        [
            Category("Operation"),
            Description("Load an image.")
        ]
        public void Load(Stream inStream, string inType, XImageLoadOptions inOptions)
        {
            DateTime lt = DateTime.Now;
            if (inStream == null)
            {
                throw global::WebAlvetor.ImageGlue.Internal.IGException.Create(ManifestStrings.ResolveString(-42396524));
            }
            // Only the unread part of the stream is loaded. The same length checks and checked
            // cast apply as in FromTextStream.
            long len = inStream.Length - inStream.Position;
            if (len <= 0)
            {
                throw global::WebAlvetor.ImageGlue.Internal.IGException.Create(string.Format(ManifestStrings.ResolveString(-42344339), inStream.Length, inStream.Position));
            }
            byte[] bb = new byte[checked((int)(len))];
            inStream.Read(bb, 0, bb.Length);
            // The copied buffer goes through the byte-array load path with the caller's type and
            // options.
            LoadImage(inType, bb, inOptions);
            LogWriter.Write(LogWriter.LogKind.OperationLog, mID, ManifestStrings.ResolveString(-42344020), lt, mOperationCounter++);
        }


        /// <summary>
        ///      Load an image.
        ///      </summary>
        [
            Category("Operation"),
            Description("Load an image.")
        ]
        public void Load(System.Drawing.Bitmap inBitmap)
        {
            DateTime lt = DateTime.Now;
            if (inBitmap == null)
            {
                throw global::WebAlvetor.ImageGlue.Internal.IGException.Create(ManifestStrings.ResolveString(-42344221));
            }
            // The bitmap becomes the new mImage directly, and the bounding box and rotation are
            // then recomputed for it.
            mImage = ManagedImage.FromBitmap(inBitmap);
            SetPostImageLoadProperties();
            LogWriter.Write(LogWriter.LogKind.OperationLog, mID, ManifestStrings.ResolveString(-42344012), lt, mOperationCounter++);
        }

        /// <summary>
        /// Calls through to mImage without a null check, so it needs a loaded image.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal bool HasTransparentColor
        {
            get
            {
                return mImage.HasTransparentColor();
            }
        }

        #region IDisposable

        /// <summary>
        ///      Dispose of the XImage object.
        ///      </summary>
        [
            Category("Operation"),
            Description("Dispose of the XImage object.")
        ]
        public void Dispose()
        {
            // Finalization is suppressed after managed cleanup, so the finalizer does not run for
            // this object.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        ///      Dispose of the XImage object.
        ///      </summary>
        [
            Category("Operation"),
            Description("Dispose of the XImage object.")
        ]
        private void Dispose(bool disposing)
        {
            // Managed members are released only on explicit disposal. Both references are nulled,
            // so a second Dispose call finds nothing to release.
            if (disposing)
            {
                if (mImage != null)
                {
                    mImage.Dispose();
                    mImage = null;
                }
                if (mReadOptions != null)
                {
                    mReadOptions.Dispose();
                    mReadOptions = null;
                }
            }
            // Keeps the object reachable until cleanup has finished, so the finalizer cannot start
            // while Dispose is still running.
            GC.KeepAlive(this);
        }

        #endregion IDisposable
        #endregion Object methods


        /// <summary>
        /// Forwards to mReadOptions. SetFileExtension writes it before bytes are opened, so that
        /// the module can see the type.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string FileExtension
        {
            get
            {
                return mReadOptions.FileExtension;
            }

            set
            {
                mReadOptions.FileExtension = value;
            }
        }
        #region Settings

        /// <summary>
        ///      The IPTC data.
        ///      </summary>
        [
            Category("Settings"),
            Description("The IPTC data.")
        ]
        public IPTCData IPTC
        {
            get
            {
                // Null unless IPTC reading was requested and IPTCData.LoadInfo succeeded.
                return mIPTC;
            }
        }

        /// <summary>
        ///      The Exif data.
        ///      </summary>
        [
            Category("Settings"),
            Description("The Exif data.")
        ]
        public ExifData Exif
        {
            get
            {
                // Null unless Exif reading was requested and ExifData.LoadInfo succeeded.
                return mExif;
            }
        }

        /// <summary>
        ///      The Photoshop Image Resource Block (IRB) metadata.
        ///      </summary>
        [
            Category("Settings"),
            Description("The Photoshop Image Resource Block (IRB) metadata.")
        ]
        public PhotoshopData Photoshop
        {
            get
            {
                // Set whenever Photoshop reading was requested, even if LoadInfo found nothing.
                return mIrbData;
            }
        }

        /// <summary>
        ///      The natural depth of the image, in bits per pixel.
        ///      </summary>
        [
            Category("Settings"),
            Description("The natural depth of the image, in bits per pixel.")
        ]
        public int Depth
        {
            get
            {
                // 0 when no image is loaded.
                if (mImage != null)
                {
                    return mImage.GetDepth();
                }
                return 0;
            }
        }

        /// <summary>
        ///      The width of the current image frame, in pixels.
        ///      </summary>
        [
            Category("Settings"),
            Description("The width of the current image frame, in pixels.")
        ]
        public int Width
        {
            get
            {
                if (mImage != null)
                {
                    // Reflects the current frame, so it can change after Frame is set.
                    return mImage.FrameWidth;
                }
                return 0;
            }
        }

        /// <summary>
        ///      The height of the current image frame, in pixels.
        ///      </summary>
        [
            Category("Settings"),
            Description("The height of the current image frame, in pixels.")
        ]
        public int Height
        {
            get
            {
                if (mImage != null)
                {
                    return mImage.FrameHeight;
                }
                return 0;
            }
        }

        /// <summary>
        ///      The natural image rotation angle, in degrees.
        ///      </summary>
        [
            Category("Settings"),
            Description("The natural image rotation angle, in degrees.")
        ]
        public int Rotation
        {
            get
            {
                if (mImage == null)
                {
                    return 0;
                }
                return mImage.GetRotation();
            }
        }

        /// <summary>
        ///      The movie duration in seconds.
        ///      </summary>
        [
            Category("Settings"),
            Description("The movie duration in seconds.")
        ]
        public int Duration
        {
            get
            {
                if (mImage != null)
                {
                    // The duration is truncated to whole seconds, and non-positive values are
                    // reported as 0. For example, 12.9 gives 12.
                    int lDuration = (int)(mImage.GetDuration());
                    if (lDuration <= 0)
                    {
                        return 0;
                    }
                    return lDuration;
                }
                return 0;
            }
        }

        /// <summary>
        ///      The elapsed time in seconds.
        ///      </summary>
        [
            Category("Settings"),
            Description("The elapsed time in seconds.")
        ]
        public double Time
        {
            get
            {
                if (mImage != null)
                {
                    // QuickTime movies report their own movie time. Other formats derive the time
                    // from the 1-based current frame, so frame 1 maps to 0. A zero frame rate, or
                    // a frame below 1, also gives 0.
                    if (mFormat == XImageLoadOptions.ModuleType.QuickTimeMovie)
                    {
                        return mImage.GetMovieTime();
                    }
                    if (mImage.FrameRate == 0 || mImage.CurrentFrame < 1)
                    {
                        return 0;
                    }
                    return ((mImage.CurrentFrame - 1) / mImage.FrameRate);
                }
                return 0;
            }
            set
            {
                // Without an image the setter does nothing.
                if (mImage != null)
                {
                    if (mFormat == XImageLoadOptions.ModuleType.QuickTimeMovie)
                    {
                        // For QuickTime, the value is passed to SetFrameRate instead of being
                        // turned into a frame number.
                        mImage.SetFrameRate(value);
                    }
                    else
                    {
                        // Seconds become a 1-based frame number: round(value × rate) + 1. For
                        // example, 2 seconds at 10 frames per second gives frame 21. Setting Frame
                        // also recomputes the bounding box and rotation.
                        Frame = GeneralUtilities.RoundToLong(value * mImage.FrameRate) + 1;
                    }
                    // Both branches end by rebuilding the bounding box for the new position.
                    SetDefaultBoundingBox();
                }
            }
        }

        /// <summary>
        ///      Whether this image has an embedded ICC color profile.
        ///      </summary>
        [
            Category("Settings"),
            Description("Whether this image has an embedded ICC color profile.")
        ]
        public bool HasColorProfile
        {
            get
            {
                if (mImage == null)
                {
                    return false;
                }
                // False when no image is loaded.
                return mImage.HasColorProfile();
            }
        }

        /// <summary>
        ///      The embedded ICC color profile.
        ///      </summary>
        [
            Category("Settings"),
            Description("The embedded ICC color profile.")
        ]
        public byte[] ColorProfile
        {
            get
            {
                if (mImage == null)
                {
                    return null;
                }
                // Null when no image is loaded; otherwise the bytes come from ReadRawData.
                return mImage.ReadRawData();
            }
        }

        /// <summary>
        ///      The image color space.
        ///      </summary>
        [
            Category("Settings"),
            Description("The image color space.")
        ]
        public ColorSpaceType ColorSpace
        {
            get
            {
                if (mImage == null)
                {
                    return ColorSpaceType.None;
                }
                // None when no image is loaded; otherwise the internal color space is mapped by
                // enum name.
                return ConvertColorSpace(mImage.GetColorSpace());
            }
        }

        /// <summary>
        ///      The number of frames in the image.
        ///      </summary>
        [
            Category("Settings"),
            Description("The number of frames in the image.")
        ]
        public int FrameCount
        {
            get
            {
                if (mImage != null)
                {
                    // 0 when no image is loaded.
                    return mImage.FrameCount;
                }
                return 0;
            }
        }

        /// <summary>
        ///      The current image frame.
        ///      </summary>
        [
            Category("Settings"),
            Description("The current image frame.")
        ]
        public long Frame
        {
            get
            {
                // The frame is kept in mReadOptions, so it also applies to later reads through
                // those options.
                return mReadOptions.Frame;
            }

            set
            {
                // The option value is stored first and then cast to int for the image, which needs
                // a loaded image.
                mReadOptions.Frame = value;
                mImage.CurrentFrame = (int)(mReadOptions.Frame);
                // The bounding box and the page rotation depend on the current frame, so both are
                // rebuilt after every change.
                SetDefaultBoundingBox();
                SetImageAutoRotation();
            }
        }

        /// <summary>
        ///      The image horizontal resolution in dpi.
        ///      </summary>
        [
            Category("Settings"),
            Description("The image horizontal resolution in dpi.")
        ]
        public double HRes
        {
            get
            {
                // Real resolution is used only when the image reports one and the image is not
                // SwfVector; otherwise DefaultRes supplies 96 or 72.
                if (mImage != null && mImage.HasResolution && mFormat != XImageLoadOptions.ModuleType.SwfVector)
                {
                    return mImage.HorizontalResolution;
                }
                return DefaultRes();
            }
        }

        /// <summary>
        ///      The image vertical resolution in dpi.
        ///      </summary>
        [
            Category("Settings"),
            Description("The image vertical resolution in dpi.")
        ]
        public double VRes
        {
            get
            {
                // Same rule as HRes, applied to the vertical resolution.
                if (mImage != null && mImage.HasResolution && mFormat != XImageLoadOptions.ModuleType.SwfVector)
                {
                    return mImage.VerticalResolution;
                }
                return DefaultRes();
            }
        }

        /// <summary>
        ///      The image bounding box.
        ///      </summary>
        [
            Category("Settings"),
            Description("The image bounding box.")
        ]
        public XRect BoundingBox
        {
            get
            {
                // Null before any load. It is replaced rather than mutated by
                // SetDefaultBoundingBox.
                return mBoundingBox;
            }
        }

        /// <summary>
        ///      The image load module.
        ///      </summary>
        [
            Category("Settings"),
            Description("The image load module.")
        ]
        public XImageLoadOptions.ModuleType Format
        {
            get
            {
                return mFormat;
            }
        }

        /// <summary>
        ///      The type of image.
        ///      </summary>
        [
            Category("Settings"),
            Description("The type of image.")
        ]
        public string Type
        {
            get
            {
                return mType;
            }
        }

        /// <summary>
        ///      The PDF box to use when importing PDF documents.
        ///      </summary>
        [
            Category("Settings"),
            Description("The PDF box to use when importing PDF documents.")
        ]
        public enum PdfBoxType
        {
            /// <summary>
            /// Box choice for PDF imports. SetImageOptions asks GetPDFBox for Mediabox when no
            /// selection is given.
            /// </summary>
            Cropbox,
            Artbox,
            Bleedbox,
            Trimbox,
            Mediabox
        }

        public void ReleaseCachedMemory()
        {
        }

        #endregion Settings

        #region Methods
        /// <summary>
        ///      The type of image.
        ///      </summary>
        [
            Category("Settings"),
            Description("The type of image.")
        ]
        public bool IsRaster
        {
            get
            {
                // False when no image is loaded; otherwise ManagedImage.IsRaster decides.
                if (mImage == null)
                {
                    return false;
                }
                return mImage.IsRaster();
            }
        }

        /// <summary>
        ///      Convert the image to raster.
        ///      </summary>
        [
            Category("Operation"),
            Description("Convert the image to raster.")
        ]
        public void Rasterize(XExport inExport)
        {
            // Already raster images are left untouched. The log entry is written either way.
            DateTime lt = DateTime.Now;
            if (! IsRaster)
            {
                using (XImage lRaster = ToRaster(inExport))
                {
                    if (lRaster.mImage != null)
                    {
                        // The raster copy's image is taken over and its field is nulled before the
                        // using block ends. This keeps the copy's Dispose from releasing the image
                        // now owned here; the old image is then disposed.
                        ManagedImage lTmp = mImage;
                        ManagedImage lTmp2 = lRaster.mImage;
                        lRaster.mImage = null;
                        mImage = lTmp2;
                        lTmp.Dispose();
                    }
                }
                // The new image has its own size and pages, so the bounding box and rotation are
                // recomputed.
                SetPostImageLoadProperties();
            }
            LogWriter.Write(LogWriter.LogKind.OperationLog, mID, ManifestStrings.ResolveString(-42344036), lt, mOperationCounter++);
        }


        /// <summary>
        ///      Convert the image to raster.
        ///      </summary>
        [
            Category("Operation"),
            Description("Convert the image to raster.")
        ]
        public void Rasterize()
        {
            // -1 is not positive, so ToRaster keeps whatever output resolution the image already
            // has.
            Rasterize(-1);
        }

        /// <summary>
        ///      Convert the image to raster.
        ///      </summary>
        [
            Category("Operation"),
            Description("Convert the image to raster.")
        ]
        public void Rasterize(double dotsPerInch)
        {
            DateTime lt = DateTime.Now;
            if (! IsRaster)
            {
                using (XImage lRaster = ToRaster(dotsPerInch))
                {
                    if (lRaster.mImage != null)
                    {
                        // Same ownership hand-over as the XExport overload: the copy no longer
                        // refers to the image, so disposing the copy leaves it intact.
                        ManagedImage lTmp = mImage;
                        ManagedImage lTmp2 = lRaster.mImage;
                        lRaster.mImage = null;
                        mImage = lTmp2;
                        lTmp.Dispose();
                    }
                }
                SetPostImageLoadProperties();
            }
            LogWriter.Write(LogWriter.LogKind.OperationLog, mID, ManifestStrings.ResolveString(-42344036), lt, mOperationCounter++);
        }


        /// <summary>
        ///      Return a raster copy of this image.
        ///      </summary>
        [
            Category("Operation"),
            Description("Return a raster copy of this image.")
        ]
        public XImage ToRaster(XExport inExport)
        {
            // The image is drawn onto a new Canvas with default draw options, exported through the
            // caller's XExport in a fixed format, and reloaded with the Gdi module only.
            DateTime lt = DateTime.Now;
            if (inExport == null)
            {
                throw global::WebAlvetor.ImageGlue.Internal.IGException.Create(ManifestStrings.ResolveString(-42343956));
            }
            Canvas lCanvas = new Canvas();
            lCanvas.DrawImage(this, new DrawOptions());
            XImageLoadOptions lOptions = new XImageLoadOptions(XImageLoadOptions.ModuleType.Gdi);
            // Only Gdi is tried, so if Gdi is disabled in configuration, the module list is empty
            // and the reload throws.
            XImage ret = FromData(ManifestStrings.ResolveString(-42287519), inExport.GetAs(lCanvas, ManifestStrings.ResolveString(-42287519)), lOptions);
            LogWriter.Write(LogWriter.LogKind.OperationLog, mID, ManifestStrings.ResolveString(-42343996), lt, mOperationCounter++);
            return ret;
        }

        /// <summary>
        ///      Return a raster copy of this image.
        ///      </summary>
        [
            Category("Operation"),
            Description("Return a raster copy of this image.")
        ]
        public XImage ToRaster()
        {
            return ToRaster(-1);
        }

        /// <summary>
        ///      Return a raster copy of this image.
        ///      </summary>
        [
            Category("Operation"),
            Description("Return a raster copy of this image.")
        ]
        public XImage ToRaster(double dotsPerInch)
        {
            DateTime lt = DateTime.Now;
            byte[] lData = null;
            // Images with a page document are rendered through its PDF options. Others are drawn
            // onto a canvas and exported with alpha and a fixed compression.
            if (mImage != null && mImage.Frames != null)
            {
                // A non-positive value leaves the output resolution unchanged. A positive one is
                // written to the image's PDF options and stays set for later renders.
                if (dotsPerInch > 0)
                {
                    mImage.Frames.PdfOptionsProperty.OutputResolution = dotsPerInch;
                }
                lData = mImage.Frames.PdfOptionsProperty.SaveToBytes(ManifestStrings.ResolveString(-42287492));
            }
            else
            {
                using (Canvas lCanvas = new Canvas())
                {
                    lCanvas.DrawImage(this, new DrawOptions());
                    lData = new XExport() { Compression = ManifestStrings.ResolveString(-42044248), UseAlpha = true }.GetAs(lCanvas, ManifestStrings.ResolveString(-42287492));
                }
            }
            XImageLoadOptions lOptions = new XImageLoadOptions(XImageLoadOptions.ModuleType.Gdi);
            // Loaded from the exported bytes under the same fixed type, with Gdi as the only
            // module.
            XImage ret = FromData(ManifestStrings.ResolveString(-42287492), lData, lOptions);
            LogWriter.Write(LogWriter.LogKind.OperationLog, mID, ManifestStrings.ResolveString(-42343996), lt, mOperationCounter++);
            return ret;
        }

        /// <summary>
        ///      Reduces the number of colors in an image.
        ///      </summary>
        [
            Category("Operation"),
            Description("Reduces the number of colors in an image.")
        ]
        public void ReduceColors(XPalette inPalette, int inColors, bool inDither)
        {
            // These two checks sit outside the try block, so they throw their own messages
            // directly.
            if (mImage == null)
            {
                throw global::WebAlvetor.ImageGlue.Internal.IGException.Create(ManifestStrings.ResolveString(-42343980));
            }
            if (inPalette == null)
            {
                throw global::WebAlvetor.ImageGlue.Internal.IGException.Create(ManifestStrings.ResolveString(-42342902));
            }
            try
            {
                DateTime lt = DateTime.Now;
                if (! IsRaster)
                {
                    // Vector images are rasterized first, so the call below always works on raster
                    // data.
                    Rasterize();
                }
                // The palette is encoded and handed to SaveToFile together with the color count
                // and the dither flag.
                mImage.SaveToFile(inPalette.Encode(), inColors, inDither);
                LogWriter.Write(LogWriter.LogKind.OperationLog, mID, ManifestStrings.ResolveString(-42394969), lt, mOperationCounter++);
            }
            catch (Exception e)
            {
                // Any failure is rethrown as IGException carrying only the original message.
                throw global::WebAlvetor.ImageGlue.Internal.IGException.Create(e.Message);
            }
        }

        /// <summary>
        ///      The image visible rectangle.
        ///      </summary>
        [
            Category("Settings"),
            Description("The image visible rectangle.")
        ]
        public XRect VisibleRect
        {
            get
            {
                // Null when nothing is loaded, when the image is vector, or when ReadRectangle
                // returns null.
                if (mImage == null)
                {
                    return null;
                }
                if (!IsRaster)
                {
                    return null;
                }
                XRect2 lRect = mImage.ReadRectangle();
                if (lRect == null)
                {
                    return null;
                }
                // The XRect is built from the rectangle's text form.
                return new XRect(lRect.Text);
            }
        }

        /// <summary>
        ///      The image palette data (.act format).
        ///      </summary>
        [
            Category("Settings"),
            Description("The image palette data (.act format).")
        ]
        public byte[] Palette
        {
            get
            {
                // Null for unloaded or vector images; otherwise the bytes come from ExportBytes.
                if (mImage == null)
                {
                    return null;
                }
                if (!IsRaster)
                {
                    return null;
                }
                return mImage.ExportBytes();
            }
        }

        /// <summary>
        ///      Returns the color at a particular point on the image.
        ///      </summary>
        [
            Category("Operation"),
            Description("Returns the color at a particular point on the image.")
        ]
        public XColor GetColor(XPoint inPoint)
        {
            // Coordinates are rounded with RoundToInt before the integer overload is used. For
            // example, (10.6, 3.2) reads pixel (11, 3).
            return GetColor(GeneralUtilities.RoundToInt(inPoint.X), GeneralUtilities.RoundToInt(inPoint.Y));
        }

        /// <summary>
        ///      Returns the color at a particular point on the image.
        ///      </summary>
        [
            Category("Operation"),
            Description("Returns the color at a particular point on the image.")
        ]
        public XColor GetColor(int inX, int inY)
        {
            try
            {
                DateTime lt = DateTime.Now;
                // Reading a pixel rasterizes vector images first, which replaces mImage for good.
                if (! IsRaster)
                {
                    Rasterize();
                }
                // The color is built from the value CreateSurface returns for the given pixel.
                XColor ret = new XColor(mImage.CreateSurface(inX, inY));
                LogWriter.Write(LogWriter.LogKind.OperationLog, mID, ManifestStrings.ResolveString(-42395130), lt, mOperationCounter++);
                return ret;
            }
            catch (Exception e)
            {
                throw global::WebAlvetor.ImageGlue.Internal.IGException.Create(e.Message);
            }
        }

        /// <summary>
        ///      Create an alpha channel from the image.
        ///      </summary>
        [
            Category("Operation"),
            Description("Create an alpha channel from the image.")
        ]
        public void Select(SelectOptions inSelectOptions)
        {
            try
            {
                DateTime lt = DateTime.Now;
                if (! IsRaster)
                {
                    // Vector images are rasterized before the selection runs, so the options
                    // always operate on raster data.
                    Rasterize();
                }
                // The selection options do the actual work against this instance.
                inSelectOptions.Select(this);
                LogWriter.Write(LogWriter.LogKind.OperationLog, mID, ManifestStrings.ResolveString(-42299506), lt, mOperationCounter++);
            }
            catch (Exception e)
            {
                // Unlike most methods here, the exception object itself goes to Transcode, not
                // just its message.
                throw global::WebAlvetor.ImageGlue.Internal.IGException.Transcode(e, false);
            }
        }

        /// <summary>
        ///      Compares a canvas with another, pixel by pixel.
        ///      </summary>
        [
            Category("Operation"),
            Description("Compares a canvas with another, pixel by pixel.")
        ]
        public bool Diff(XImage inImage)
        {
            // Null is rejected outside the try block, so the message is not rewrapped.
            if (inImage == null)
            {
                throw global::WebAlvetor.ImageGlue.Internal.IGException.Create(ManifestStrings.ResolveString(-42396581));
            }
            try
            {
                DateTime lt = DateTime.Now;
                // Both images are rasterized, so comparing also changes the argument when it was
                // vector.
                if (! IsRaster)
                {
                    Rasterize();
                }
                if (! inImage.IsRaster)
                {
                    inImage.Rasterize();
                }
                // The result comes from IsSameHandle on the two raster images.
                bool ret = mImage.IsSameHandle(inImage.RealImage);
                LogWriter.Write(LogWriter.LogKind.OperationLog, mID, ManifestStrings.ResolveString(-42342813), lt, mOperationCounter++);
                return ret;
            }
            catch (Exception e)
            {
                throw global::WebAlvetor.ImageGlue.Internal.IGException.Transcode(e, false);
            }
        }

        /// <summary>
        ///      Inverts the colors on the canvas.
        ///      </summary>
        [
            Category("Operation"),
            Description("Inverts the colors on the canvas.")
        ]
        public void Invert()
        {
            try
            {
                DateTime lt = DateTime.Now;
                if (! IsRaster)
                {
                    // Vector images are rasterized first, and then ValidateState runs on the
                    // raster image.
                    Rasterize();
                }
                mImage.ValidateState();
                LogWriter.Write(LogWriter.LogKind.OperationLog, mID, ManifestStrings.ResolveString(-42400500), lt, mOperationCounter++);
            }
            catch (Exception e)
            {
                throw global::WebAlvetor.ImageGlue.Internal.IGException.Create(e.Message);
            }
        }

        /// <summary>
        ///      Sets the color channel using another canvas as an intensity map.
        ///      </summary>
        [
            Category("Operation"),
            Description("Sets the color channel using another canvas as an intensity map.")
        ]
        public void SetChannel(string inChannel, XImage inImage)
        {
            try
            {
                DateTime lt = DateTime.Now;
                if (inImage == null)
                {
                    // This check sits inside the try block, so its exception is rewrapped by the
                    // catch with the same message.
                    throw global::WebAlvetor.ImageGlue.Internal.IGException.Create(ManifestStrings.ResolveString(-42396581));
                }
                // Four fixed names map to channel indices 2, 1, 0 and 3. Names are compared
                // without regard to case, and any other name throws.
                int lcn = -1;
                if (GeneralUtilities.EqualsIgnoreCase(inChannel, ManifestStrings.ResolveString(-42218916)))
                {
                    lcn = 2;
                }
                else if (GeneralUtilities.EqualsIgnoreCase(inChannel, ManifestStrings.ResolveString(-42218950)))
                {
                    lcn = 1;
                }
                else if (GeneralUtilities.EqualsIgnoreCase(inChannel, ManifestStrings.ResolveString(-42207758)))
                {
                    lcn = 0;
                }
                else if (GeneralUtilities.EqualsIgnoreCase(inChannel, ManifestStrings.ResolveString(-42043026)))
                {
                    lcn = 3;
                }
                else
                {
                    throw global::WebAlvetor.ImageGlue.Internal.IGException.Create(string.Format(ManifestStrings.ResolveString(-42400574), inChannel));
                }
                // Both images are rasterized before copying, so this also changes the argument
                // when it was vector.
                if (! IsRaster)
                {
                    Rasterize();
                }
                if (! inImage.IsRaster)
                {
                    inImage.Rasterize();
                }
                // A source smaller than this image in either dimension is resized to exactly this
                // image's size, while a larger source is left as is. For example, with this image
                // at 200×100 and the source at 150×120, the source becomes 200×100.
                if (inImage.Width < Width || inImage.Height < Height)
                {
                    inImage.RealImage.SetDimensions(Width, Height);
                }
                // Copies from the source into the chosen channel index of this image.
                mImage.CopyFrameFrom(inImage.RealImage, lcn);
                LogWriter.Write(LogWriter.LogKind.OperationLog, mID, ManifestStrings.ResolveString(-42400478), lt, mOperationCounter++);
            }
            catch (Exception e)
            {
                throw global::WebAlvetor.ImageGlue.Internal.IGException.Create(e.Message);
            }
        }

        /// <summary>
        ///      Applies a color transformation matrix to the RGBA color channels of each pixel.
        ///      </summary>
        [
            Category("Operation"),
            Description("Applies a color transformation matrix to the RGBA color channels of each pixel.")
        ]
        public void TransformColors(XColorMatrix inMatrix)
        {
            try
            {
                DateTime lt = DateTime.Now;
                if (inMatrix == null)
                {
                    // This check sits inside the try block, so the catch rewraps it with the same
                    // message.
                    throw global::WebAlvetor.ImageGlue.Internal.IGException.Create(ManifestStrings.ResolveString(-42342786));
                }
                if (! IsRaster)
                {
                    Rasterize();
                }
                // The matrix's internal field is passed by reference to ApplyDescriptor on the
                // raster image.
                mImage.ApplyDescriptor(ref inMatrix._matrix);
                LogWriter.Write(LogWriter.LogKind.OperationLog, mID, ManifestStrings.ResolveString(-42342826), lt, mOperationCounter++);
            }
            catch (Exception e)
            {
                throw global::WebAlvetor.ImageGlue.Internal.IGException.Create(e.Message);
            }
        }
        #endregion Methods

        #region Internal Methods

        /// <summary>
        /// Non-text loads pass no draw options.
        /// </summary>
        private void LoadImage(string inPathOrType, byte[] inData, XImageLoadOptions inLoadOptions)
        {
            LoadImage(inPathOrType, inData, inLoadOptions, null);
        }

        /// <summary>
        /// Sets the metadata flags, builds the module list, and tries modules in order until one
        /// produces an image. It then clears failures, enforces the text size limit, and recomputes
        /// layout and metadata. The flags are only ever switched on here, so a second load on the
        /// same instance keeps flags set by an earlier one.
        /// </summary>
        private void LoadImage(string inPathOrType, byte[] inData, XImageLoadOptions inLoadOptions, DrawOptions inDrawOptions)
        {
            if (inLoadOptions == null)
            {
                throw global::WebAlvetor.ImageGlue.Internal.IGException.Create(ManifestStrings.ResolveString(-42342770));
            }
            if (inLoadOptions.ReadExif)
            {
                mReadOptions.SetFlag(ExportFormat.Exif, true);
            }
            if (inLoadOptions.ReadIPTC)
            {
                mReadOptions.SetFlag(ExportFormat.Iptc, true);
            }
            if (inLoadOptions.ReadPhotoshop)
            {
                mReadOptions.SetFlag(ExportFormat.Photoshop, true);
            }
            // The flags skip the license check, throw on a missing path, and expand Default,
            // because the license is handled per module in the loop below.
            IEnumerable<XImageLoadOptions.ModuleType> lModules = GetLoadModules(inPathOrType, inData, inLoadOptions, false, true, true);
            // The license is looked up lazily, at most once per load, and only when some module
            // needs Pro.
            bool? lPro = null;
            foreach (XImageLoadOptions.ModuleType lModule in lModules)
            {
                // A module is tried when it needs no Pro license or the cached or freshly fetched
                // license check is true. The null-coalescing assignment stores the answer for the
                // next module.
                if (! (lPro == true || !XImageLoadOptions.ModuleRequiresProLicense(lModule) || ((bool)(lPro ?? (lPro = AppEnvironment.IsLicensed())))))
                {
                    // An unlicensed Pro module is recorded as a failure and skipped, and the loop
                    // goes on to the next module.
                    SetLoadException(string.Format(ManifestStrings.ResolveString(-42396367), lModule, ManifestStrings.ResolveString(-42396343)));
                }
                else
                {
                    CreateImageWithModule(inPathOrType, inData, ConvertModule(lModule), inDrawOptions);
                }
                // The first module that yields an image wins, and later modules are not tried.
                if (mImage != null)
                {
                    break;
                }
            }

            if (mImage != null)
            {
                if (mLoadException != null)
                {
                    // Messages from modules that failed before the successful one are dropped.
                    mLoadException = null;
                }
                // Text loads are checked against the configured character limit after opening, and
                // the check throws when the text is too long.
                if (mReadOptions.Module == ImportModuleKind.Text)
                {
                    CheckMaxTextSize(inPathOrType, inData);
                }
                // Layout is recomputed before metadata loading, and the metadata loaders receive
                // this whole instance.
                SetPostImageLoadProperties();
                LoadMetadata();
            }
            else
            {
                // The message names the path or type, or a fixed placeholder when it is empty. It
                // also carries the collected module failures, or a fixed default when none were
                // recorded.
                throw global::WebAlvetor.ImageGlue.Internal.IGException.Create(string.Format(ManifestStrings.ResolveString(-42396262), inPathOrType != null && inPathOrType.Length > 0 ? inPathOrType : ManifestStrings.ResolveString(-42027663), mLoadException != null ? mLoadException : ManifestStrings.ResolveString(-42396197)));
            }
            // File.Exists is false for null or missing paths, so data loads and type-only strings
            // leave no file name.
            mFileName = File.Exists(inPathOrType) ? inPathOrType : null;
        }

        /// <summary>
        /// Opens the source with one module. A path with no data opens the file; data opens the
        /// bytes after setting the extension from the type. Every exception is caught and recorded,
        /// so the caller's loop can go on to the next module.
        /// </summary>
        private void CreateImageWithModule(string inPathOrType, byte[] inData, ImportModuleKind inModule, DrawOptions inOptions)
        {
            try
            {
                if (inModule == ImportModuleKind.Text)
                {
                    // Text settings must be in mReadOptions before the open call reads them.
                    SetTextProperties(inOptions);
                }
                // The module is stored first, because the open calls below read it from
                // mReadOptions.
                mReadOptions.Module = inModule;
                if (inData == null && inPathOrType != null && inPathOrType.Length > 0)
                {
                    mImage = ManagedImage.OpenFile(inPathOrType, mReadOptions);
                }
                else if (inData != null)
                {
                    // The same marker prefix rule as in GetLoadModules applies, so that
                    // SetFileExtension can pull an extension out of a bare type.
                    SetFileExtension(inPathOrType.Contains(ManifestStrings.ResolveString(-42046708)) ? inPathOrType : ManifestStrings.ResolveString(-42046708) + inPathOrType);
                    mImage = ManagedImage.OpenBytes(inData, mReadOptions);
                }
                if (mImage != null)
                {
                    // mFormat is read back from mReadOptions.Module after the open, not taken from
                    // the module argument.
                    mFormat = ConvertModule(mReadOptions.Module);
                    mType = mImage.ImageType;
                }
            }
            catch (Exception e)
            {
                SetLoadException(e.Message);
            }
        }

        /// <summary>
        /// The first message is kept as is, and later ones are appended after a fixed separator
        /// string.
        /// </summary>
        private void SetLoadException(string inMessage)
        {
            if (mLoadException == null)
            {
                mLoadException = inMessage;
            }
            else
            {
                mLoadException = mLoadException + ManifestStrings.ResolveString(-42045813) + inMessage;
            }
        }

        private void SetTextProperties(DrawOptions inOptions)
        {
            if (inOptions != null)
            {
                // The draw options' font goes in directly, and a fresh TextStyle3 replaces any
                // earlier page settings.
                mReadOptions.DefaultFont = inOptions.TextFont;
                mReadOptions.SetPageSettings(new TextStyle3());
                // The options' Justification value is written into HorizontalScale.
                mReadOptions.GetPageSettings().HorizontalScale = inOptions.Justification;
                DrawOptions.SetTextSize(mReadOptions.GetPageSettings(), inOptions.TextSize);
                DrawOptions.SetFontTextStyle(mReadOptions.GetPageSettings(), inOptions.TextStyle);
            }
            else
            {
                // Without draw options, a fixed font, horizontal scale 1 and text size 10 are
                // used, and no text style is set.
                mReadOptions.DefaultFont = ManifestStrings.ResolveString(-42188069);
                mReadOptions.SetPageSettings(new TextStyle3());
                mReadOptions.GetPageSettings().HorizontalScale = 1;
                DrawOptions.SetTextSize(mReadOptions.GetPageSettings(), 10);
            }
        }

        private void CheckMaxTextSize(string inPathOrType, byte[] inData)
        {
            string lText = null;
            bool lIsFile = false;
            // A file is read whole as text. Bytes are decoded with Encoding.Default.
            if (inPathOrType != null && File.Exists(inPathOrType))
            {
                lText = File.ReadAllText(inPathOrType);
                lIsFile = true;
            }
            else if (inData != null)
            {
                lText = Encoding.Default.GetString(inData);
            }
            // The character count is compared with the configured maximum. For example, a limit of
            // 1000 and 1200 characters throws, with the file name included only when the text came
            // from a file.
            if (lText != null && lText.Length > XSettings.Config.MaxTxtFile)
            {
                throw global::WebAlvetor.ImageGlue.Internal.IGException.Create(string.Format(ManifestStrings.ResolveString(-42342681), lIsFile ? inPathOrType + ManifestStrings.ResolveString(-42342595) : string.Empty, lText.Length, XSettings.Config.MaxTxtFile));
            }
        }

        private void LoadMetadata()
        {
            // Each holder is reset first, so that a reload does not leave stale metadata from a
            // previous image.
            mExif = null;
            if (mReadOptions.HasFlag(ExportFormat.Exif))
            {
                mExif = new ExifData();
                // Exif data that fails to load is disposed and dropped, so Exif stays null.
                if (!mExif.LoadInfo(this))
                {
                    mExif.Dispose();
                    mExif = null;
                }
            }
            mIPTC = null;
            if (mReadOptions.HasFlag(ExportFormat.Iptc))
            {
                mIPTC = new IPTCData();
                // IPTC data is handled in the same way: on failure it is disposed and dropped.
                if (!mIPTC.LoadInfo(this))
                {
                    mIPTC.Dispose();
                    mIPTC = null;
                }
            }
            mIrbData = null;
            if (mReadOptions.HasFlag(ExportFormat.Photoshop))
            {
                mIrbData = new PhotoshopData();
                // The Photoshop data is kept whatever LoadInfo finds.
                mIrbData.LoadInfo(this);
            }
        }

        internal bool IsVectorGraphics()
        {
            // Eight module kinds count as vector. ScaledBoundingBox rescales only these by the
            // requested resolution.
            if (mReadOptions.Module == ImportModuleKind.Eps || mReadOptions.Module == ImportModuleKind.Pdf || mReadOptions.Module == ImportModuleKind.Svg || mReadOptions.Module == ImportModuleKind.SwfVector || mReadOptions.Module == ImportModuleKind.Xps || mReadOptions.Module == ImportModuleKind.XpsAny || mReadOptions.Module == ImportModuleKind.OpenOffice || mReadOptions.Module == ImportModuleKind.Text)
            {
                return true;
            }
            return false;
        }

        internal double DefaultRes()
        {
            // Eps, OpenOffice and Svg give 72; every other module, including those listed
            // explicitly, gives 96.
            switch (mReadOptions.Module)
            {
                case ImportModuleKind.Pdp:
                case ImportModuleKind.Gdi:
                case ImportModuleKind.Wic:
                case ImportModuleKind.DigitalNative:
                    {
                        return 96;
                    }

                case ImportModuleKind.Eps:
                case ImportModuleKind.OpenOffice:
                case ImportModuleKind.Svg:
                    {
                        return 72;
                    }
            }
            return 96;
        }

        internal BoundingBox SetImageOptions(DrawOptions inOptions)
        {
            // The image's smoothing setting is synced with the options' AutoRotate, and the
            // bounding box is rebuilt only when that setting changes.
            if (mImage.GetSmoothing() != inOptions.AutoRotate)
            {
                mImage.SetSmoothing(inOptions.AutoRotate);
                SetDefaultBoundingBox();
            }
            mImage.SetLevel(inOptions.TiffAlphaChannel);
            mImage.SetLabel(inOptions.RenderingIntent.ToString());
            if (inOptions.ColorSpace != null)
            {
                // The color space is changed only when it differs from the current one, which
                // avoids a needless conversion.
                if (inOptions.ColorSpace.Value != ColorSpace)
                {
                    mImage.SetProperty(ConvertColorSpace(inOptions.ColorSpace.Value));
                }
            }
            XRect lSelectionRect = new XRect(inOptions.Selection);
            // A zero-width or zero-height selection means no selection. PDFs then use the media
            // box, and anything else, or a PDF without a box, gets a copy of the current bounding
            // box.
            if (lSelectionRect.Width == 0 || lSelectionRect.Height == 0)
            {
                lSelectionRect = null;
                if (mFormat == XImageLoadOptions.ModuleType.Pdf)
                {
                    lSelectionRect = GetPDFBox(PdfBoxType.Mediabox);
                }
                if (lSelectionRect == null)
                {
                    lSelectionRect = new XRect(BoundingBox);
                }
            }
            // Returns the internal rectangle of the chosen XRect.
            return lSelectionRect.mRect;
        }

        internal void SetPostImageLoadProperties(ReadOptions inOptions)
        {
            // Adopts read options built elsewhere and derives mFormat from their module before the
            // usual recalculation.
            mReadOptions = inOptions;
            mFormat = ConvertModule(mReadOptions.Module);
            SetPostImageLoadProperties();
        }

        private void SetPostImageLoadProperties()
        {
            // The flash adjustment runs before the bounding box is recomputed.
            AdjustFlashSize();
            SetDefaultBoundingBox();
            SetImageAutoRotation();
        }

        private void AdjustFlashSize()
        {
            // Only SwfVector images are changed. Gamma is scaled by DefaultRes over horizontal
            // resolution, and Threshold by DefaultRes over vertical resolution. SwfVector is not
            // in either case list of DefaultRes, so dpi is 96. For example, a horizontal
            // resolution of 72 multiplies Gamma by 96/72, about 1.33.
            if (mImage != null && mFormat == XImageLoadOptions.ModuleType.SwfVector)
            {
                double dpi = DefaultRes();
                mImage.Gamma = mImage.Gamma * dpi / mImage.HorizontalResolution;
                mImage.Threshold = mImage.Threshold * dpi / mImage.VerticalResolution;
            }
        }

        private void SetImageAutoRotation()
        {
            if (mImage != null && mImage.Frames != null)
            {
                Document2 lDocument = mImage.Frames;
                // The current page is looked up in the document's object store. Entries that are
                // not a PageRef leave the image unchanged.
                PageRef lPage = lDocument.IndirectObjectStore[lDocument.CurrentPage] as PageRef;
                if (lPage != null)
                {
                    // The page's rotation value is passed on through SetCompression.
                    mImage.SetCompression(lPage.Rotation);
                }
            }
        }

        private void MapSelectionToDocument(BoundingBox selection, ref BoundingBox docRect)
        {
            // Maps the selection from bounding-box coordinates onto docRect, scaling linearly in
            // each axis. For example, with a box 200 wide from 0, a docRect 100 wide from 0 and a
            // selection left edge of 50, the new left is 50 × 100 / 200 + 0 = 25.
            BoundingBox lInputRect = mBoundingBox.mRect;
            // A selection at least as large as the box in both axes leaves docRect unchanged.
            if (selection.GetWidth() < lInputRect.GetWidth() || selection.GetHeight() < lInputRect.GetHeight())
            {
                BoundingBox lSelected = new BoundingBox();
                lSelected.SetLeft((selection.GetLeft() - lInputRect.GetLeft()) * docRect.GetWidth() / lInputRect.GetWidth() + docRect.GetLeft());
                lSelected.SetRight((selection.GetRight() - lInputRect.GetLeft()) * docRect.GetWidth() / lInputRect.GetWidth() + docRect.GetLeft());
                lSelected.SetTop((selection.GetTop() - lInputRect.GetTop()) * docRect.GetHeight() / lInputRect.GetHeight() + docRect.GetTop());
                lSelected.SetBottom((selection.GetBottom() - lInputRect.GetTop()) * docRect.GetHeight() / lInputRect.GetHeight() + docRect.GetTop());
                docRect = lSelected;
            }
        }

        internal Vector2 GetCanvasSize(DrawOptions inOptions, Canvas inCanvas, double imageWidth, double imageHeight, out bool canvasResized)
        {
            // The clip starts as the full image size, is limited by the draw options, and is reset
            // before the canvas turns it into a size.
            BoundingBox lClip = new BoundingBox(0, 0, imageWidth, imageHeight);
            inOptions.LimitRect(lClip);
            lClip.Reset();
            Vector2 lCanvasSize = inCanvas.GetSize(lClip.GetWidth(), lClip.GetHeight());
            // Whether the canvas was resized is reported separately. The return value is the
            // canvas's actual size afterwards, not the requested one.
            canvasResized = inOptions.ResizeTheCanvas(inCanvas, lCanvasSize, !inOptions.Transparency);
            return new Vector2(inCanvas.Width, inCanvas.Height);
        }

        private void SetFileExtension(string inType)
        {
            // A type with its own extension keeps it; otherwise known type names are mapped to
            // fixed extensions below.
            string lTest = System.IO.Path.GetExtension(inType);
            // Path.GetExtension returns null for a null argument, so both checks reject a null
            // type.
            if (inType == null || lTest == null)
            {
                throw global::WebAlvetor.ImageGlue.Internal.IGException.Create(ManifestStrings.ResolveString(-42341487));
            }
            else if (lTest.Length == 0)
            {
                // Each branch accepts up to three case-insensitive names for one format and sets
                // its fixed extension. A name that matches none leaves lTest empty.
                if (GeneralUtilities.EqualsIgnoreCase(inType, ManifestStrings.ResolveString(-42341391)) || GeneralUtilities.EqualsIgnoreCase(inType, ManifestStrings.ResolveString(-42341412)) || GeneralUtilities.EqualsIgnoreCase(inType, ManifestStrings.ResolveString(-42398794)))
                {
                    lTest = ManifestStrings.ResolveString(-42401012);
                }
                else if (GeneralUtilities.EqualsIgnoreCase(inType, ManifestStrings.ResolveString(-42426638)) || GeneralUtilities.EqualsIgnoreCase(inType, ManifestStrings.ResolveString(-42263871)))
                {
                    lTest = ManifestStrings.ResolveString(-42072034);
                }
                else if (GeneralUtilities.EqualsIgnoreCase(inType, ManifestStrings.ResolveString(-42342353)) || GeneralUtilities.EqualsIgnoreCase(inType, ManifestStrings.ResolveString(-42071096)))
                {
                    lTest = ManifestStrings.ResolveString(-42071068);
                }
                else if (GeneralUtilities.EqualsIgnoreCase(inType, ManifestStrings.ResolveString(-42426684)) || GeneralUtilities.EqualsIgnoreCase(inType, ManifestStrings.ResolveString(-42045332)) || GeneralUtilities.EqualsIgnoreCase(inType, ManifestStrings.ResolveString(-42071054)))
                {
                    lTest = ManifestStrings.ResolveString(-42071063);
                }
                else if (GeneralUtilities.EqualsIgnoreCase(inType, ManifestStrings.ResolveString(-42342392)) || GeneralUtilities.EqualsIgnoreCase(inType, ManifestStrings.ResolveString(-42342376)) || GeneralUtilities.EqualsIgnoreCase(inType, ManifestStrings.ResolveString(-42342296)))
                {
                    lTest = ManifestStrings.ResolveString(-42287616);
                }
                else if (GeneralUtilities.EqualsIgnoreCase(inType, ManifestStrings.ResolveString(-42342298)) || GeneralUtilities.EqualsIgnoreCase(inType, ManifestStrings.ResolveString(-42342282)) || GeneralUtilities.EqualsIgnoreCase(inType, ManifestStrings.ResolveString(-42430750)))
                {
                    lTest = ManifestStrings.ResolveString(-42287492);
                }
                else if (GeneralUtilities.EqualsIgnoreCase(inType, ManifestStrings.ResolveString(-42207300)) || GeneralUtilities.EqualsIgnoreCase(inType, ManifestStrings.ResolveString(-42342330)) || GeneralUtilities.EqualsIgnoreCase(inType, ManifestStrings.ResolveString(-42430728)))
                {
                    lTest = ManifestStrings.ResolveString(-42287430);
                }
                else if (GeneralUtilities.EqualsIgnoreCase(inType, ManifestStrings.ResolveString(-42342313)) || GeneralUtilities.EqualsIgnoreCase(inType, ManifestStrings.ResolveString(-42342233)) || GeneralUtilities.EqualsIgnoreCase(inType, ManifestStrings.ResolveString(-42342217)))
                {
                    lTest = ManifestStrings.ResolveString(-42287510);
                }
                else if (GeneralUtilities.EqualsIgnoreCase(inType, ManifestStrings.ResolveString(-42207313)) || GeneralUtilities.EqualsIgnoreCase(inType, ManifestStrings.ResolveString(-42342259)) || GeneralUtilities.EqualsIgnoreCase(inType, ManifestStrings.ResolveString(-42244068)))
                {
                    lTest = ManifestStrings.ResolveString(-42287442);
                }
                else if (GeneralUtilities.EqualsIgnoreCase(inType, ManifestStrings.ResolveString(-42342254)) || GeneralUtilities.EqualsIgnoreCase(inType, ManifestStrings.ResolveString(-42342173)) || GeneralUtilities.EqualsIgnoreCase(inType, ManifestStrings.ResolveString(-42342160)))
                {
                    lTest = ManifestStrings.ResolveString(-42287534);
                }
                else if (GeneralUtilities.EqualsIgnoreCase(inType, ManifestStrings.ResolveString(-42207393)) || GeneralUtilities.EqualsIgnoreCase(inType, ManifestStrings.ResolveString(-42342193)) || GeneralUtilities.EqualsIgnoreCase(inType, ManifestStrings.ResolveString(-42342177)))
                {
                    lTest = ManifestStrings.ResolveString(-42287519);
                }
                else if (GeneralUtilities.EqualsIgnoreCase(inType, ManifestStrings.ResolveString(-42342187)) || GeneralUtilities.EqualsIgnoreCase(inType, ManifestStrings.ResolveString(-42342107)) || GeneralUtilities.EqualsIgnoreCase(inType, ManifestStrings.ResolveString(-42398878)))
                {
                    lTest = ManifestStrings.ResolveString(-42399016);
                }
                else if (GeneralUtilities.EqualsIgnoreCase(inType, ManifestStrings.ResolveString(-42342091)) || GeneralUtilities.EqualsIgnoreCase(inType, ManifestStrings.ResolveString(-42342139)) || GeneralUtilities.EqualsIgnoreCase(inType, ManifestStrings.ResolveString(-42398892)))
                {
                    lTest = ManifestStrings.ResolveString(-42401080);
                }
                else if (GeneralUtilities.EqualsIgnoreCase(inType, ManifestStrings.ResolveString(-42342504)) || GeneralUtilities.EqualsIgnoreCase(inType, ManifestStrings.ResolveString(-42342424)) || GeneralUtilities.EqualsIgnoreCase(inType, ManifestStrings.ResolveString(-42342408)))
                {
                    lTest = ManifestStrings.ResolveString(-42398914);
                }
                else if (GeneralUtilities.EqualsIgnoreCase(inType, ManifestStrings.ResolveString(-42342410)) || GeneralUtilities.EqualsIgnoreCase(inType, ManifestStrings.ResolveString(-42342458)) || GeneralUtilities.EqualsIgnoreCase(inType, ManifestStrings.ResolveString(-42342442)))
                {
                    lTest = ManifestStrings.ResolveString(-42400966);
                }
            }
            // When nothing matched, the type string itself becomes the extension.
            FileExtension = lTest.Length > 0 ? lTest : inType;
        }

        internal void ScaledSize(Vector2 inOutPoint)
        {
            // Default draw options are applied to the image first. This can change its smoothing
            // and color settings, and can rebuild the bounding box.
            DrawOptions lOptions = new DrawOptions();
            SetImageOptions(lOptions);
            double width;
            double height;
            // The computed width and height are written back into the caller's vector.
            ScaledBoundingBox(lOptions, out width, out height);
            inOutPoint.SetX(width);
            inOutPoint.SetY(height);
        }

        private BoundingBox ScaledBoundingBox(DrawOptions inOptions, out double imageWidth, out double imageHeight)
        {
            BoundingBox ret = ScaledBoundingBox(inOptions);
            // Width and height are taken from the right and bottom edges, so a box with a non-zero
            // left or top edge reports its far edges.
            imageWidth = ret.GetRight();
            imageHeight = ret.GetBottom();
            // With unequal resolutions, the width is rescaled by VRes/HRes. For example, HRes 300,
            // VRes 150 and width 600 give 300.
            if (HRes != VRes)
            {
                double lVRes = VRes;
                double lHRes = HRes;
                imageWidth = imageWidth * lVRes / lHRes;
                ret.SetWidth(ret.GetWidth() * lVRes / lHRes);
            }
            return ret;
        }

        private BoundingBox ScaledBoundingBox(DrawOptions inOptions)
        {
            // Starts from the current bounding box, so it needs a loaded image.
            BoundingBox ret = new BoundingBox(mBoundingBox.Left, mBoundingBox.Top, mBoundingBox.Width, mBoundingBox.Height);
            if (IsVectorGraphics())
            {
                // Vector edges are scaled by the requested resolution over the current one. For
                // example, a right edge of 100 at 72 dpi with 144 requested becomes 200.
                if (inOptions.HRes != null)
                {
                    double lCurrentDPI = HRes;
                    ret.SetLeft(ret.GetLeft() * inOptions.HRes.Value / lCurrentDPI);
                    ret.SetRight(ret.GetRight() * inOptions.HRes.Value / lCurrentDPI);
                }
                if (inOptions.VRes != null)
                {
                    double lCurrentDPI = VRes;
                    ret.SetTop(ret.GetTop() * inOptions.VRes.Value / lCurrentDPI);
                    ret.SetBottom(ret.GetBottom() * inOptions.VRes.Value / lCurrentDPI);
                }
            }
            // AdjustBounds makes the final adjustment with the image.
            return DescriptionBuilder.TransformScope.AdjustBounds(mImage, ret);
        }

        internal void SetDefaultBoundingBox()
        {
            if (mImage != null)
            {
                // When the image reports physical bounds, each value is divided by 72 and scaled
                // by the matching resolution. For example, a width of 144 at 96 dpi becomes 192.
                // The vertical origin comes from the bounds' Bottom value.
                if (mImage.PhysicalBounds.Width > 0 && mImage.PhysicalBounds.Height > 0)
                {
                    double vres = VRes;
                    double hres = HRes;
                    mBoundingBox = new XRect(mImage.PhysicalBounds.Left * hres / 72, mImage.PhysicalBounds.Bottom * vres / 72, mImage.PhysicalBounds.Width * hres / 72, mImage.PhysicalBounds.Height * vres / 72);
                }
                else if (mFormat == XImageLoadOptions.ModuleType.Pdf && mImage.Frames != null)
                {
                    // PDF pages without physical bounds use the document's page size.
                    mBoundingBox = new XRect(0, 0, mImage.Frames.PageSize.Width, mImage.Frames.PageSize.Height);
                }
                else
                {
                    // Otherwise the current frame's pixel size is used, with the origin at 0,0.
                    mBoundingBox = new XRect(0, 0, mImage.FrameWidth, mImage.FrameHeight);
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal ManagedImage RealImage
        {
            get
            {
                // Gives other classes direct access to the wrapped image, for example for Diff and
                // SetChannel on the argument image.
                return mImage;
            }
        }

        #region IImage

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal ReadOptions ReadOptions
        {
            get
            {
                // Shares the live read options, so changes made through this property affect later
                // frame and extension reads.
                return mReadOptions;
            }
        }

        #endregion IImage

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal XPoint OriginalPdfSize
        {
            get
            {
                // A value set explicitly takes precedence over the computed page size.
                if (mOriginalPdfSize != null)
                {
                    return mOriginalPdfSize;
                }
                // Non-PDF images, or PDFs without a document, give an empty point.
                if (mFormat != XImageLoadOptions.ModuleType.Pdf || mImage.Frames == null)
                {
                    return new XPoint();
                }
                return new XPoint(mImage.Frames.PageSize.Width, mImage.Frames.PageSize.Height);
            }
            set
            {
                mOriginalPdfSize = value;
            }
        }
        #endregion Internal Methods

        #region Conversion
        private static XImageLoadOptions.ModuleType ConvertModule(ImportModuleKind inModule)
        {
            // Both conversions are plain numeric casts, so the two module enums must keep matching
            // underlying values.
            return (XImageLoadOptions.ModuleType)inModule;
        }

        private static ImportModuleKind ConvertModule(XImageLoadOptions.ModuleType inModule)
        {
            return (ImportModuleKind)inModule;
        }

        private static ColorSpaceType ConvertColorSpace(ColorSpaceKind inColorSpace)
        {
            // Converts by name without regard to case. A name missing from the target enum makes
            // Enum.Parse throw ArgumentException.
            return (ColorSpaceType)Enum.Parse(typeof(ColorSpaceType), inColorSpace.ToString(), true);
        }

        private ColorSpaceKind ConvertColorSpace(ColorSpaceType inColorSpace)
        {
            return (ColorSpaceKind)Enum.Parse(typeof(ColorSpaceKind), inColorSpace.ToString(), true);
        }
        #endregion Conversion
    }
}
