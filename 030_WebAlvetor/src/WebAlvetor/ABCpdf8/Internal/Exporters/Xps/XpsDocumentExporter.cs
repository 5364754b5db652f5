/*
 * Converts a rendered PDF document into an XPS package written to a caller-supplied stream. The
 * constructor opens the package and creates a single fixed document. The renderer then drives the
 * IPageContentSink callbacks page by page: StartPage builds the page boxes, the transforms and the
 * FixedPage element; the Add* methods turn text, paths, clips and bitmaps into markup elements;
 * EndPage writes the remaining canvas and commits the page. Each element goes into the top
 * transparency group, the current clip canvas or straight to the page writer, while images, fonts,
 * color profiles and brushes are tracked in XpsDocumentResources and the per-page resource
 * dictionary. Fonts are gathered across pages and written only in Close, which commits the writers
 * and then disposes the exporter.
 */
using System;
using System.IO;
using WebAlvetor.ABCpdf8.Internal;
using WebAlvetor.ABCpdf8.Internal.Render;
using System.IO.Packaging;
using System.Xml;
using System.Windows;
using System.Windows.Xps.Packaging;
using System.Windows.Xps;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Media.Imaging;
using WebAlvetor.ABCpdf8.Internal.Exporters.Xps;
using WebAlvetor.ABCpdf8.Objects;
using WebAlvetor.ABCpdf8.Internal.Exporters.Xps.Markup;
using System.Security.Cryptography;
using Point = System.Windows.Point;
using Color = WebAlvetor.ABCpdf8.Internal.Exporters.Xps.Markup.Color;
using Matrix = WebAlvetor.ABCpdf8.Internal.Exporters.Xps.Markup.Matrix;

namespace WebAlvetor.ABCpdf8.Internal.Exporters.Xps {
    /// <summary>
    /// Holds both the exporter lifetime (construction, Close, Dispose) and the page sink that
    /// receives drawing operations. Per-page state, such as the page writer, page dictionary, boxes
    /// and transforms, is replaced in StartPage and released in EndPage. Fonts, inline image
    /// digests and the package persist until Close.
    /// </summary>
    internal sealed class XpsDocumentExporter : IExporter, IPageContentSink, IDisposable {

        // 72 pts per inch in PDF, 96 in XPS, so PDF2XPS multiplier = 96/72 = 4/3.
        private const double PDF_2_XPS = 4.0 / 3.0;

        // Resolution at which images are written into the package.
        private const int DEFAULT_IMAGE_DPI = 96;

        // The scale applied to the pixel dimensions of an image when drawn.
        private const int IMAGE_SCALE_FACTOR = 1;

        /// <summary>
        /// Offset of the page box inside the bleed box, in XPS units, subtracted by
        /// CreatePageTransform. It is only updated when the bleed box and page box differ in size,
        /// which is also the only case where it is applied.
        /// </summary>
        private double _offsetX;
        private double _offsetY;
        /// <summary>
        /// Set at the end of Dispose, so a second Dispose, including the one Close makes, does
        /// nothing.
        /// </summary>
        private bool _disposed;

        private Package _package;
        /// <summary>
        /// A fresh GUID gives each exporter its own URI, so several exporters can register packages
        /// in the process-wide PackageStore at once without clashing.
        /// </summary>
        private Uri _packageUri = new Uri(string.Format("urn:x-webalvetor:xpspackage:{0}.xps", Guid.NewGuid()));
        private XpsDocument _document;
        private IXpsFixedDocumentSequenceWriter _documentSequenceWriter;
        private IXpsFixedDocumentWriter _fixedDocumentWriter;
        private IXpsFixedPageWriter _fixedPageWriter;
        /// <summary>
        /// Tracks images, fonts and color contexts by name. When a name is already present (the
        /// _resources[name] lookups), later uses only record a reference instead of writing the
        /// data again.
        /// </summary>
        private XpsDocumentResources _resources = new XpsDocumentResources();
        /// <summary>
        /// Graphics stack of the page itself; while a transparency group is open,
        /// PageOrGroupGraphicsStack returns that group's stack instead.
        /// </summary>
        private XpsGraphicsStack _graphicsStack = new XpsGraphicsStack();
        /// <summary>
        /// Open transparency groups, innermost on top; while it is non-empty, AddElementToPage puts
        /// new elements into the top group rather than onto the page.
        /// </summary>
        private Stack<XpsTransparency> _transparencyStack = new Stack<XpsTransparency>();
        /// <summary>
        /// Groups that were finished as soft masks, keyed by PDF soft mask id, so later elements
        /// carrying that id can use them as opacity masks; entries leave through RecycleSoftMask or
        /// Dispose.
        /// </summary>
        private Dictionary<int, XpsTransparency> _opacityMasks = new Dictionary<int, XpsTransparency>();
        /// <summary>
        /// Created in StartPage, committed and cleared in EndPage; keyed image, pattern and color
        /// brushes live here so that one definition serves every use on the page.
        /// </summary>
        private XpsPageResourceDictionary _pageDictionary;
        /// <summary>
        /// Ratio of 72 to the renderer's dots per inch, set in SetRenderForPage and folded into the
        /// page transform; 1.0 means a 72 dpi render.
        /// </summary>
        private double _resScaleX = 1.0;
        private double _resScaleY = 1.0;
        /// <summary>
        /// _pageTransform is the PDF page matrix with only the resolution scale added, used to
        /// measure stroke widths; _xpsTransform also converts to XPS units and orientation and is
        /// used for geometry.
        /// </summary>
        private Matrix _pageTransform = new Matrix();
        private Matrix _xpsTransform = new Matrix();
        /// <summary>
        /// Full name of the font picked by the latest successful SubstituteFont, used by AddText
        /// for both the Glyphs element and its resource entry.
        /// </summary>
        private string _fontName;
        /// <summary>
        /// One entry per font full name seen. A null value marks a font that could neither be
        /// converted nor substituted, so later requests for that name fail at once without
        /// retrying.
        /// </summary>
        private Dictionary<string, PdfFont> _fonts = new Dictionary<string, PdfFont>();
        /// <summary>
        /// True for page rotations of 90 or 270 degrees; XpsBox then swaps width and height, and
        /// CreatePageTransform swaps the page box offsets.
        /// </summary>
        private bool _landscape;
        /// <summary>
        /// Maps the SHA-1 digest of an inline image's scanned pixels to the first bitmap name seen
        /// with that digest, so identical inline images share one package image; ByteArrayComparer
        /// is the comparer that matches the digest arrays.
        /// </summary>
        private Dictionary<byte[], string> _inlineImages = new Dictionary<byte[], string>(new ByteArrayComparer());

        /// <summary>
        /// The bleed box comes from the MediaBox, the page box from the CropBox, and the content
        /// box from the crop box narrowed by TrimBox and ArtBox. All three are in XPS units,
        /// measured down from the top of the media box.
        /// </summary>
        private Rect _bleedBox = new Rect();
        private Rect _pageBox = new Rect();
        private Rect _contentBox = new Rect();
        /// <summary>
        /// Unlike the Rect fields, this stays in PDF units, because AddClip compares PDF clip
        /// points against it.
        /// </summary>
        private XRect _pdfContent;             // Region on the page containing actual content, confined to ArtBox
        private Doc _pdfDoc;                   // Associated PDF document that we are rendering
        /// <summary>
        /// Created on demand by GetCmykToRgbPipe and deleted from the document page at EndPage or
        /// Dispose, because it belongs to the page that created it.
        /// </summary>
        private NColorPipeMap _pipeMap = new NColorPipeMap(); // color pipe map pointer
        private NColorPipe _cmykToRgbPipe;    // cmyk to rgb color pipe for doing luminosity blends
        private Page _docPage;                // doc page, lifetime for NRender

        #region Lifetime

        /// <summary>
        /// Keeps the PDF document so that ScanBitmap can later read its XPS image setting, and
        /// prepares the fixed document so that the first StartPage can add pages right away.
        /// </summary>
        public XpsDocumentExporter(Stream inStream, Doc inDoc) {
            _package = Package.Open(inStream, FileMode.OpenOrCreate);

            _pdfDoc = inDoc;
            CreateDocument();
        }

        // If output mode is Stream or fileStream, CreateDocument needs to be called.
        internal void CreateDocument() {
            // The guard makes the call a no-op once the document exists, or after Dispose has
            // cleared the package, so repeated calls are harmless.
            if (_package == null || _document != null)
                return;
            // The package must be registered in PackageStore under PackageUri before the
            // XpsDocument is built, because the document is given that URI; Dispose removes the
            // entry.
            PackageStore.AddPackage(PackageUri, _package);
            _document = new XpsDocument(_package, CompressionOption.Normal, PackageUri.AbsoluteUri);
            // One sequence holding one fixed document: every page created in StartPage is added to
            // this single document writer.
            _documentSequenceWriter = _document.AddFixedDocumentSequence();
            _fixedDocumentWriter = _documentSequenceWriter.AddFixedDocument();
        }

        bool IExporter.TransferPageData {
            get {
                // We transfer data while processing the page.
                // This avoids buffering all the data until FreePageData can be called.
                return true;
            }
        }

        // IExporter Method - NOP for XPS, which has no concept of translated text
        bool IExporter.RequiresTextLayout {
            get { return false; }
        }

        // IExporter Method - Writes out the fonts then closes the fixed document writer and the package writer
        public void Close() {
            // Order matters. Fonts are written only now, after every page has had the chance to
            // use them. Then the remaining resources are committed, the writers are committed from
            // the inner document outward, the XpsDocument is closed, and Dispose closes the
            // package.
            WriteFonts();
            _resources.CommitAll();
            _fixedDocumentWriter.Commit();
            _documentSequenceWriter.Commit();
            _document.Close();
            Dispose();
        }

        // IExporter Method - implementation of IDisposable.Dispose
        public void Dispose() {
            // Releases everything once. The color pipe map is returned to the document page before
            // that page is disposed at the end, and the package is closed before its PackageStore
            // entry is removed. Open groups, stored soft masks, the page dictionary and cached
            // fonts are also disposed.
            if (!_disposed) {
                if (!_pipeMap.IsNull) {
                    // The cached pipe is reset before its map is deleted, so the cache no longer
                    // holds a pipe from that map.
                    _cmykToRgbPipe = new NColorPipe();
                    if (_docPage != null) _docPage.DeleteColorPipeMap(_pipeMap);
                    _pipeMap = new NColorPipeMap();
                }
                if (_package != null) {
                    _package.Close();
                    _package = null;
                }
                // A failure to remove the entry is ignored, so the groups, masks, fonts and
                // document page below are still released.
                try {
                    PackageStore.RemovePackage(PackageUri);
                }
                catch {
                }

                while (_transparencyStack.Count > 0) _transparencyStack.Pop().Dispose();
                foreach (XpsTransparency transparency in _opacityMasks.Values) transparency.Dispose();
                _opacityMasks.Clear();

                if (_pageDictionary != null) {
                    _pageDictionary.Dispose();
                    _pageDictionary = null;
                }
                foreach (PdfFont font in _fonts.Values) {
                    if (font != null) font.Dispose();
                }
                _fonts.Clear();
                // Done last because DeleteColorPipeMap above still needs the document page.
                PdfPage.DisposeOfDocPage(_docPage);
                _docPage = null;
                _disposed = true;
            }
        }

        #endregion

        #region IPageContentSink implementation

        int IPageContentSink.RequiredRuntimeVersion {
            get { return 3; }
        }

        /// <summary>
        /// Turns the renderer's horizontal and vertical dpi into scale factors, e.g. 144 dpi gives
        /// 72 / 144 = 0.5. A value of exactly 72, or one for which 72 divided by it would overflow
        /// or become vanishingly small, leaves the factor at 1.0.
        /// </summary>
        void IPageContentSink.SetRenderForPage(NRender inRender) {
            _resScaleX = 1.0;
            double optionVal = inRender.GetOptionDouble(XMethod.DotsPerInchX);
            // Below 1, the value times MaxValue must exceed 72 so that 72 / value stays finite;
            // otherwise the value times the tiny constant must stay under 72. Zero, negatives and
            // NaN fail both tests.
            if (optionVal != 72.0 && (optionVal < 1.0 ? optionVal * double.MaxValue > 72.0 : optionVal * 2.220446049250313e-16 < 72.0)) {
                _resScaleX = 72.0 / optionVal;
            }
            _resScaleY = 1.0;
            optionVal = inRender.GetOptionDouble(XMethod.DotsPerInchY);
            if (optionVal != 72.0 && (optionVal < 1.0 ? optionVal * double.MaxValue > 72.0 : optionVal * 2.220446049250313e-16 < 72.0)) {
                _resScaleY = 72.0 / optionVal;
            }
        }

        // IPageContentSink Method - Start fixed page, reset page-level graphics stack, create page dictionary
        void IPageContentSink.StartPage(PdfPage pdfPage) {
            // The previous document page is released before the new one is taken, which also
            // covers a StartPage that was not preceded by EndPage.
            PdfPage.DisposeOfDocPage(_docPage);
            _docPage = pdfPage.ReleaseDocPage();

            // Opens page-scoped resource tracking, closed by _resources.EndPage in EndPage.
            _resources.BeginPage();

            double rotation = _docPage.Rotation;
            // Must be set before CreatePageBoxes, which reads it through XpsBox.
            _landscape = rotation == 90.0 || rotation == 270.0;

            // Example, portrait Letter MediaBox 0,0,612,792 with UserUnit 1 and CropBox
            // 36,36,576,756: the bleed box becomes 0,0,816,1056 and the page box 48,48,720,960 in
            // XPS units.
            CreatePageBoxes();

            _fixedPageWriter = _fixedDocumentWriter.AddFixedPage();
            _fixedPageWriter.XmlWriter.WriteStartElement("FixedPage", "http://schemas.microsoft.com/xps/2005/06");
            _fixedPageWriter.XmlWriter.WriteAttributeString("Width", _pageBox.Width.MakeString());
            _fixedPageWriter.XmlWriter.WriteAttributeString("Height", _pageBox.Height.MakeString());
            // Bleed and content box attributes are written only when the crop box differs in size
            // from the media box; in the example above, BleedBox is -48,-48,816,1056 around a 720
            // by 960 page.
            if (_bleedBox.Size != _pageBox.Size) {
                _fixedPageWriter.XmlWriter.WriteAttributeString("BleedBox", string.Format("-{0},-{1},{2},{3}", _pageBox.X.MakeString(), _pageBox.Y.MakeString(), _bleedBox.Width.MakeString(), _bleedBox.Height.MakeString()));
                _fixedPageWriter.XmlWriter.WriteAttributeString("ContentBox", string.Format("0.0,0.0,{0},{1}", _pageBox.Width.MakeString(), _pageBox.Height.MakeString()));
            }
            _fixedPageWriter.XmlWriter.WriteAttributeString("xml", "lang", null, "en-US");
            // The dictionary is tied to this page's writer, so it must exist before any content
            // adds brushes to it.
            _pageDictionary = new XpsPageResourceDictionary(_fixedPageWriter);

            // Needs _bleedBox and _pageBox from CreatePageBoxes and the scales from
            // SetRenderForPage, so it comes after both.
            CreatePageTransform(pdfPage.Matrix);

            // Pushes the base graphics state that FinalRestore removes in EndPage; this, the
            // writer, the dictionary and the transforms are all ready before Update completes the
            // page content.
            PageOrGroupGraphicsStack.Save();
            pdfPage.Update(); // Force completion of parse and render.
            pdfPage.Dispose();
        }

        // IPageContentSink Method - Commit dictionaries and grapics resources, write page out to the fixed page sink, and commit it.
        void IPageContentSink.EndPage(PdfPageLayout inPageLayout) {
            // Unwinds every remaining saved state; the canvas it returns, if any, must be written
            // inside the FixedPage element before that element is closed.
            Markup.Canvas bottomCanvas = PageOrGroupGraphicsStack.FinalRestore(); // finally, restore stack to eliminate clips
            if (bottomCanvas != null) bottomCanvas.Add(_resources, _fixedPageWriter.XmlWriter);
            //
            // Write out page-level content
            //
            _fixedPageWriter.XmlWriter.WriteEndElement();
            // Committed after the page markup is complete and before the page writer itself; the
            // field is cleared so that no brush can be added to a finished page.
            _pageDictionary.Commit();
            _pageDictionary = null; // A new dictionary is created for each page.

            _fixedPageWriter.Commit();
            _resources.EndPage();
            // Flushing per page moves finished pages into the underlying storage instead of
            // holding them until Close.
            _package.Flush(); // Commit all pending changes to  underlying storage.
            // The pipe map belongs to this page's document page, so it is released before that
            // page is disposed; a later blend calculation creates a new map for the next page.
            if (!_pipeMap.IsNull) {
                _cmykToRgbPipe = new NColorPipe();
                if (_docPage != null) _docPage.DeleteColorPipeMap(_pipeMap);
                _pipeMap = new NColorPipeMap();
            }
            PdfPage.DisposeOfDocPage(_docPage);
            _docPage = null;
            inPageLayout.Dispose();
        }

		// IPageContentSink Method - add filled glyphs corresponding to pdf text to page
        bool IPageContentSink.AddText(PdfText inText) {
            // Text with neither characters nor glyph indexes draws nothing; it is disposed and
            // reported as handled.
            if (inText.Text.Length == 0 && inText.Indexes.Length == 0) {
                inText.Dispose();
                return true;
            }
			// CreateXpsMatrixForText flips the text matrix vertically, so glyphs stay upright once
			// the page transform flips the y axis; the glyph origin is the matrix origin.
			Markup.Glyphs glyphs = new Markup.Glyphs(_fontName, 1.0);
			glyphs.RenderTransform = CreateXpsMatrixForText(inText.Matrix);
			glyphs.UnicodeString = inText.Text;
			glyphs.Widths = inText.Widths;
			glyphs.Indexes = inText.Indexes;
			glyphs.Origin = new Point(0, 0);
			// Text takes the current fill brush of the group or page graphics stack; no stroke is
			// set.
			glyphs.Fill = PageOrGroupGraphicsStack.Fill;

			// Passes false for useOpacityBBox, whereas paths and popped groups pass true.
			SetOpacity(glyphs, inText.Alpha, inText.SoftMaskId, false);
			AddElementToPage(glyphs);

			// Records the font as used on this page; the font bytes themselves are written only in
			// Close.
			_resources.AddResource(_fixedPageWriter, _fontName);
            inText.Dispose();
			return true;
        }

        // IPageContentSink Method - paint lines or filled path with fill and/or stroke brushes.
        void IPageContentSink.AddPath(PdfPath path) {
            WebAlvetor.ABCpdf8.Internal.Exporters.Xps.Markup.Path xpsPath = new Markup.Path();
            // Stroked paths are mapped through the stroke's line matrix combined with the XPS
            // transform; paths without stroke info use the XPS transform alone.
            if (path.StrokeInfo != null) {
                SetStrokeInfo(path.StrokeInfo, xpsPath);
                xpsPath.AbbreviatedData = CreateAbbreviatedPathGeometry(path, CreateXpsMatrix(path.StrokeInfo.LineMatrix));
            } else {
                xpsPath.AbbreviatedData = CreateAbbreviatedPathGeometry(path, _xpsTransform);
            }

            // Color brushes come from the current graphics state; pattern brushes are rendered
            // into the package and keyed by pattern name in CreateBrush.
            if (path.Fill != null) xpsPath.Fill = CreateBrush(path.Fill, PdfBrushPurpose.Fill);
            if (path.Stroke != null) xpsPath.Stroke = CreateBrush(path.Stroke, PdfBrushPurpose.Stroke);

            // BlendedAlpha runs after the fill is set, because for non-normal blend modes with a
            // solid fill it replaces that fill and returns the opacity to use; a registered soft
            // mask overrides that opacity in SetOpacity.
            SetOpacity(xpsPath, BlendedAlpha(xpsPath, path.BlendInfo), path.SoftMaskId, true);

            AddElementToPage(xpsPath);
            path.Dispose();
        }

        /// <summary>
        /// Writes a PDF image into the package once per name and paints it with a path filled by an
        /// image brush; CMYK images also get their ICC profile registered as a color context.
        /// </summary>
        void IPageContentSink.AddBitmap(PdfBitmap inBitmap) {
            ColorSpaceType colorSpaceType = inBitmap.ColorSpace.ColorSpaceType;
            ColorSpaceType convertedColorSpaceType = colorSpaceType;

            ScanInfo inlineScanInfo = null;
            string bitmapName = inBitmap.Name;
            // Inline images are matched by the SHA-1 of their scanned pixels. For example, the
            // same inline logo on two pages gives the same key, so the second use is drawn under
            // the first one's name and no second image is written.
            if (inBitmap.Name.StartsWith("InlineImage", StringComparison.Ordinal)) {
                inlineScanInfo = inBitmap.Scan();
                byte[] key;
                using (SHA1CryptoServiceProvider sha1 = new SHA1CryptoServiceProvider()) {
                    key = sha1.ComputeHash(inlineScanInfo.Buff);
                }
                string existingName;
                if (_inlineImages.TryGetValue(key, out existingName))
                    bitmapName = existingName;
                else
                    _inlineImages.Add(key, bitmapName);
            }

            // An image not yet in the resources is encoded and added; otherwise only a reference
            // for this page is recorded.
            if (_resources[bitmapName] == null) {
                convertedColorSpaceType = ConvertIfNeeded(inBitmap.ColorSpace, inBitmap.HasEmbeddedAlpha);
                // 100 means lossless. If the source data is already DCT, JPX or JBIG2 compressed,
                // 50 lets ChooseBitmapEncoder choose a lossy encoder.
                int compression = 100;
                foreach (string filter in inBitmap.Filters) {
                    if (filter.Equals("DCTDecode", StringComparison.Ordinal) || filter.Equals("JPXDecode", StringComparison.Ordinal) ||
                        filter.Equals("JBIG2Decode", StringComparison.Ordinal)) {
                        compression = 50;
                        break;
                    }
                }
                XpsImageType imageType;
                BitmapEncoder encoder;
                using (PdfPalette palette = inBitmap.NewPalette()) {
                    // Reuses the scan already taken for the inline-image hash instead of scanning
                    // twice; images are written at 96 dpi, so one pixel is one XPS unit.
                    encoder = ScanBitmap(inlineScanInfo ?? inBitmap.Scan(), palette, inBitmap.PixelsWidth, inBitmap.PixelsHeight, convertedColorSpaceType, inBitmap.Name, DEFAULT_IMAGE_DPI, inBitmap.IsMask, compression, out imageType);
                }
                _resources.AddImage(_fixedPageWriter, bitmapName, imageType, encoder);
            } else {
                _resources.AddResource(_fixedPageWriter, bitmapName);
            }

            string iccProfileName = "";
            // When the image already existed, convertedColorSpaceType keeps the original space, so
            // a reused CMYK image still gets its profile referenced on this page. Without a
            // profile, the bitmap is disposed and the export stops with an exception.
            if (convertedColorSpaceType == ColorSpaceType.DeviceCMYK) {
                using (PdfIccProfile cmykProfile = inBitmap.ColorSpace.NewIccProfile()) {
                    if (cmykProfile == null) {
                        inBitmap.Dispose();
                        throw new InvalidOperationException("Could not get icc profile for DeviceCMYK");
                    }
                    iccProfileName = cmykProfile.Name;
                    _resources.AddColorContext(_fixedPageWriter, cmykProfile.Name, cmykProfile.Stream);
                }
            }
            WebAlvetor.ABCpdf8.Internal.Exporters.Xps.Markup.Path path = CreateImagePath(inBitmap.Transform, inBitmap.PixelsWidth, inBitmap.PixelsHeight, bitmapName, DEFAULT_IMAGE_DPI, iccProfileName);
            // An image with its own alpha channel carries its transparency in the pixels, so no
            // further opacity or mask is applied.
            if (!inBitmap.HasEmbeddedAlpha) SetOpacity(path, inBitmap.Alpha, inBitmap.SoftMaskId, false);

            AddElementToPage(path);
            inBitmap.Dispose();
        }

        /// <summary>
        /// Cached bitmaps are passed as masks, which ChooseBitmapEncoder always writes as PNG, and
        /// are drawn at once.
        /// </summary>
        void IPageContentSink.AddCachedBitmap(PdfCachedBitmap inBitmap) {
            AddRenderedBitmap(inBitmap, true, true);
            inBitmap.Dispose();
        }

        // IPageContentSink Method - create a region in the page-level graphics stack stack and return the clip as an element object
        void IPageContentSink.AddClip(PdfRegion inRegion) {
            // Fast path for four-point clips: if their bounding box covers the whole content area,
            // the clip is dropped. For example, a rectangle from 0,0 to 612,792 on a page whose
            // content area is that same rectangle adds no clip.
            if (inRegion.Points.Length == 4) {
                // Can only be a fast rect test if it's exactly 4 points
                double left = inRegion.Points[0].X, right = inRegion.Points[0].X, top = inRegion.Points[0].Y, bottom = inRegion.Points[0].Y;
                for (int index = 1; index < inRegion.Points.Length; ++index) {
                    PointF point = inRegion.Points[index];
                    if (point.X < left) left = point.X;
                    if (point.X > right) right = point.X;
                    if (point.Y < top) top = point.Y;
                    if (point.Y > bottom) bottom = point.Y;
                }
                // Bounds are in PDF coordinates with y upward, so the smallest y (held in top) is
                // compared with the content Bottom and the largest with its Top.
                if (left <= _pdfContent.Left && right >= _pdfContent.Right && top <= _pdfContent.Bottom && bottom >= _pdfContent.Top) {
                    inRegion.Dispose();
                    return;
                }
            }
            // Any other clip becomes a canvas whose clip geometry is the region mapped to XPS;
            // held as the stack's current clip, it receives later elements through
            // AddElementToPage.
            Markup.Canvas element = new Markup.Canvas();
            element.AbbreviatedClip = CreateAbbreviatedPathGeometry(inRegion, _xpsTransform);
            PageOrGroupGraphicsStack.NewClip(element);
            inRegion.Dispose();
        }

        // IPageContentSink Method - Create and push new graphics state onto stack
        void IPageContentSink.SaveGraphicsState() {
            PageOrGroupGraphicsStack.Save();
        }

        // IPageContentSink Method - remove current graphics state from stack, adding it (as an element) onto its preceding graphics state objects' elements collection
        void IPageContentSink.RestoreGraphicsState() {
            // Restore returns a canvas only when the popped state produced one, and that canvas is
            // written straight to the page writer.
            Markup.Canvas element = PageOrGroupGraphicsStack.Restore();
            if (element != null) element.Add(_resources, _fixedPageWriter.XmlWriter);
        }

        // IPageContentSink Method - get a pdffont object representing pdf font, true if it succeeded
        bool IPageContentSink.SubstituteFont(PdfFont inFont) {
            // Sometimes we may not find a match for the font, may be a rasterizer etc.
            if (inFont.FullName == null || inFont.FontType == PdfFont.TFontType.Type3 || (inFont.FontType == PdfFont.TFontType.OpenType && (inFont.Stream == null || !inFont.IsEmbeddable))) {
                // Refuses fonts without a name, Type 3 fonts, and OpenType fonts that lack a
                // stream or may not be embedded; the font is disposed here and the caller gets
                // false.
                inFont.Dispose();
                return false;
            }
            // The first request for a name decides the outcome for the whole document: a converted
            // or substituted font is stored and written in Close, while a failure stores null.
            PdfFont substituteFont;
            if (!_fonts.TryGetValue(inFont.FullName, out substituteFont)) {
                if (inFont.Convert() || inFont.Substitute()) {
                    substituteFont = inFont;
                    _resources.AddFont(_fixedPageWriter, inFont.FullName);
                }
                _fonts.Add(inFont.FullName, substituteFont);
            }
            // When an earlier instance with this name is cached, the new one is not needed and is
            // disposed; a cached null means the font failed before, so false is returned.
            if (!object.ReferenceEquals(substituteFont, inFont)) {
                // Don't need the original font passed to us
                inFont.Dispose();
                if (substituteFont == null)
                    return false;
            }
            // Becomes the current font name for the following AddText calls.
            _fontName = inFont.FullName;
            return true;

        }

        /// <summary>
        /// Called from Close once all pages are done; null entries left by failed fonts are
        /// skipped.
        /// </summary>
        private void WriteFonts() {
            // We don't add the font as a resource until one is used on a page in AddText (above)
            foreach (PdfFont pdfFont in _fonts.Values) {
                if (pdfFont != null) WriteFont(pdfFont);
            }
        }

        private void WriteFont(PdfFont inFont) {
            // Fonts already in OpenType form, whether converted or embeddable originals, are
            // written from their own stream.
            if (inFont.IsConvertedTopOpenType || (inFont.FontType == PdfFont.TFontType.OpenType && inFont.Stream != null && inFont.IsEmbeddable)) {
                _resources.WriteFont(inFont.FullName, inFont.Stream);
                return;
            }
            // Otherwise the substitute font file on disk is used: a successful Subset writes the
            // subset stream, else the whole file is copied. Without a substitute file, nothing is
            // written for that font.
            if (inFont.SubstituteFontFileName != null && File.Exists(inFont.SubstituteFontFileName)) {
                if (inFont.Subset()) {
                    _resources.WriteFont(inFont.FullName, inFont.Stream);
                    return;
                }
                using (FileStream substituteFontFile = new FileStream(inFont.SubstituteFontFileName, FileMode.Open, FileAccess.Read)) {
                    _resources.WriteFont(inFont.FullName, substituteFontFile);
                }
            }
        }

        /// <summary>
        /// Shadings arrive already rendered as a bitmap; they are written losslessly and drawn as
        /// an image path.
        /// </summary>
        void IPageContentSink.PaintShade(PdfPatternBitmap pattern) {
            AddRenderedBitmap(pattern, false, true);
            pattern.Dispose();
        }

        // IPageContentSink Method - create a new brush with with the updated color
        // Called only when the brush will be used, just set it in the graphics stack
        void IPageContentSink.RefreshColor(PdfColor color) {
            // Colors that get a key in CreateColor (CMYK and ICC-based) become keyed brushes,
            // added to the page dictionary once per page; brushes without a key are not put in the
            // dictionary.
            SolidColorBrush brush = new SolidColorBrush(CreateColor(color));
            if (brush.color.Key != null) {
                brush.Key = brush.color.Key;
                if (!_pageDictionary.Contains(brush.Key)) {
                    _pageDictionary.Add(_resources, brush);
                }
            }

            // Purpose is tested as flags, so one color can set the fill, the stroke or both.
            if ((color.Purpose & PdfBrushPurpose.Fill) == PdfBrushPurpose.Fill) {
                PageOrGroupGraphicsStack.NewFillBrush(brush);
            }
            if ((color.Purpose & PdfBrushPurpose.Stroke) == PdfBrushPurpose.Stroke) {
                PageOrGroupGraphicsStack.NewStrokeBrush(brush);
            }
            color.Dispose();
        }

        // IPageContentSink Method - push an XpsTransparency object onto the transparency stack
        void IPageContentSink.PushTransparencyGroup(PdfTransparencyGroup group) {
            // While this group is on top, PageOrGroupGraphicsStack returns its graphics stack and
            // AddElementToPage adds elements to it.
            _transparencyStack.Push(new XpsTransparency(group, this));
        }

        // IPageContentSink Method - pop the top element off transparency stack and paint it to the page
        void IPageContentSink.PopTransparencyGroup(PdfBlendInfo blendInfo) {
            // Nothing happens when no group is open.
            if (_transparencyStack.Count > 0) {
                XpsTransparency transparency = _transparencyStack.Pop();
                // A group with a soft mask id is turned into an opacity mask and stored instead of
                // drawn. The first group for an id is kept; an empty group, or a later group for
                // an id already stored, is discarded.
                if (transparency.PdfGroup.SMaskId >= 0) {
                    if (!_opacityMasks.ContainsKey(transparency.PdfGroup.SMaskId)) {
                        if (transparency.TopCanvas.Elements.Count > 0) {
                            // Here blendInfo is passed to CreateSoftMask and is not disposed by
                            // this method.
                            transparency.CreateSoftMask(blendInfo);
                            _opacityMasks.Add(transparency.PdfGroup.SMaskId, transparency);
                        }
                        else {
                            transparency.Dispose();
                            blendInfo.Dispose();
                        }
                    }
                    else {
                        transparency.Dispose();
                        blendInfo.Dispose();
                    }
                }
                else {
                    // An ordinary group is drawn as one canvas with its blended opacity or mask,
                    // and added through AddElementToPageNoTransparency.
                    SetOpacity(transparency.TopCanvas, BlendedAlpha(transparency.TopPath, blendInfo), blendInfo.SoftMaskId, true);
                    AddElementToPageNoTransparency(transparency.TopCanvas);
                    transparency.Dispose();
                    blendInfo.Dispose();
                }
            }
        }

        /// <summary>
        /// Frees a stored soft mask once its id is no longer needed; unknown ids are ignored.
        /// </summary>
        void IPageContentSink.RecycleSoftMask(int softMaskId) {
            XpsTransparency transparency;
            if (_opacityMasks.TryGetValue(softMaskId, out transparency)) {
                _opacityMasks.Remove(softMaskId);
                transparency.Dispose();
            }
        }

        #endregion

        #region Utility

        #region Blending Modes and CMYK to RGB
        /// <summary>
        /// Approximates a PDF blend mode with plain XPS opacity. Normal returns the blend alpha
        /// unchanged, as does any path without a solid fill. For other modes, the fill is replaced
        /// by a fully opaque scRGB color and the returned alpha is chosen per mode, mostly from the
        /// color's luminosity; Hue, Saturation, Color and Luminosity change only the color and keep
        /// the blend alpha. GetCmykToRgbPipe is passed to the color methods so they can obtain a
        /// conversion pipe.
        /// </summary>
        private double BlendedAlpha(WebAlvetor.ABCpdf8.Internal.Exporters.Xps.Markup.Path inPath, PdfBlendInfo inBlendInfo) {
            // special case ... if it's normal, there's not much more we can do
            if (inBlendInfo.blendMode == PdfBlendInfo.TBlendMode.Normal) return inBlendInfo.Alpha;
            // otherwise do our best to fake the right appearance
            if (inPath == null || inPath.Fill == null || inPath.Fill is SolidColorBrush == false) return inBlendInfo.Alpha;
            SolidColorBrush solidColorBrush = inPath.Fill as SolidColorBrush;
            Color color = solidColorBrush.color;
            double alpha = inBlendInfo.Alpha;
            GetCmykToRgbPipeMethod proc = new GetCmykToRgbPipeMethod(GetCmykToRgbPipe);
            double luminosity = color.GetLuminosity(proc);
            double[] channels = color.GetRgbChannels(proc);
            // we are always going to use a single color for the fill now - modify it to make it work
            // positive alpha portion represents where the color overlaps white - can't strengthen
            // negative alpha portion is effectively the overlap region, given some overall alpha, what alpha of color is required in that area
            // to scale that color to that ratio when covered by more background.
            double[] channelVals = new double[1 + channels.Length];
            // Slot 0 is the replacement color's own opacity (1.0); slots 1 to 3 start as the
            // original RGB channels and are overwritten by the modes that adjust them.
            channelVals[0] = 1.0;
            channelVals[1] = channels[0];
            channelVals[2] = channels[1];
            channelVals[3] = channels[2];

            switch (inBlendInfo.blendMode) {
                case PdfBlendInfo.TBlendMode.Multiply: case PdfBlendInfo.TBlendMode.Darken:
                    // Multiply and Darken: the opacity is how dark the color is, and each channel
                    // keeps only what goes beyond that darkening. For a gray whose channels and
                    // luminosity are 0.6: alpha is 0.4 and xps = 0.4 - 0.4 = 0, so the fill
                    // becomes black at 40% opacity.
                    alpha = 1.0 - luminosity;
                    if (alpha > 0) {
                        int channelsIndex = 1;
                        foreach (double channel in channels) {
                            double l0 = channel;
                            double xps = alpha - (1.0 - l0);
                            channelVals[channelsIndex++] = xps <= 0 ? 0 : xps / (2 * alpha);
                        }
                    }
                    break;

                // Screen and Lighten: the opacity is the luminosity and the channels are pushed
                // toward white. For the same 0.6 gray: alpha is 0.6 and xps = 0.6 + 0.6 = 1.2,
                // capped at 1, giving white at 60% opacity.
                case PdfBlendInfo.TBlendMode.Screen: case PdfBlendInfo.TBlendMode.Lighten:
                    alpha = luminosity;               // luminosity() already handles subtractive
                    if (alpha > 0) {
                        int channelsIndex = 1;
                        foreach (double channel in channels) {
                            double l0 = channel;
                            double xps = alpha + l0;
                            channelVals[channelsIndex++] = xps > 1.0 ? 1.0 : xps / (2 * alpha);
                        }
                    }
                    break;

                // Colorburn: channels above 0.5 map to 1/c - 1 and the rest to 1, the luminosity
                // of those values becomes the opacity, and results are clamped to 0..1. For an
                // all-0.8 color each value becomes 0.25; with a luminosity of 0.25, xps is 0,
                // giving black at 25%.
                case PdfBlendInfo.TBlendMode.Colorburn:
                    double[] invChannels = new double[channels.Length];
                    double l1 = channels[0]; invChannels[0] = l1 <= 0.5 ? 1.0 : 1.0 / l1 - 1.0;
                    l1 = channels[1]; invChannels[1] = l1 <= 0.5 ? 1.0 : 1.0 / l1 - 1.0;
                    l1 = channels[2]; invChannels[2] = l1 <= 0.5 ? 1.0 : 1.0 / l1 - 1.0;
                    alpha = Color.GetLuminosity(invChannels);
                    if (alpha > 0) {
                        int channelsIndex = 1;
                        foreach (double channel in invChannels) {
                            double l0 = channel;
                            double xps = alpha - l0;
                            channelVals[channelsIndex] = xps / (2 * alpha);
                            if (channelVals[channelsIndex] > 1.0)
                                channelVals[channelsIndex] = 1.0;
                            else if (channelVals[channelsIndex] < 0.0)
                                channelVals[channelsIndex] = 0.0;
                            channelsIndex++;
                        }
                    }
                    break;

                // Colordodge: channels below 0.5 map to c/(1-c) and the rest to 1; a non-positive
                // difference gives a full channel. For an all-0.2 color each value is 0.25; with a
                // luminosity of 0.25, xps is 0, giving white at 25%.
                case PdfBlendInfo.TBlendMode.Colordodge:
                    double[] invChannels2 = new double[channels.Length];
                    double l2 = channels[0]; invChannels2[0] = l2 >= 0.5 ? 1.0 : l2 / (1.0 - l2);
                    l2 = channels[1]; invChannels2[1] = l2 >= 0.5 ? 1.0 : l2 / (1.0 - l2);
                    l2 = channels[2]; invChannels2[2] = l2 >= 0.5 ? 1.0 : l2 / (1.0 - l2);
                    alpha = Color.GetLuminosity(invChannels2);
                    if (alpha > 0) {
                        int channelsIndex = 1;
                        foreach (double channel in invChannels2) {
                            double l0 = channel;
                            double xps = alpha - l0;
                            channelVals[channelsIndex++] = xps <= 0 ? 1.0 : 1.0 - xps / (2 * alpha);
                        }
                    }
                    break;

                // Softlight, Difference, Overlay and unlisted modes use a flat 0.5 opacity with
                // the original channels.
                case PdfBlendInfo.TBlendMode.Softlight:
                    alpha = 0.5; // soft ... just use a uniform #
                    break;

                case PdfBlendInfo.TBlendMode.Hardlight:
                    // Hardlight on a dark color works like Multiply with a doubled opacity, 1 - 2
                    // * luminosity clamped to 0..1. For a 0.3 gray, alpha is 0.4 and xps = 0.4 -
                    // 0.7 < 0, so each channel is 0 (black at 40%).
                    if (luminosity <= 0.5) {
                        alpha = Math.Max(0, Math.Min(1.0, 1.0 - 2 * luminosity));
                        if (alpha > 0) {
                            int channelsIndex = 1;
                            foreach (double channel in channels) {
                                double l0 = channel;
                                double xps = alpha - (1.0 - l0);
                                channelVals[channelsIndex++] = xps <= 0 ? 0 : xps / (2 * alpha);
                            }
                        }
                    }
                    else {
                        alpha = Math.Max(0, Math.Min(1.0, 1.0 - 2 * (luminosity + 1.0)));
                        if (alpha > 0) {
                            int channelsIndex = 1;
                            foreach (double channel in channels) {
                                double l0 = channel;
                                double xps = -(alpha / 2 + alpha * l0 + 2 * l0 + 2);
                                channelVals[channelsIndex++] = xps <= 0 ? 0 : xps / alpha;
                            }
                        }
                    }
                    break;

                case PdfBlendInfo.TBlendMode.Difference:
                    alpha = 0.5; // indeterminate
                    break;

                // Exclusion: the opacity is twice the luminosity, capped at 1, with the channels
                // lifted as for Screen.
                case PdfBlendInfo.TBlendMode.Exclusion:
                    alpha = Math.Min(1.0, 2 * luminosity);
                    if (alpha > 0) {
                        int channelsIndex = 1;
                        foreach (double channel in channels) {
                            double l0 = channel;
                            double xps = alpha + l0;
                            channelVals[channelsIndex++] = xps > 1.0 ? 1.0 : xps / (2 * alpha);
                        }
                    }
                    break;

                case PdfBlendInfo.TBlendMode.Overlay:
                    alpha = 0.5; // symmetric ... just use a uniform #
                    break;

                // Hue: the color is desaturated and set to luminosity 0.5 before its RGB channels
                // are used; the returned alpha stays the blend alpha.
                case PdfBlendInfo.TBlendMode.Hue:
                    Color colorT1 = color.SetSat(proc, 0.0);
                    Color colorT2 = colorT1.SetLum(proc, 0.5);
                    int channelsIndexHue = 1;
                    double[] hueChannels = colorT2.GetRgbChannels(proc);
                    foreach (double channel in hueChannels) {
                        double l0 = channel;
                        channelVals[channelsIndexHue++] = l0;
                    }
                    break;

                // Saturation, Color and Luminosity likewise rebuild the channels through SetSat
                // and SetLum and keep the blend alpha.
                case PdfBlendInfo.TBlendMode.Saturation:
                    Color colorS1 = color.SetSat(proc, color.GetSaturation(proc));
                    Color colorS2 = colorS1.SetLum(proc, 0.5);
                    int channelsIndexSat = 1;
                    double[] saturationChannels = colorS2.GetRgbChannels(proc);
                    foreach (double channel in saturationChannels) {
                        double l0 = channel;
                        channelVals[channelsIndexSat++] = l0;
                    }
                    break;

                case PdfBlendInfo.TBlendMode.Color:
                    Color colorC1 = color.SetLum(proc, 0.5);
                    int channelsIndexColor = 1;
                    double[] colorChannels = colorC1.GetRgbChannels(proc);
                    foreach (double channel in colorChannels) {
                        double l0 = channel;
                        channelVals[channelsIndexColor++] = l0;
                    }
                    break;

                case PdfBlendInfo.TBlendMode.Luminosity:
                    Color colorL1 = color.SetLum(proc, luminosity);
                    int channelsIndexLuminosity = 1;
                    double[] luminosityChannels = colorL1.GetRgbChannels(proc);
                    foreach (double channel in luminosityChannels) {
                        double l0 = channel;
                        channelVals[channelsIndexLuminosity++] = l0;
                    }
                    break;

                default:
                    alpha = 0.5;
                    break;
            }

            // This replaces the path's fill, so callers must set the fill before calling, as
            // AddPath does.
            inPath.Fill = new SolidColorBrush(Color.New(channelVals, null, Color.TColorType.scRGB));
            return alpha;
        }
        #endregion

        #region Xps matrix utilities
        /// <summary>
        /// Combines a PDF matrix with the page's XPS transform; a null input returns null, which
        /// NewPoint treats as no mapping.
        /// </summary>
        private Matrix CreateXpsMatrix(PdfMatrix inMatrix) {
            if (inMatrix == null)
                return null;
            Matrix xpsMatrix = new Matrix(inMatrix.Vals);
            xpsMatrix.Multiply(_xpsTransform);
            return xpsMatrix;
        }

        /// <summary>
        /// Text matrices are prescaled by y = -1, or replaced by a plain vertical flip when absent,
        /// before the XPS transform; without this, the transform's own flip would draw glyphs
        /// upside down.
        /// </summary>
        private Matrix CreateXpsMatrixForText(PdfMatrix inMatrix) {
            Matrix xpsMatrix;
            if (inMatrix == null)
                xpsMatrix = new Matrix(1.0, 0.0, 0.0, -1.0, 0.0, 0.0);
            else {
                xpsMatrix = new Matrix(inMatrix.Vals);
                xpsMatrix.PreScale(1.0, -1.0);
            }
            xpsMatrix.Multiply(_xpsTransform);
            return xpsMatrix;
        }
        /// <summary>
        /// The MediaBox is required. A missing or empty CropBox falls back to the media box, and a
        /// content area that ends up empty after intersection stops the export.
        /// </summary>
        private void CreatePageBoxes() {
            if (_docPage.MediaBox == null) throw new InvalidOperationException("Page has no media box");

            if (!XpsBox(_docPage.MediaBox, _docPage.MediaBox.Height, out _bleedBox)) throw new InvalidOperationException("Invalid page media box");

            if (!XpsBox(_docPage.CropBox, _docPage.MediaBox.Height, out _pageBox)) {
                _pageBox = _bleedBox;
            }

            // The content area starts from the crop box, or the media box if there is none, and is
            // narrowed by TrimBox and ArtBox when present; it stays in PDF units for AddClip.
            _pdfContent = _docPage.CropBox ?? _docPage.MediaBox;
            if (_docPage.TrimBox != null) _pdfContent.Intersect(_docPage.TrimBox);
            if (_docPage.ArtBox != null) _pdfContent.Intersect(_docPage.ArtBox);

            if (!XpsBox(_pdfContent, _docPage.MediaBox.Height, out _contentBox)) throw new InvalidOperationException("Cannot convert pdf content box to xps");
        }

        /// <summary>
        /// With an identity page matrix, 72 dpi and a 1056-unit-high bleed box, the 4/3 scale, the
        /// y flip and the shift by the bleed box height take PDF point 0,792 to 0,0 and PDF point
        /// 0,0 to 0,1056.
        /// </summary>
        private void CreatePageTransform(PdfMatrix pageMatrix) {
            _pageTransform = new Matrix(pageMatrix.Vals);
            // The resolution factors from SetRenderForPage are folded in here; _pageTransform
            // stops at this point and is what SetStrokeInfo measures line widths with.
            _pageTransform.PreScale(_resScaleX, _resScaleY);

            _xpsTransform = new Matrix(_pageTransform);
            _xpsTransform.Scale(PDF_2_XPS, PDF_2_XPS);
            _xpsTransform.Scale(1.0, -1.0);
            _xpsTransform.Translate(0.0, _bleedBox.Height);
            // When a crop box makes the page smaller than the bleed box, content is shifted so the
            // page box corner becomes the FixedPage origin; landscape pages use the page box Y as
            // the x offset and its X as the y offset.
            if (_bleedBox.Size != _pageBox.Size) {
                // offset to the page box within the bleed box
                if (Landscape) {
                    _offsetX = _pageBox.Y;
                    _offsetY = _pageBox.X;
                } else {
                    _offsetX = _pageBox.X;
                    _offsetY = _pageBox.Y;
                }
                _xpsTransform.Translate(-_offsetX, -_offsetY);
            }
        }
        #endregion

        #region Stroking
        /// <summary>
        /// Maps PDF stroke settings onto the XPS path. When either matrix is more than a
        /// translation, the line width is scaled by the square root of the absolute determinant.
        /// For example, a line matrix that doubles both axes has determinant 4, so a 1-point line
        /// becomes 2, and then 2.667 in XPS units.
        /// </summary>
        private void SetStrokeInfo(PdfStrokeInfo strokeInfo, Markup.Path path) {
            double lineWidth = strokeInfo.LineWidth;
            if (!strokeInfo.LineMatrix.IsTranslation || !_pageTransform.IsTranslation) {
                Matrix multiplierMatrix;
                if (strokeInfo.LineMatrix.IsTranslation)
                    multiplierMatrix = _pageTransform;
                else {
                    multiplierMatrix = new Matrix(strokeInfo.LineMatrix.Vals); // line matrix
                    if (!_pageTransform.IsTranslation) multiplierMatrix.Multiply(_pageTransform); // times page matrix
                }
                lineWidth *= Math.Sqrt(Math.Abs(multiplierMatrix.m11 * multiplierMatrix.m22 - multiplierMatrix.m12 * multiplierMatrix.m21));
            }

            path.StrokeThickness = XpsUnit(lineWidth);
            path.StrokeMiterLimit = strokeInfo.MiterLimit;
            path.StrokeStartLineCap = CreateLineCap(strokeInfo.LineCap);
            path.StrokeEndLineCap = CreateLineCap(strokeInfo.LineCap);
            path.StrokeLineJoin = CreateLineJoin(strokeInfo.LineJoin);
            // XPS dash lengths are multiples of the stroke thickness, so each PDF dash is divided
            // by the unscaled PDF line width, or kept as is at width 0. An odd-length array gets
            // its first entry repeated, e.g. [3] at width 1.5 becomes [2, 2].
            if (strokeInfo.DashArray.Length > 0) {
                int dashArrayLength = strokeInfo.DashArray.Length;
                // XPS wants dash array to have an balanced number of elements, meaning an even number...
                path.StrokeDashArray = new double[dashArrayLength + (dashArrayLength % 2)];
                for (int index = 0; index < dashArrayLength; ++index) {
                    double dash = strokeInfo.DashArray[index];
                    path.StrokeDashArray[index] = strokeInfo.LineWidth != 0.0 ? dash / strokeInfo.LineWidth : dash;
                }
                if (dashArrayLength < path.StrokeDashArray.Length) {
                    // ... so if there are an uneven number of PDF dash elements, we'll add a duplicate.
                    path.StrokeDashArray[dashArrayLength] = path.StrokeDashArray[0];
                }
                // The dash phase is divided by the same line width as the dashes.
                path.StrokeDashOffset = strokeInfo.LineWidth != 0.0 ? strokeInfo.DashPhase / strokeInfo.LineWidth : strokeInfo.DashPhase;
                path.StrokeDashCap = CreateLineCap(strokeInfo.LineCap);
            }
            else if (path.StrokeThickness < 0.1) {
                // Zero or near-zero width strokes are drawn with StrokeDashArray={1 0} and StrokeDashOffset=-2.
                path.StrokeDashArray = new double[] { 1.0, 0.0 };
                path.StrokeDashOffset = -2.0;
            }
        }

        /// <summary>
        /// An unknown cap or join stops the export with an exception instead of falling back to a
        /// default.
        /// </summary>
        private Markup.Path.ELineCap CreateLineCap(PdfLineCap lineCap) {
            switch (lineCap) {
                case PdfLineCap.Butt:
                    return Markup.Path.ELineCap.Flat;
                case PdfLineCap.Round:
                    return Markup.Path.ELineCap.Round;
                case PdfLineCap.Square:
                    return Markup.Path.ELineCap.Square;
            }
            throw new InvalidOperationException("Invalid PDF line cap");
        }

        private Markup.Path.ELineJoin CreateLineJoin(PdfLineJoin lineJoin) {
            switch (lineJoin) {
                case PdfLineJoin.Bevel:
                    return Markup.Path.ELineJoin.Bevel;
                case PdfLineJoin.Miter:
                    return Markup.Path.ELineJoin.Miter;
                case PdfLineJoin.Round:
                    return Markup.Path.ELineJoin.Round;
            }
            throw new InvalidOperationException("Invalid PDF line join");
        }
        #endregion

        #region Xps geometry
        // Builds the abbreviated path syntax for a region. Coordinates are converted to strings first.
        private string CreateAbbreviatedPathGeometry(PdfRegion region, Matrix inMatrix) {
            // Point flags follow System.Drawing PathPointType; the close bit is split off into
            // closes[]. Points are formatted to strings first, so later equality tests compare
            // output text, and points that format alike count as equal.
            int pointCount = region.Points.Length;
            string[] points = new string[pointCount];
            System.Drawing.Drawing2D.PathPointType[] types = new System.Drawing.Drawing2D.PathPointType[pointCount];
            bool[] closes = new bool[pointCount];
            for (int index = 0; index < region.Points.Length; ++index) {
                Point point = NewPoint(region.Points[index].X, region.Points[index].Y, inMatrix);
                points[index] = point.MakeString();
                types[index] = (System.Drawing.Drawing2D.PathPointType)(region.Flags[index] & ~(int)System.Drawing.Drawing2D.PathPointType.CloseSubpath);
                closes[index] = (region.Flags[index] & (int)System.Drawing.Drawing2D.PathPointType.CloseSubpath) == (int)System.Drawing.Drawing2D.PathPointType.CloseSubpath;
            }

            // Reduce closed subpaths whose lines are degenerate or collinear
            int lineCount = 0;
            string startPoint = null;
            string otherPoint = null;
            bool linesAreDegenerateCollinear = true;
            // Collapses closed subpaths made only of lines touching at most two distinct points.
            // For example, M A L B L B L A z (a zero-area rectangle) becomes M A L B with no
            // close. lineCount includes the start point, so the nulling loop clears the whole
            // subpath before the first and last slots are refilled.
            for (int i = 0; i < pointCount; i++) {
                if (types[i] == System.Drawing.Drawing2D.PathPointType.Start) {
                    lineCount = 1;
                    startPoint = points[i];
                    otherPoint = null;
                    linesAreDegenerateCollinear = true;
                }
                else if (types[i] == System.Drawing.Drawing2D.PathPointType.Line) {
                    lineCount++;
                    if (points[i] != startPoint && otherPoint == null)
                        otherPoint = points[i];
                    if (points[i] != startPoint && points[i] != otherPoint)
                        linesAreDegenerateCollinear = false;
                }
                else if (types[i] == System.Drawing.Drawing2D.PathPointType.Bezier) {
                    linesAreDegenerateCollinear = false;
                    // A Bezier uses three points, so the index skips the two control points and
                    // the close test below reads the segment's end point.
                    i += 2;
                }

                if (closes[i]) {
                    if (linesAreDegenerateCollinear && startPoint != null) {
                        for (int j = 0; j < lineCount; j++)
                            points[i - j] = null;
                        points[i - lineCount + 1] = startPoint;
                        points[i] = otherPoint ?? startPoint;
                        closes[i] = false; // Closing this way - within a line - is silly and will just confuse the logic that might remove it
                    }
                }
            }

            // In XPS abbreviated syntax, F 1 selects the nonzero fill rule; leaving F out means
            // even-odd, which matches regions marked EvenOdd.
            string geom = region.EvenOdd ? "" : "F 1 ";
            for (int index = 0; index < pointCount; ++index) {
                if (points[index] == null)
                    continue;
                if (types[index] == System.Drawing.Drawing2D.PathPointType.Start)
                    geom += "M " + points[index];
                else if (types[index] == System.Drawing.Drawing2D.PathPointType.Line)
                    geom += " L " + points[index];
                else if (types[index] == System.Drawing.Drawing2D.PathPointType.Bezier) {
                    // A Bezier is written from three consecutive points, and the index moves to
                    // its end point, whose close flag is then checked.
                    geom += " C " + points[index] + " " + points[index + 1] + " " + points[index + 2];
                    index += 2;
                }
                if (closes[index]) {
                    geom += " z";
                }
            }
            return geom;
        }

        /// <summary>
        /// A null matrix leaves the coordinates unchanged.
        /// </summary>
        private Point NewPoint(double x, double y, Matrix inMatrix) {
            return inMatrix == null ? new Point(x, y) : TransformPoint(x, y, inMatrix);
        }
        #endregion

        #region Xps image handling
        /// <summary>
        /// Color brushes are the current graphics state's fill or stroke. A pattern is rendered as
        /// a flipped bitmap and wrapped in an ImageBrush keyed by pattern name. Any other brush
        /// type returns null, so Fill or Stroke is set to null.
        /// </summary>
        private Markup.Brush CreateBrush(PdfBrush brush, PdfBrushPurpose purpose) {
            if (brush.BrushType == PdfBrushType.Color) {
                if (purpose == PdfBrushPurpose.Fill) return PageOrGroupGraphicsStack.Fill;
                if (purpose == PdfBrushPurpose.Stroke) return PageOrGroupGraphicsStack.Stroke;
                throw new InvalidOperationException("Unrecognized brush purpose");
            }
            if (brush.BrushType == PdfBrushType.Pattern && brush.Pattern != null) {
                double bWidth = brush.Pattern.Width;
                double bHeight = brush.Pattern.Height;
                brush.Pattern.ScanInfo.Flip = true;
                AddRenderedBitmap(brush.Pattern, false, false);
                Markup.Element element;
                // The first use of a pattern on a page creates its brush: the first rectangle is
                // the pattern's pixel size at 0,0, and the second is its position and size in XPS
                // units with Top flipped against the bleed box height. Later uses return the
                // stored brush.
                if (_pageDictionary.TryGetValue(brush.Pattern.Name, out element) == false) {
                    Rect box1 = new Rect(0.0, 0.0, bWidth, bHeight);
                    Rect box2 = new Rect(XpsUnit(brush.Pattern.Left), FlipY(XpsUnit(brush.Pattern.Top)), XpsUnit(bWidth), XpsUnit(bHeight));
                    Markup.ImageBrush xpsBrush = new Markup.ImageBrush(brush.Pattern.Name, box1, box2);
                    xpsBrush.Key = brush.Pattern.Name;
                    _pageDictionary.Add(_resources, xpsBrush);
                    return xpsBrush;
                }
                else
                    return element as Markup.ImageBrush;
            }
            return null;
        }

        // Converts color spaces other than the device and indexed spaces, and non-RGB spaces with alpha, to DeviceRGB.
        private ColorSpaceType ConvertIfNeeded(PdfColorSpace colorSpace, bool hasAlpha) {
            ColorSpaceType colorSpaceType = colorSpace.ColorSpaceType;
            if ((colorSpaceType != ColorSpaceType.Indexed &&
                colorSpaceType != ColorSpaceType.DeviceCMYK &&
                colorSpaceType != ColorSpaceType.DeviceGray &&
                colorSpaceType != ColorSpaceType.DeviceRGB) ||
                (colorSpaceType != ColorSpaceType.DeviceRGB && hasAlpha == true)) {
                // Assigning DeviceRGB asks the color space to convert itself, and reading the type
                // back confirms it, throwing otherwise. Indexed spaces pass through unchanged
                // unless they carry alpha.
                colorSpace.ColorSpaceType = ColorSpaceType.DeviceRGB;
                colorSpaceType = colorSpace.ColorSpaceType;
                if (colorSpaceType != ColorSpaceType.DeviceRGB)
                    throw new InvalidOperationException("Failed to convert color space to DeviceRGB");
            }
            return colorSpaceType;
        }

        /// <summary>
        /// Masks become PNG and paletted images TIFF. RGB or gray images become JPEG when lossy and
        /// opaque, PNG when lossless, and PNG or Windows Media Photo when lossy with alpha,
        /// depending on tryNotToUseWmp. Remaining cases, such as CMYK without a palette, fall
        /// through to Windows Media Photo.
        /// </summary>
        private static BitmapEncoder ChooseBitmapEncoder(bool isMask, BitmapPalette palette, int compression, ColorSpaceType cs, bool hasAlpha, bool tryNotToUseWmp, out XpsImageType imageType) {
            // PNG handles transparency and is lossless
            if (isMask) {
                imageType = XpsImageType.PngImageType;
                return new PngBitmapEncoder();
            }

            // TIFF for images with a palette
            if (palette != null) {
                imageType = XpsImageType.TiffImageType;
                return new TiffBitmapEncoder();
            }

            if (cs == ColorSpaceType.DeviceRGB || cs == ColorSpaceType.DeviceGray) {
                // JPEG for lossy images without alpha
                if (!hasAlpha && compression < 100) {
                    JpegBitmapEncoder jpegBitmapEncoder = new JpegBitmapEncoder();
                    jpegBitmapEncoder.QualityLevel = compression;
                    imageType = XpsImageType.JpegImageType;
                    return jpegBitmapEncoder;
                }

                // PNG for lossless images
                if (compression >= 100) {
                    imageType = XpsImageType.PngImageType;
                    return new PngBitmapEncoder();
                }

                // PNG unless Windows Media Photo images were requested
                if (tryNotToUseWmp) {
                    imageType = XpsImageType.PngImageType;
                    return new PngBitmapEncoder();
                }
            }

            // JPEG-XR handles alpha and other color spaces such as CMYK
            WmpBitmapEncoder bitmapEncoder = new WmpBitmapEncoder();
            if (compression >= 100) {
                bitmapEncoder.Lossless = true;
            }
            else {
                // Maps compression onto the encoder's quality in integer arithmetic: 50 gives (50
                // * 254 + 49) / 100 = 127, so the quality level is 255 - 127 = 128.
                bitmapEncoder.QualityLevel = (byte)(255 - (int)((compression * 254 + 49) / 100));
            }

            imageType = XpsImageType.WdpImageType;
            return bitmapEncoder;
        }

        /// <summary>
        /// Wraps the scanned pixels in a BitmapSource at the given dpi, using the flipped buffer
        /// when the scan is marked Flip, and returns an encoder holding it as its single frame.
        /// </summary>
        private BitmapEncoder ScanBitmap(ScanInfo scanInfo, PdfPalette palette, int bitmapWidth, int bitmapHeight, ColorSpaceType cs, string bmpName, double dpi, bool isMask, int compression, out XpsImageType imageType) {
            BitmapSource bmpSrc = null;
            BitmapPalette bmpPalette = null;
            if (palette != null) {
                // Palette entries are copied channel by channel into a WPF palette;
                // CreatePixelFormat accepts only 2, 4, 16 or 256 entries.
                System.Windows.Media.Color[] colorArray = new System.Windows.Media.Color[palette.Count];
                for (int index = 0; index < palette.Count; ++index) {
                    PdfPalette.Color gdiColor = palette[index];
                    colorArray[index].A = gdiColor.A;
                    colorArray[index].R = gdiColor.R;
                    colorArray[index].G = gdiColor.G;
                    colorArray[index].B = gdiColor.B;
                }
                bmpPalette = new BitmapPalette(colorArray);
                bmpSrc = BitmapSource.Create(bitmapWidth, bitmapHeight, dpi, dpi, CreatePixelFormat(cs, palette, scanInfo.HasAlpha), bmpPalette, scanInfo.Flip ? scanInfo.FlippedBuff : scanInfo.Buff, scanInfo.Stride);
            }
            else {
                bmpSrc = BitmapSource.Create(bitmapWidth, bitmapHeight, dpi, dpi, CreatePixelFormat(cs, null, scanInfo.HasAlpha), null, scanInfo.Flip ? scanInfo.FlippedBuff : scanInfo.Buff, scanInfo.Stride);
            }
            // wmpkg is true when the document's XPSExportWMPImages setting reads 0, which makes
            // ChooseBitmapEncoder use PNG instead of Windows Media Photo for lossy RGB or gray
            // images with alpha.
            bool wmpkg = _pdfDoc.GetInfoInt(0, "XPSExportWMPImages") == 0;
            XpsImageType xpsType;
            BitmapEncoder encoder = ChooseBitmapEncoder(isMask, bmpPalette, compression, cs, scanInfo.HasAlpha, wmpkg, out xpsType);
            imageType = xpsType;
            encoder.Frames.Add(BitmapFrame.Create(bmpSrc));
            return encoder;
        }
        /// <summary>
        /// The format must match the scan layout: palette size selects 1, 2, 4 or 8 bit indexes;
        /// otherwise CMYK is 32 bit, RGB is 24 bit or 32 bit with alpha, and gray is 8 bit.
        /// Anything else throws.
        /// </summary>
        private System.Windows.Media.PixelFormat CreatePixelFormat(ColorSpaceType cs, PdfPalette palette, bool hasAlpha) {
            if (palette != null) {
                switch (palette.Count) {
                    case 2:
                        return System.Windows.Media.PixelFormats.Indexed1;
                    case 4:
                        return System.Windows.Media.PixelFormats.Indexed2;
                    case 16:
                        return System.Windows.Media.PixelFormats.Indexed4;
                    case 256:
                        return System.Windows.Media.PixelFormats.Indexed8;
                    default:
                        throw new InvalidOperationException("Invalid palette count: " + palette.Count.ToString());
                }
            }
            else
                switch (cs) {
                    case ColorSpaceType.DeviceCMYK:
                        return System.Windows.Media.PixelFormats.Cmyk32;
                    case ColorSpaceType.DeviceRGB:
                        return hasAlpha ? System.Windows.Media.PixelFormats.Bgra32 : System.Windows.Media.PixelFormats.Bgr24;
                    case ColorSpaceType.DeviceGray:
                        return System.Windows.Media.PixelFormats.Gray8;
                    default:
                        throw new InvalidOperationException("Unsupported color space in CreatePixelFormat: " + cs.ToString());
                }
        }

        // CreateImagePath
        // Builds a path covering the image, with the right and bottom edges expanded outward by 1 pixel
        // so that abutting bitmaps overlap cleanly.
        private WebAlvetor.ABCpdf8.Internal.Exporters.Xps.Markup.Path CreateImagePath(PdfMatrix bmpMatrix, double bmpWidth, double bmpHeight, string bmpName, double dpi, string iccProfileName) {
            double unscaledWidth = bmpWidth * IMAGE_SCALE_FACTOR;
            double unscaledHeight = bmpHeight * IMAGE_SCALE_FACTOR;

            WebAlvetor.ABCpdf8.Internal.Exporters.Xps.Markup.Path path = new Markup.Path();

            // The image's PDF transform combined with the page transform places pixel space on the
            // page.
            path.RenderTransform = CreateXpsMatrix(bmpMatrix);

            Point p1 = new Point(0.0, 0.0);
            // For a 100 by 50 pixel image, the path runs to 101,51, while the brush's first
            // rectangle is 100 by 50 and its second 102 by 52, all in pixel units that
            // RenderTransform maps onto the page.
            Point p2 = new Point(unscaledWidth + 1.0 , 0.0);
            Point p3 = new Point(0.0, unscaledHeight + 1.0);
            Point p4 = new Point(unscaledWidth + 1.0, unscaledHeight + 1.0);
            
            path.AbbreviatedData = "M " + p1.MakeString() + " L " + p2.MakeString() + " L " + p4.MakeString() + " L " + p3.MakeString() + " z";


            Markup.Element element;
            // The brush is created once per image name per page and stored in the page dictionary;
            // later paths for that image reuse it, along with whatever color profile it was first
            // given.
            if (_pageDictionary.TryGetValue(bmpName, out element) == false) {
                Rect rect1 = new Rect(0, 0, unscaledWidth, unscaledHeight);

                Rect rect2 = new Rect(0.0, 0.0, unscaledWidth + 2.0, unscaledHeight + 2.0);
                
                Markup.ImageBrush brush = new Markup.ImageBrush(bmpName, rect1, rect2);
                if (iccProfileName.Length > 0) brush.ColorProfile = iccProfileName;
                brush.Key = bmpName;
                _pageDictionary.Add(_resources, brush);
                path.Fill = brush;
            }
            else
                path.Fill = element as Markup.Brush;

            return path;
        }

        /// <summary>
        /// A registered soft mask takes precedence over plain alpha; an alpha of exactly 1.0 leaves
        /// Opacity unset.
        /// </summary>
        private void SetOpacity(Markup.Element element, double alpha, int softMaskId, bool useOpacityBBox) {
            XpsTransparency transparency = null;
            if (softMaskId >= 0 && _opacityMasks.TryGetValue(softMaskId, out transparency)) {
                element.OpacityMask = transparency.SoftMask(useOpacityBBox);
            }
            else {
                if (alpha != 1.0) element.Opacity = alpha;
            }
        }

        /// <summary>
        /// Routes a finished element into the innermost open transparency group, else into the
        /// current clip canvas, else straight to the page writer.
        /// </summary>
        private void AddElementToPage(Markup.Element element) {
            if (_transparencyStack.Count > 0) {
                // If we are in a transparency group, our parent is the top of the group node tree.
                _transparencyStack.Peek().Add(element);
            }
            else if (PageOrGroupGraphicsStack.Clip != null) {
                PageOrGroupGraphicsStack.Clip.Elements.Add(element);
            }
            else {
                element.Add(_resources, _fixedPageWriter.XmlWriter);
            }
        }

        /// <summary>
        /// Used for a popped group's canvas; it looks only at the page-level graphics stack's clip,
        /// never at the transparency stack.
        /// </summary>
        private void AddElementToPageNoTransparency(Markup.Element element) {
            if (_graphicsStack.Clip != null) {
                _graphicsStack.Clip.Elements.Add(element);
            }
            else {
                element.Add(_resources, _fixedPageWriter.XmlWriter);
            }
        }

        /// <summary>
        /// Spaces other than device and indexed spaces are first converted to RGB, and indexed
        /// colors are converted here too. Colors that remain CMYK or ICC-based are built with their
        /// profile and given a key, while RGB and gray become 0 to 255 ARGB values with alpha
        /// first.
        /// </summary>
        private Markup.Color CreateColor(PdfColor color) {
            Markup.Color xpsColor = null;
            ColorSpaceType convertedColorSpaceType = ConvertIfNeeded(color.ColorSpace, false);
            if (convertedColorSpaceType == ColorSpaceType.Indexed) {
                color.ColorSpace.ColorSpaceType = ColorSpaceType.DeviceRGB;
                convertedColorSpaceType = color.ColorSpace.ColorSpaceType;
            }

            if (convertedColorSpaceType == ColorSpaceType.DeviceCMYK) {
                xpsColor = CreateColorWithIccProfile(color, Markup.Color.TColorType.CMYK);
                xpsColor.Key = xpsColor.GenerateKey();
            }
            else if (convertedColorSpaceType == ColorSpaceType.DeviceRGB) {
                double[] channels = color.Channels;
                double[] rgbValues = new double[channels.Length + 1];
                int rgbIndex = 0;
                // Example: alpha 0.5 and RGB 1, 0, 0 give 127.5, 255, 0, 0.
                rgbValues[rgbIndex++] = color.TransparencyInfo.Alpha * 255.0;
                foreach (double channel in channels) {
                    rgbValues[rgbIndex++] = channel * 255.0; // Alpha is deliberately not applied to the channel values.
                }
                xpsColor = Color.New(rgbValues);
            }
            else if (convertedColorSpaceType == ColorSpaceType.DeviceGray) {
                double[] channels = color.Channels;
                double[] rgbValues = new double[4];
                rgbValues[0] = color.TransparencyInfo.Alpha * 255.0;
                rgbValues[1] = channels[0] * 255.0; // Alpha is deliberately not applied to the channel values.
                // Gray is copied into all three RGB slots, e.g. 0.5 gives 127.5 in each.
                rgbValues[2] = rgbValues[1];
                rgbValues[3] = rgbValues[1];
                xpsColor = Color.New(rgbValues);
            }
            else if (convertedColorSpaceType == ColorSpaceType.ICCBased) {
                xpsColor = CreateColorWithIccProfile(color, Markup.Color.TColorType.NChannel);
                xpsColor.Key = xpsColor.GenerateKey();
            }
            else throw new InvalidOperationException("Unsupported color space in CreateColor() " + convertedColorSpaceType.ToString());
            return xpsColor;
        }

        /// <summary>
        /// Registers the ICC profile as a color context and builds a color from alpha plus 0 to 1
        /// channels, padded with zeros to at least three. A one-channel 0.4 at full alpha becomes
        /// 1, 0.4, 0, 0, while CMYK keeps all four channels.
        /// </summary>
        private Markup.Color CreateColorWithIccProfile(PdfColor color, Markup.Color.TColorType xpsColorType) {
            string iccProfileName;
            using (PdfIccProfile iccProfile = color.ColorSpace.NewIccProfile()) {
                if (iccProfile == null) throw new InvalidOperationException("Expected icc profile for cs " + color.ColorSpace.ColorSpaceType.ToString());
                _resources.AddColorContext(_fixedPageWriter, iccProfile.Name, iccProfile.Stream);
                iccProfileName = iccProfile.Name;
            }
            double[] finalXpsChannels = color.Channels;
            int finalXpsChannelsLength = finalXpsChannels.Length > 3 ? finalXpsChannels.Length : 3;
            double[] finalXpsInput = new double[finalXpsChannelsLength + 1];
            finalXpsInput[0] = color.TransparencyInfo.Alpha;
            for (int index = 1; index <= finalXpsChannelsLength; index++) {
                if ((index - 1) < finalXpsChannels.Length) {
                    finalXpsInput[index] = finalXpsChannels[index - 1];
                }
                else {
                    finalXpsInput[index] = 0.0;
                }
            }

            return Color.New(finalXpsInput, iccProfileName, xpsColorType);
        }

        /// <summary>
        /// Writes a renderer-produced bitmap losslessly under its name unless it already exists,
        /// and optionally draws it at its transform; patterns pass false because CreateBrush wraps
        /// them in a brush instead.
        /// </summary>
        private void AddRenderedBitmap(PdfRenderedBitmap inBitmap, bool isMask, bool createAndAddPath) {
            if (_resources[inBitmap.Name] == null) {
                XpsImageType imageType;
                BitmapEncoder encoder = ScanBitmap(inBitmap.ScanInfo, inBitmap.Palette, inBitmap.Width, inBitmap.Height, inBitmap.ColorSpace, inBitmap.Name, DEFAULT_IMAGE_DPI, isMask, 100, out imageType);
                _resources.AddImage(_fixedPageWriter, inBitmap.Name, imageType, encoder);
            }
            else {
                _resources.AddResource(_fixedPageWriter, inBitmap.Name);
            }
            if (createAndAddPath) {
                Markup.Element element = CreateImagePath(inBitmap.Transform, inBitmap.Width, inBitmap.Height, inBitmap.Name, DEFAULT_IMAGE_DPI, "");
                AddElementToPage(element);
            }
        }

        #endregion

        #region Misc utility

        /// <summary>
        /// Converts a PDF box to an XPS rectangle: sizes are multiplied by the page's UserUnit,
        /// width and height swap in landscape, the top edge is measured down from the given height,
        /// and all values are scaled by 4/3. Null, zero-width or zero-height boxes return false
        /// with an empty rectangle.
        /// </summary>
        private bool XpsBox(XRect pdfBox, double height, out Rect xpsBox) {
            if (pdfBox == null || pdfBox.Width <= 0 || pdfBox.Height <= 0) {
                xpsBox = new Rect();
                return false;
            }
            double unit = _docPage.UserUnit;
            double w = pdfBox.Width * unit;
            double h = pdfBox.Height * unit;
            double width = _landscape ? h : w;
            double height2 = _landscape ? w : h;
            xpsBox = new Rect(XpsUnit(pdfBox.Left * unit), XpsUnit(height - pdfBox.Top * unit), XpsUnit(width), XpsUnit(height2));
            return true;
        }

        /// <summary>
        /// Returns the overlap of the two rectangles without changing box1.
        /// </summary>
        private Rect Intersect(Rect box1, Rect box2) {
            Rect intersection = new Rect(box1.TopLeft, box1.Size);
            intersection.Intersect(box2);
            return intersection;
        }

        /// <summary>
        /// Measures y from the bottom of the bleed box, e.g. 96 on a 1056-high box becomes 960.
        /// </summary>
        private double FlipY(double y) {
            return _bleedBox.Height - y;
        }

        // Maps from pdf world unit to 96 dpi, matches the default image dpi for AddImage
        private double XpsUnit(double pdfUnit) {
            // Example: 72 points become 96 units.
            return pdfUnit * 96.0 / 72.0;
        }

        // Maps the point from PDF cartesian to XPS cartesian
        private Point XpsPoint(double x, double y) {
            // Uses the same row-vector mapping as TransformPoint, fixed to the page's XPS
            // transform.
            return new Point(_xpsTransform.m11 * x + _xpsTransform.m21 * y + _xpsTransform.tx,
                             _xpsTransform.m12 * x + _xpsTransform.m22 * y + _xpsTransform.ty);
        }

        // Maps a point using the given matrix
        private Point TransformPoint(double x, double y, Matrix inMatrix) {
            // Row-vector form: x' = m11 x + m21 y + tx and y' = m12 x + m22 y + ty, so a pure
            // translation by 10,20 moves 0,0 to 10,20.
            return new Point(inMatrix.m11 * x + inMatrix.m21 * y + inMatrix.tx,
                             inMatrix.m12 * x + inMatrix.m22 * y + inMatrix.ty);
        }

        // Lazy creation of an NColorPipe if one is needed
        private NColorPipe GetCmykToRgbPipe(out Page outPage) {
            // Also hands back the current document page. A cached pipe is returned at once;
            // otherwise a pipe map is created on the document page and a relative-colorimetric
            // CMYK-to-RGB pipe is taken from it. A failed map yields a fresh default pipe, and
            // with no document page the cached value is returned as it is.
            outPage = _docPage;
            if (!_cmykToRgbPipe.IsNull)
                return _cmykToRgbPipe;
            if (_pipeMap.IsNull && _docPage != null) {
                _pipeMap = _docPage.NewColorPipeMap();
                if (_pipeMap.IsNull)
                    return new NColorPipe();
                _cmykToRgbPipe = _docPage.GetColorPipe(_pipeMap,/*currentMcid*/0, RenderingIntent.RelativeColorimetric, GraphicsState.DefaultDeviceCmyk, GraphicsState.DefaultDeviceRgb);
            }
            return _cmykToRgbPipe;
        }
        #endregion

        #endregion
        // The package that we render out to
        public Package ThePackage {
            get { return _package; }
        }

        /// <summary>
        /// Key under which the package is registered in PackageStore.
        /// </summary>
        public Uri PackageUri {
            get { return _packageUri; }
        }

        // The document itself
        public XpsDocument Document {
            get { return _document; }
        }

        // Dictionary used for commiting image, font, etc. resources to the FixedPage writer
        public XpsDocumentResources Resources {
            get { return _resources; }
        }

        public IXpsFixedDocumentSequenceWriter DocumentSequenceWriter {
            get { return _documentSequenceWriter; }
        }

        public IXpsFixedDocumentWriter FixedDocumentWriter {
            get { return _fixedDocumentWriter; }
        }

        public IXpsFixedPageWriter FixedPageWriter {
            get { return _fixedPageWriter; }
        }

        // The graphics stack of the current transparency group, or of the page if there is none.
        public XpsGraphicsStack PageOrGroupGraphicsStack {
            // Resolves to the innermost open transparency group's graphics stack, or to the page
            // stack when no group is open.
            get {
                if (_transparencyStack.Count > 0) return _transparencyStack.Peek().GraphicsStack;
                return _graphicsStack;
            }
        }

        // Returns the document-level graphics state
        public XpsGraphicsStack GraphicsStack {
            get { return _graphicsStack; }
        }

        // The dictionary where defined visuals are held for an entire page
        public XpsPageResourceDictionary PageDictionary {
            get { return _pageDictionary; }
        }

        // If the pdf is in a landscape position or not
        public bool Landscape {
            get { return _landscape; }
        }

        /// <summary>
        /// These three boxes are in XPS units, whereas PdfContent stays in PDF units.
        /// </summary>
        public Rect BleedBox {
            get { return _bleedBox; }
        }
        public Rect PageBox {
            get { return _pageBox; }
        }
        public Rect ContentBox {
            get { return _contentBox; }
        }
        public XRect PdfContent {
            get { return _pdfContent; }
        }
    }

}
