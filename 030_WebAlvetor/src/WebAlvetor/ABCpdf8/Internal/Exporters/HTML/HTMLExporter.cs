/*
 * Turns rendered PDF pages into one XHTML document, with a side folder for the style sheet,
 * script, embedded fonts and images. The constructor resolves the save options and the output
 * folder first, then writes the document head, because the title and the folder URL are needed
 * there. For each page the renderer calls StartPage, then the Add* and state callbacks, then
 * EndPage. The Add* callbacks record page objects and tag each item's ManagedInfo with a
 * space-separated key of the form "objectHash styleHash [info]". EndPage walks the laid-out lines,
 * turns those keys back into objects and styles, and writes positioned markup. Styles are kept for
 * the whole document, while page objects and style counts are reset on every page; Close ends the
 * elements the constructor left open.
 */
namespace WebAlvetor.ABCpdf8.Internal.Exporters.HTML
{
    using System;
    using System.Collections.Generic;
    using System.Xml;
    using System.IO;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Security.Permissions;
    using System.Runtime.InteropServices;
    using WebAlvetor.ABCpdf8.Objects;
    using WebAlvetor.ABCpdf8.Internal;
    using WebAlvetor.ABCpdf8.Internal.Render;

    /// <summary>
    /// Receives render callbacks through IPageContentSink and writes the output through IExporter;
    /// a single instance holds the state for the whole document.
    /// </summary>
    sealed class HTMLExporter: IExporter, IPageContentSink, IDisposable
    {
        /// <summary>
        /// Fallback title, compared by value in StyleSheetName and JavaScriptName to select the
        /// "DefaultStyle" and "DefaultCode" file names.
        /// </summary>
        const string NO_TITLE_AVAILABLE = "No title available";

        readonly XSaveOptions mSaveOptions;
        /// <summary>
        /// Set by ProcessSaveOptions to Image, Html5Canvas or None; AddPath checks it to decide how
        /// vector paths are emitted.
        /// </summary>
        XSaveOptions.EmbeddedGraphicsType mEmbeddedGraphics;
        XSaveOptions.FontSubstitutionType mFontSubstitution;
        /// <summary>
        /// mFolder is the file-system folder for side files, and mFolderUrl is the same folder as a
        /// relative or absolute URL ending in '/', used in href and src attributes.
        /// </summary>
        string mFolder, mFolderUrl, mTitle;
        XmlWriter mWriter;
        TextWriter mStyleWriter;
        Javascript mJsWriter;
        Dictionary<string, string> mEmbeddedFonts = new Dictionary<string, string>();
        /// <summary>
        /// Holds every distinct style seen in the document, keyed by style hash; it is never
        /// cleared between pages, so CSS class names stay valid across pages.
        /// </summary>
        Dictionary<string, CssStyle> mStyles = new Dictionary<string, CssStyle>();
        /// <summary>
        /// Holds the objects recorded for the current page, keyed by object hash; StartPage
        /// disposes and clears them, so a key only resolves on the page that created it.
        /// </summary>
        Dictionary<string, HashableObject> mPageObjects = new Dictionary<string, HashableObject>();
        /// <summary>
        /// Counts how often each style hash is used on the current page; DefaultPageStyle reads
        /// these counts.
        /// </summary>
        Dictionary<string, int> mPageStyles = new Dictionary<string, int>();
        GraphicsStack mGraphicsStack = new GraphicsStack();
        ImageCache mImages = new ImageCache();
        
        /// <summary>
        /// mTransform maps page content to output points and includes the page matrix, while
        /// mExternalTransform is copied before the page matrix is applied; both receive the
        /// vertical flip in StartPage.
        /// </summary>
        XTransform mTransform, mExternalTransform;
        XRect mPdfBox;
        double mTotalHeight;
        /// <summary>
        /// Ratio of 72 to the render DPI; SetPage folds it into the page transforms.
        /// </summary>
        double mResScaleX = 1.0;
        double mResScaleY = 1.0;
        PdfFont mCurrentFont;
        
        CssStyle mDefaultPageStyle;
        /// <summary>
        /// Object counter for the current page; StartPage resets it to 1 and it increments only
        /// when a new object is stored.
        /// </summary>
        uint mPageObjectCounter;
        uint mStyleCounter;
        uint mPageNumber;
        uint mUniqueCounter;

        /// <summary>
        /// Call order matters: ProcessSaveOptions must run before any output is written, because it
        /// fixes mTitle, mFolder and mFolderUrl. It also clears or creates the folder before the
        /// style sheet and script files are created in it.
        /// </summary>
        public HTMLExporter(Stream inStream, Doc inDoc)
        {
            mSaveOptions = inDoc.SaveOptions;

            ProcessSaveOptions(inDoc, inStream);
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            // Indent is on, but text lines are inserted with WriteRaw in AddTextRuns, so their
            // inner layout is kept as TextLine produced it.
            mWriter = XmlWriter.Create(inStream, settings);
            // Begin Doc
            mWriter.WriteStartDocument();
            mWriter.WriteDocType("html", "-//W3C//DTD XHTML 1.0 Strict//EN", "http://www.w3.org/TR/xhtml1/DTD/xhtml1-strict.dtd", null);
            // Begin Html
            mWriter.WriteStartElement("html", "http://www.w3.org/1999/xhtml");
            // Both xml:lang and lang are written, which XHTML 1.0 expects for documents that may
            // be served either as XML or as HTML.
            mWriter.WriteAttributeString("xml", "lang", null, "en");
            mWriter.WriteAttributeString("lang", "en");
            // Begin Html/Head
            mWriter.WriteStartElement("head");
            mWriter.WriteStartElement("meta");
            mWriter.WriteAttributeString("http-equiv", "Content-Style-Type");
            mWriter.WriteAttributeString("content", "text/css");
            mWriter.WriteEndElement();
            mWriter.WriteStartElement("title");
            mWriter.WriteString(Title);
            mWriter.WriteFullEndElement();
            // Create style sheet
            InitializeStyleSheet();
            // Create javascript
            InitializeJs();
            // InitializeStyleSheet and InitializeJs must run while the head element is still open,
            // since they write link and script elements into it.
            mWriter.WriteFullEndElement(); // End Head
            // Begin Html/Body
            mWriter.WriteStartElement("body");
            // This div, together with body and html, stays open until Close writes exactly three
            // full end elements to match them.
            mWriter.WriteStartElement("div");
            mWriter.WriteAttributeString("style", "margin:1ex;");
        }

        #region IExporter Members

        /// <summary>
        /// False means this exporter does not request page data from the renderer.
        /// </summary>
        bool IExporter.TransferPageData
        {
            get { return false; }
        }

        /// <summary>
        /// True, because EndPage reads inPageLayout.Paragraphs to place text and drawings.
        /// </summary>
        bool IExporter.RequiresTextLayout
        {
            get { return true; }
        }

        /// <summary>
        /// Close finishes the document by ending the open div, body and html elements before
        /// closing the writer. Dispose only closes the writer, so call Close first if the markup
        /// must be complete. Each field is set to null after release, so a second call skips what
        /// is already released.
        /// </summary>
        public void Close()
        {
            if (mJsWriter != null)
            {
                mJsWriter.Close();
                mJsWriter = null;
            }
            if (mStyleWriter != null)
            {
                mStyleWriter.Close();
                mStyleWriter = null;
            }
            if (mWriter != null)
            {
                mWriter.WriteFullEndElement(); // End Html/Body/Div
                mWriter.WriteFullEndElement(); // End Html/Body
                mWriter.WriteFullEndElement(); // End Html
                mWriter.Close();
                mWriter = null;
            }
            if (mTransform != null)
            {
                mTransform.Dispose();
                mTransform = null;
            }
            if (mExternalTransform != null)
            {
                mExternalTransform.Dispose();
                mExternalTransform = null;
            }
            if (mPdfBox != null)
            {
                mPdfBox.Dispose();
                mPdfBox = null;
            }
            if (mCurrentFont != null)
            {
                mCurrentFont.Dispose();
                mCurrentFont = null;
            }
            // Page objects may hold images or other disposable resources, so each is disposed
            // before the dictionary is cleared.
            foreach (HashableObject branch in mPageObjects.Values)
            {
                IDisposable objDispose = branch as IDisposable;
                if (objDispose != null)
                    objDispose.Dispose();
            }
            mPageObjects.Clear();
            mImages.Clear();
        }
        /// <summary>
        /// Releases the same resources as Close but writes no closing tags; after a completed Close
        /// every field is already null and only the collections are cleared again.
        /// </summary>
        public void Dispose()
        {
            if (mJsWriter != null)
            {
                mJsWriter.Dispose();
                mJsWriter = null;
            }
            if (mStyleWriter != null)
            {
                mStyleWriter.Dispose();
                mStyleWriter = null;
            }
            if (mWriter != null)
            {
                mWriter.Close();
                mWriter = null;
            }
            if (mTransform != null)
            {
                mTransform.Dispose();
                mTransform = null;
            }
            if (mExternalTransform != null)
            {
                mExternalTransform.Dispose();
                mExternalTransform = null;
            }
            if (mPdfBox != null)
            {
                mPdfBox.Dispose();
                mPdfBox = null;
            }
            if (mCurrentFont != null)
            {
                mCurrentFont.Dispose();
                mCurrentFont = null;
            }
            foreach (HashableObject branch in mPageObjects.Values)
            {
                IDisposable objDispose = branch as IDisposable;
                if (objDispose != null)
                    objDispose.Dispose();
            }
            mPageObjects.Clear();
            mImages.Clear();
        }

        #endregion

        #region IPageContentSink Members

        int IPageContentSink.RequiredRuntimeVersion
        {
            get { return 3; }
        }

        /// <summary>
        /// The scale is applied only when the DPI is not 72 and 72/DPI neither overflows nor
        /// vanishes below double precision. Example: 144 DPI gives a scale of 0.5. A DPI of zero or
        /// below fails both tests and leaves the scale at 1.0. SetPage reads these values, so this
        /// call must come before StartPage for the page.
        /// </summary>
        void IPageContentSink.SetRenderForPage(NRender inRender)
        {
            mResScaleX = 1.0;
            double scaleX = inRender.GetOptionDouble(XMethod.DotsPerInchX);
            if (scaleX != 72.0 && (scaleX < 1.0 ? scaleX * Double.MaxValue > 72.0 : scaleX * 2.220446049250313e-16 < 72.0))
                mResScaleX = 72.0 / scaleX;

            mResScaleY = 1.0;
            double scaleY = inRender.GetOptionDouble(XMethod.DotsPerInchY);
            if (scaleY != 72.0 && (scaleY < 1.0 ? scaleY * Double.MaxValue > 72.0 : scaleY * 2.220446049250313e-16 < 72.0))
                mResScaleY = 72.0 / scaleY;
        }

        /// <summary>
        /// Builds the page transforms and box, then resets all per-page state. mPageNumber is
        /// incremented here, so it is 1 while the first page is being written.
        /// </summary>
        void IPageContentSink.StartPage(PdfPage inPdfPage)
        {
            SetPage(inPdfPage);
            mPageObjectCounter = 1;
            // Objects from the previous page are disposed here, which is why keys stored in
            // ManagedInfo must not be resolved after the next StartPage.
            foreach (HashableObject obj in mPageObjects.Values)
            {
                IDisposable objDispose = obj as IDisposable;
                if (objDispose != null)
                    objDispose.Dispose();
            }
            mPageObjects.Clear();
            mPageStyles.Clear();
            mDefaultPageStyle = null;
            mPageNumber++;

            // The page receives its transform and box before the vertical flip is applied to
            // mTransform.
            inPdfPage.Update(new PdfMatrix(mTransform), new PdfBox(mPdfBox), new PdfBox());
            // PDF y grows upward and HTML y grows downward, so y becomes height minus y. With a
            // 792 pt box, y = 0 maps to 792 and y = 792 maps to 0.
            mTransform.Multiply(1.0, 0.0, 0.0, -1.0, 0.0, mPdfBox.Height); // We have to invert the page
            mExternalTransform.Multiply(1.0, 0.0, 0.0, -1.0, 0.0, mPdfBox.Height); // we have to invert the page
            inPdfPage.Dispose();
        }

        /// <summary>
        /// Writes the page banner, then a relatively positioned box sized to the page in points;
        /// all text and drawings are placed inside it. When no layout or no paragraphs exist, the
        /// empty sized box is still written, so page spacing is kept.
        /// </summary>
        void IPageContentSink.EndPage(PdfPageLayout inPageLayout)
        {
            WritePageSeparator();

            // Begin Page Size
            mWriter.WriteStartElement("div");
            mWriter.WriteAttributeString("style", String.Format("position:relative;width:{0}pt;height:{1}pt;", TextUtils.MakeString(mPdfBox.Width), TextUtils.MakeString(mPdfBox.Height)));

            if (inPageLayout.HasLayout && (inPageLayout.Paragraphs.Length > 0))
            {
                string clip = String.Format("rect(0pt,{0}pt,{1}pt,0pt)", TextUtils.MakeString(mPdfBox.Width), TextUtils.MakeString(mPdfBox.Height));
                // Begin Clip
                mWriter.WriteStartElement("div");
                // The CSS clip keeps absolutely positioned content from showing outside the page
                // rectangle.
                mWriter.WriteAttributeString("style", String.Format("position:absolute;left:0pt;top:0pt;width:100%;height:100%;clip:{0};", clip));
                // The most-used styled class on the page is put on the clip div, and the output
                // elements inherit it from there.
                if (DefaultPageStyle != null)
                    mWriter.WriteAttributeString("class", DefaultPageStyle.ClassName);

                foreach (PdfParagraph paragraph in inPageLayout.Paragraphs)
                    foreach (PdfLine line in paragraph.TextLines)
                    {
                        // Drawings are written before the text of the same line, so text follows
                        // them in document order and appears above them.
                        if (line.Drawings != null && line.Drawings.Length > 0)
                            AddDrawings(line);
                        if (line.TextRuns != null && line.TextRuns.Length > 0)
                            AddTextRuns(line);
                    }
                mWriter.WriteFullEndElement(); // End Clip
            }
            mWriter.WriteFullEndElement(); // End Page Size
            // When a script file exists, each page calls its own generated function after the page
            // markup, so the canvases it draws into already exist.
            if (mJsWriter != null)
            {
                mWriter.WriteStartElement("script");
                mWriter.WriteAttributeString("type", "text/javascript");
                mWriter.WriteString(String.Format("{0}();", mJsWriter.GetFunctionForPage(PageNumber)));
                mWriter.WriteFullEndElement(); // End javascript
            }
            inPageLayout.Dispose();
        }

        /// <summary>
        /// Get the most common class that contains: position, height etc, but no other formatting attribute.
        /// </summary>
        public CssStyle DefaultPageStyle
        {
            get
            {
                if (mDefaultPageStyle != null)
                    return mDefaultPageStyle;

                int max = 0;
                foreach (string hash in mPageStyles.Keys)
                    if (mPageStyles[hash] > max)
                    {
                        CssStyle style = mStyles[hash];
                        if (style.ClassName != null)
                        {
                            max = mPageStyles[hash];
                            mDefaultPageStyle = style;
                        }
                    }
                return mDefaultPageStyle;
            }
        }

        /// <summary>
        /// Writes a grey "Page N" banner bar above each page, with a horizontal rule before it from
        /// the second page on.
        /// </summary>
        void WritePageSeparator()
        {
            // Begin div
            mWriter.WriteStartElement("div");
            mWriter.WriteAttributeString("style", "width:100%");
            if (mPageNumber > 1)
            {
                // Begin HR
                mWriter.WriteStartElement("hr");
                mWriter.WriteEndElement(); // End HR
            }
            // Begin table
            mWriter.WriteStartElement("table");
            mWriter.WriteAttributeString("style", "border:0;width:100%;");
            // Begin tbody
            mWriter.WriteStartElement("tbody");
            // Begin tr
            mWriter.WriteStartElement("tr");
            // Begin td
            mWriter.WriteStartElement("td");
            mWriter.WriteAttributeString("bgcolor", "eeeeee");
            mWriter.WriteAttributeString("align", "right");
            // Begin font
            mWriter.WriteStartElement("font");
            mWriter.WriteAttributeString("face", "arial,sans-serif");
            // Begin b
            mWriter.WriteStartElement("b");
            mWriter.WriteString(String.Format("Page {0}", mPageNumber));
            mWriter.WriteFullEndElement(); // End B
            mWriter.WriteFullEndElement(); // End font
            mWriter.WriteFullEndElement(); // End td
            mWriter.WriteFullEndElement(); // End tr
            mWriter.WriteFullEndElement(); // End tbody
            mWriter.WriteFullEndElement(); // End table
            mWriter.WriteFullEndElement(); // End div
        }

        /// <summary>
        /// Records the text object and stores a two-part key "textHash styleHash" on the item. The
        /// layout pass later reads that key in TextRun. Dictionary.Add throws if two texts on one
        /// page produce the same hash.
        /// </summary>
        bool IPageContentSink.AddText(PdfText inPdfText)
        {
            PdfText pdfText = inPdfText;
            TextObject text = new TextObject(pdfText, mPageObjectCounter++);
            mPageObjects.Add(text.Hash, text);

            double fontSize;
            // The font size is the length the vector (0,1) maps to through the text matrix
            // followed by the page transform. Example: a text matrix scaling by 12 with a
            // resolution scale of 0.5 gives 6.
            using (XTransform t = inPdfText.Matrix.NewTransform())
            {
                t.Multiply(mTransform);
                fontSize = t.MappedDistance(0.0, 1.0); // fontSize * mResScale
            }
            inPdfText.ManagedInfo.Set(MakeHash(text.Hash, fontSize));
            inPdfText.Dispose();
            return true;
        }

        /// <summary>
        /// With None, nothing is recorded and the path is only disposed, so no drawing key is
        /// attached to it.
        /// </summary>
        void IPageContentSink.AddPath(PdfPath inPath)
        {
            if (mEmbeddedGraphics != XSaveOptions.EmbeddedGraphicsType.None)
            {
                if (mEmbeddedGraphics == XSaveOptions.EmbeddedGraphicsType.Image)
                {
                    // In Image mode, paths that hash the same on a page share one embedded image.
                    // A duplicate is disposed and the existing object is reused, and the counter
                    // only advances for new images.
                    Style style = AddStyle();
                    ImageObject image = new ImageObject(style, mTransform, mPageObjectCounter, mImages);
                    string info = image.AddPath(inPath, new ImageCache.CreateMethod(CreateImage));
                    HashableObject existingImage;
                    if (!mPageObjects.TryGetValue(image.Hash, out existingImage))
                    {
                        image.Image.Embed();
                        mPageObjectCounter++;
                        mPageObjects.Add(image.Hash, image);
                    }
                    else
                    {
                        image.Dispose();
                        image = (ImageObject)existingImage;
                    }   
                    inPath.ManagedInfo.Set(MakeHash(image.Hash, info));
                }
                else if (mEmbeddedGraphics == XSaveOptions.EmbeddedGraphicsType.Html5Canvas)
                {
                    // In canvas mode there is no de-duplication; each path gets its own object and
                    // its own counter value.
                    Style style = AddStyle();
                    PathObject path = new PathObject(style, mTransform, mExternalTransform, mPageObjectCounter++, mImages);
                    string info = path.AddPath(inPath, new ImageCache.CreateMethod(CreateImage));
                    mPageObjects.Add(path.Hash, path);
                    inPath.ManagedInfo.Set(MakeHash(path.Hash, info));
                }
            }
            inPath.Dispose();
        }

        /// <summary>
        /// The hash is computed before the pixels are processed, so a repeated bitmap skips
        /// AddBitmap and only derives its placement info with CreateInfo.
        /// </summary>
        void IPageContentSink.AddBitmap(PdfBitmap inBitmap)
        {
            Style style = AddStyle();
            ImageObject image = new ImageObject(style, mTransform, mPageObjectCounter, mImages);
            image.CreateHash(inBitmap);
            HashableObject existingImage;
            string info;
            if (!mPageObjects.TryGetValue(image.Hash, out existingImage))
            {
                info = image.AddBitmap(inBitmap, new ImageCache.CreateMethod(CreateImage));
                image.Image.Embed();
                mPageObjectCounter++;
                mPageObjects.Add(image.Hash, image);
            }
            else
            {
                image.Dispose();
                image = (ImageObject)existingImage;
                info = image.CreateInfo(inBitmap);
            }
            inBitmap.ManagedInfo.Set(MakeHash(image.Hash, info));
            inBitmap.Dispose();
        }

        /// <summary>
        /// Follows the same steps as AddBitmap for cached bitmaps: hash first, then reuse on a
        /// match, and the key always carries the placement info.
        /// </summary>
        void IPageContentSink.AddCachedBitmap(PdfCachedBitmap inBitmap)
        {
            Style style = AddStyle();
            ImageObject image = new ImageObject(style, mTransform, mPageObjectCounter, mImages);
            image.CreateHash(inBitmap);
            HashableObject existingImage;
            string info;
            if (!mPageObjects.TryGetValue(image.Hash, out existingImage))
            {
                info = image.AddBitmap(inBitmap, new ImageCache.CreateMethod(CreateImage));
                image.Image.Embed();
                mPageObjectCounter++;
                mPageObjects.Add(image.Hash, image);
            }
            else
            {
                image.Dispose();
                image = (ImageObject)existingImage;
                info = image.CreateInfo(inBitmap);
            }
            inBitmap.ManagedInfo.Set(MakeHash(image.Hash, info));
            inBitmap.Dispose();
        }

        /// <summary>
        /// Clips, colours and save/restore update mGraphicsStack. Its current snapshot becomes part
        /// of every style created later through AddStyle.
        /// </summary>
        void IPageContentSink.AddClip(PdfRegion inRegion)
        {
            mGraphicsStack.NewClip(new RenderUtils.GeometryProxy(inRegion));
            inRegion.Dispose();
        }

        void IPageContentSink.SaveGraphicsState()
        {
            mGraphicsStack.Save();
        }

        void IPageContentSink.RestoreGraphicsState()
        {
            mGraphicsStack.Restore();
        }

        /// <summary>
        /// Sets the font that later styles use. On any failure mCurrentFont stays null, so styles
        /// created until the next successful call carry no font and are not written to the style
        /// sheet. Fonts are rejected when there is no style sheet, no full name, or the type is
        /// Type3. With Always, only substitution is tried; otherwise conversion is tried first and
        /// substitution is the fallback.
        /// </summary>
        bool IPageContentSink.SubstituteFont(PdfFont inFont)
        {
            mCurrentFont = null;
            if ((mStyleWriter == null) || (inFont.FullName == null) || (inFont.FontType == PdfFont.TFontType.Type3))
            {
                inFont.Dispose();
                return false;
            }
            if (mFontSubstitution == XSaveOptions.FontSubstitutionType.Always)
            {
                if (!inFont.Substitute())
                {
                    inFont.Dispose();
                    return false;
                }
            }
            else if (!inFont.Convert() && !inFont.Substitute())
            {
                inFont.Dispose();
                return false;
            }

            if (!inFont.GetMetrics())
            {
                inFont.Dispose();
                return false;
            }
            if (mCurrentFont != null)
                mCurrentFont.Dispose();
            mCurrentFont = inFont;

            // A font's bytes are copied out only once per FullName, and only when a stream exists
            // and embedding is allowed.
            if ((inFont.Stream != null) && inFont.IsEmbeddable && !mEmbeddedFonts.ContainsKey(inFont.FullName))
            {
                // Create the embedded font
                string fontFileName = String.Format("{0} {1} {2}", inFont.FamilyName, inFont.FontType.ToString(), mEmbeddedFonts.Count);
                fontFileName = fontFileName.Replace(' ', '_');
                fontFileName = fontFileName.Replace('_', '_');
                fontFileName = fontFileName.Replace('+', '_');
                string fontPath = Path.Combine(mFolder, fontFileName) + (inFont.FontType == PdfFont.TFontType.TrueType ? ".ttf" : ".otf");
                using (FileStream dest = new FileStream(fontPath, FileMode.CreateNew, FileAccess.Write))
                    FileUtils.StreamToStream(inFont.Stream, dest);

                // The @font-face rule names the family after the file base name, which Serialize
                // later puts first in font-family.
                mStyleWriter.WriteLine("@font-face {");
                mStyleWriter.WriteLine(String.Format("\tfont-family: '{0}';", fontFileName));
                mStyleWriter.WriteLine(String.Format("\tsrc: local('{0}');", fontFileName));
                mStyleWriter.WriteLine(String.Format("\tsrc: url('{0}') format('{1}');", Path.GetFileName(fontPath), inFont.FontType == PdfFont.TFontType.TrueType ? "truetype" : "opentype"));
                mStyleWriter.WriteLine("}");
                mStyleWriter.WriteLine();
                mEmbeddedFonts.Add(inFont.FullName, fontFileName);
            }
            return true;
        }

        void IPageContentSink.PaintShade(PdfPatternBitmap pattern)
        {
            pattern.Dispose();
        }

        /// <summary>
        /// Only fill and stroke colours are recorded; a colour with any other purpose is disposed
        /// without changing state.
        /// </summary>
        void IPageContentSink.RefreshColor(PdfColor color)
        {
            if (color.Purpose == PdfColorPurpose.Fill)
                mGraphicsStack.NewFill(new RenderUtils.ColorProxy(color));
            else if (color.Purpose == PdfColorPurpose.Stroke)
                mGraphicsStack.NewStroke(new RenderUtils.ColorProxy(color));
            color.Dispose();
        }

        /// <summary>
        /// Transparency groups and blend info are disposed without effect, so the output ignores
        /// group opacity and blending.
        /// </summary>
        void IPageContentSink.PushTransparencyGroup(PdfTransparencyGroup group)
        {
            // Unsupported
            group.Dispose();
        }

        void IPageContentSink.PopTransparencyGroup(PdfBlendInfo blendInfo)
        {
            // Unsupported
            blendInfo.Dispose();
        }

        void IPageContentSink.RecycleSoftMask(int softMaskId)
        {
            // Cache is not used so there is nothing to do.
        }

        #endregion

        string Title
        {
            get { return mTitle; }
        }

        string FolderUrl
        {
            get { return mFolderUrl; }
        }

        /// <summary>
        /// Both side-file names come from the title with invalid file-name characters replaced.
        /// Example: title "Q1/Q2" gives "Q1_Q2.css".
        /// </summary>
        string StyleSheetName
        {
            get { return ((mTitle == HTMLExporter.NO_TITLE_AVAILABLE) ? "DefaultStyle" : MakeFileName(mTitle)) + ".css"; }
        }

        string JavaScriptName
        {
            get { return ((mTitle == HTMLExporter.NO_TITLE_AVAILABLE) ? "DefaultCode" : MakeFileName(mTitle)) + ".js"; }
        }

        static string MakeFileName(string inName)
        {
            foreach (char c in Path.GetInvalidFileNameChars())
                inName = inName.Replace(c, '_');
            return inName;
        }

        /// <returns>true if the StyleSheet writer is ready for usage.</returns>
        bool CreateStyleSheet()
        {
            if (mFolder != null && mStyleWriter == null)
                if (Directory.Exists(mFolder))
                {
                    string styleSheetPath = Path.Combine(mFolder, StyleSheetName);
                    mStyleWriter = new StreamWriter(styleSheetPath, false);
                }
            return mStyleWriter != null;
        }

        /// <returns>true if the JsWriter is ready for usage.</returns>
        bool CreateJsWriter()
        {
            if (mFolder != null && mJsWriter == null)
                if (Directory.Exists(mFolder))
                {
                    string jsPath = Path.Combine(mFolder, JavaScriptName);
                    mJsWriter = new Javascript(new StreamWriter(jsPath, false));
                }
            return mJsWriter != null;
        }

        void InitializeStyleSheet()
        {
            if (CreateStyleSheet())
            {
                // Create link to style sheet
                mWriter.WriteStartElement("link");
                mWriter.WriteAttributeString("rel", "stylesheet");
                mWriter.WriteAttributeString("type", "text/css");
                mWriter.WriteAttributeString("href", FolderUrl + StyleSheetName);
                mWriter.WriteEndElement(); // End link
            }
        }

        /// <summary>
        /// Writes a conditional comment that loads the excanvas helper for Internet Explorer,
        /// copies that helper into the folder, and links the generated script.
        /// </summary>
        void InitializeJs()
        {
            if (CreateJsWriter())
            {
                mWriter.WriteComment(String.Format("[if IE]><script type=\"text/javascript\" src=\"{0}\"></script><![endif]", FolderUrl + "excanvas-compiled.js"));
                File.WriteAllText(Path.Combine(mFolder, "excanvas-compiled.js"), WebAlvetor.ABCpdf.Properties.Resources.excanvas_compiled);
                // Create link to script
                mWriter.WriteStartElement("script");
                mWriter.WriteAttributeString("type", "text/javascript");
                mWriter.WriteAttributeString("src", FolderUrl + JavaScriptName);
                // The single space gives the script element content, so it is never written in the
                // self-closing form that HTML parsers do not treat as closed.
                mWriter.WriteString(" ");
                mWriter.WriteFullEndElement(); // End script
            }
        }

        /// <summary>
        /// Destructive: when the resolved folder exists and is not the current directory, every
        /// file and subfolder in it is deleted; a missing folder is created. When the folder is the
        /// current directory, nothing is deleted and nothing is created.
        /// </summary>
        void SanitizeFolder()
        {
            string absPath = XPath.GetFullPath(mFolder);
            string currentPath = XPath.GetFullPath(Directory.GetCurrentDirectory());
            if (absPath != currentPath)
            {
                if (Directory.Exists(mFolder))
                {
                    DirectoryInfo dir = new DirectoryInfo(mFolder);
                    foreach (DirectoryInfo folder in dir.GetDirectories())
                        folder.Delete(true);
                    foreach (FileInfo file in dir.GetFiles())
                        file.Delete();
                }
                else
                    Directory.CreateDirectory(mFolder);
            }
        }

        /// <summary>
        /// The assertion grants path-discovery permission for the full-path lookups done here and
        /// in SanitizeFolder.
        /// </summary>
        [FileIOPermissionAttribute(SecurityAction.Assert, AllFiles = FileIOPermissionAccess.PathDiscovery)]
        void ProcessSaveOptions(Doc inDoc, Stream inStream)
        {
            // Zero means the option was not set and selects Html5Canvas; any other value must be
            // Image, Html5Canvas or None, or construction fails.
            if (mSaveOptions.EmbeddedGraphics != 0)
            {
                if (mSaveOptions.EmbeddedGraphics != XSaveOptions.EmbeddedGraphicsType.Image &&
                    mSaveOptions.EmbeddedGraphics != XSaveOptions.EmbeddedGraphicsType.Html5Canvas && 
                    mSaveOptions.EmbeddedGraphics != XSaveOptions.EmbeddedGraphicsType.None)
                    throw PDFException.Create(String.Format("Unsupported path implementation in Html exporter: {0}.", ((object)mSaveOptions.EmbeddedGraphics).ToString()));
                mEmbeddedGraphics = mSaveOptions.EmbeddedGraphics;
            }
            else
                mEmbeddedGraphics = XSaveOptions.EmbeddedGraphicsType.Html5Canvas;

            // An unset font-substitution option (zero) is treated as Always.
            mFontSubstitution = (mSaveOptions.FontSubstitution == 0) ? XSaveOptions.FontSubstitutionType.Always : mSaveOptions.FontSubstitution;

            string filePath = null;
            // A file name is used only when the output stream is a FileStream whose file exists on
            // disk; any other stream resolves paths against the current directory.
            FileStream fileStream = inStream as FileStream;
            if (fileStream != null)
            {
                filePath = fileStream.Name;
                if (filePath.Length <= 0 || !File.Exists(filePath))
                    filePath = null;
            }

            // Folder resolution, traced with output file C:\out\report.html: no Folder option
            // gives C:\out\report and "./report/"; Folder "assets\" gives C:\out\assets and
            // "./assets/". With a non-file stream and no option, the folder is the current
            // directory itself with URL "./", and SanitizeFolder then leaves it untouched.
            string folder = (mSaveOptions.Folder != null && mSaveOptions.Folder.Length > 0) ? mSaveOptions.Folder : null;
            if (folder != null && Path.IsPathRooted(folder))
                mFolder = folder.TrimEnd(new char[] { '/', '\\' });
            else
                mFolder = Path.Combine(
                    filePath != null ? Path.GetDirectoryName(filePath) : Directory.GetCurrentDirectory(),
                    folder != null ? folder.TrimEnd(new char[] { '/', '\\' }) : (filePath != null ? Path.GetFileNameWithoutExtension(filePath) : ""));
            SanitizeFolder();

            if (folder != null)
                mFolderUrl = Path.IsPathRooted(folder) ? mFolder.Replace('\\', '/') + '/' : "./" + folder.Replace('\\', '/') + '/';
            else
                mFolderUrl = (filePath != null) ? "./" + Path.GetFileNameWithoutExtension(filePath) + '/' : "./";

            // The document's Title entry is preferred, then the output file's base name, then the
            // fallback constant.
            mTitle = inDoc.GetInfo(0, "Title");
            if (mTitle == null || mTitle.Length == 0)
            {
                if(filePath != null)
                    mTitle = Path.GetFileNameWithoutExtension(filePath);
                else
                    mTitle = NO_TITLE_AVAILABLE;
            }
        }

        /// <summary>
        /// Sets the visible box and the page transforms for the incoming page. Call it only after
        /// SetRenderForPage, since it reads mResScaleX and mResScaleY.
        /// </summary>
        void SetPage(PdfPage inPage)
        {
            Page page = inPage.DocPage;

            // The crop box is used if present, otherwise the media box, and the result is narrowed
            // by the trim box and the art box where each exists.
            XRect MediaBox = page.CropBox;
            if (MediaBox == null)
                MediaBox = page.MediaBox;
            if (MediaBox == null)
                throw new InvalidOperationException("Cannot extract pdf page box.");

            mPdfBox = new XRect();
            mPdfBox.SetRect(MediaBox);

            MediaBox = page.TrimBox;
            if (MediaBox != null)
                mPdfBox.Intersect(MediaBox);

            MediaBox = page.ArtBox;
            if (MediaBox != null)
                mPdfBox.Intersect(MediaBox);

            double origWidth = mPdfBox.Width;
            double origHeight = mPdfBox.Height;
            // UserUnit scales the box only when both sides are positive. The transform is then
            // magnified by the same ratio. Example: UserUnit 2 turns 612x792 into 1224x1584, and
            // the transform is magnified by 2 on each axis.
            if (mPdfBox.Width > 0.0 && mPdfBox.Height > 0.0)
            {
                double userUnit = page.UserUnit;
                mPdfBox.Magnify(userUnit, userUnit);
            }
            
            mTransform = new XTransform(mResScaleX, 0.0, 0.0, mResScaleY, 0.0, 0.0);
            if (origWidth != mPdfBox.Width || origHeight != mPdfBox.Height)
                mTransform.Magnify(mPdfBox.Width / origWidth, mPdfBox.Height / origHeight, 0.0, 0.0);
            // The external transform is copied before the page matrix is multiplied in, so it
            // keeps the resolution, UserUnit scaling and the later flip, but not the page matrix.
            mExternalTransform = new XTransform();
            mExternalTransform.SetTransform(mTransform);
            mTransform.Multiply(inPage.Matrix.Transform);

            // For pages rotated by 90 or 270 degrees the box's width and height are swapped, so
            // the HTML page box takes the rotated shape.
            bool bIs90or270 = (page.Rotation == 90 || page.Rotation == 270);
            if (bIs90or270)
            {
                double temp = mPdfBox.Width;
                mPdfBox.Width = mPdfBox.Height;
                mPdfBox.Height = temp;
            }
            
            mTotalHeight += mPdfBox.Height;
        }

        /// <summary>
        /// A style pairs a snapshot of the graphics state with an optional font and font size.
        /// Equal hashes let AddStyle reuse one instance, and a ClassName exists only after
        /// Serialize.
        /// </summary>
        internal sealed class CssStyle: Style
        {
            string mClassName;
            double mFontSize;

            public string ClassName
            {
                get { return mClassName; }
            }

            public double FontSize
            {
                get { return mFontSize; }
            }

            public CssStyle( GraphicsStack.Snapshot inGraphicsStack )
            {
                mGraphicsStack = new GraphicsStack.Snapshot(inGraphicsStack);
                this.CreateHash();
            }

            public CssStyle(GraphicsStack.Snapshot inGraphicsStack, PdfFont inFont, double inFontSize)
            {
                mGraphicsStack = new GraphicsStack.Snapshot(inGraphicsStack);
                mFont = inFont;
                mFontSize = inFontSize;
                this.CreateHash();
            }

            public override string ToString()
            {
                return String.Format("{0},{1},{2}",mFont == null ? "" : mFont.FullName, mGraphicsStack.ToString(), mFontSize <= 0.0 ? "" : TextUtils.MakeString(mFontSize));
            }

            /// <summary>
            /// Writes one CSS class named fmt-N and expects a non-null font. The font-family lists
            /// the embedded file name or the raw font name, then a cleaned name, then serif. For
            /// names that are not substituted, text up to '+' is dropped and text from '#' on is
            /// dropped, so "ABCDEF+Helvetica#20Bold" becomes "Helvetica". Bold is written only for
            /// substituted fonts, and the colour comes from the fill.
            /// </summary>
            public void Serialize(TextWriter inWriter, uint inCounter, HTMLExporter inExporter)
            {
                string embeddedFontName;
                if (!inExporter.EmbeddedFonts.TryGetValue(mFont.FullName, out embeddedFontName))
                    embeddedFontName = mFont.Name;

                string name;
                name = mFont.IsSubstituted ? mFont.FamilyName : mFont.Name;
                if (!mFont.IsSubstituted)
                {
                    if (name.Contains("+"))
                        name = name.Substring(name.IndexOf('+') + 1);
                    if (name.Contains("#"))
                        name = name.Substring(0, name.IndexOf('#'));
                }
                string fontName = String.Format("{0},{1}", embeddedFontName, name);

                mClassName = String.Format("fmt-{0}", TextUtils.MakeString(inCounter));
                inWriter.WriteLine(String.Format(".{0}{{font-style:{1};font-weight:{2};font-family:{3},serif;color:#{4};font-size:{5}pt;}}",
                mClassName, Font.Italic ? "italic" : "normal", (Font.Bold && Font.IsSubstituted) ? "bold" : "normal", fontName, TextUtils.MakeString(Fill), TextUtils.MakeString(mFontSize)));
                inWriter.WriteLine();
            }
        }

        /// <summary>
        /// Returns the shared instance for equal state, font and size. A style is written to the
        /// style sheet only the first time it is seen, and only when a font and a style writer
        /// exist. Every call, new or reused, adds one use to the page counts.
        /// </summary>
        CssStyle AddStyle(double inFontSize)
        {
            CssStyle style = new CssStyle(mGraphicsStack.Current, mCurrentFont, inFontSize);
            CssStyle existingStyle;
            if (!mStyles.TryGetValue(style.Hash, out existingStyle))
            {
                mStyles.Add(style.Hash, style);
                if (mCurrentFont != null && mStyleWriter != null)
                    style.Serialize(mStyleWriter, mStyleCounter++, this);
                AddStyleToPageStyles(style);
                return style;
            }
            AddStyleToPageStyles(existingStyle);
            return existingStyle;
        }

        /// <summary>
        /// Creates a style without font or size, as used for images and paths. It is never
        /// serialized, so it has no ClassName and DefaultPageStyle never picks it.
        /// </summary>
        CssStyle AddStyle()
        {
            CssStyle style = new CssStyle(mGraphicsStack.Current);
            CssStyle existingStyle;
            if (!mStyles.TryGetValue(style.Hash, out existingStyle))
            {
                mStyles.Add(style.Hash, style);
                AddStyleToPageStyles(style);
                return style;
            }
            AddStyleToPageStyles(existingStyle);
            return existingStyle;
        }

        void AddStyleToPageStyles(CssStyle inStyle)
        {
            int count;
            if (!mPageStyles.TryGetValue(inStyle.Hash, out count))
                mPageStyles.Add(inStyle.Hash, 1);
            else
                mPageStyles[inStyle.Hash] = count + 1;
        }

        /// <summary>
        /// Produces the two-part key "objectHash styleHash" used for text.
        /// </summary>
        string MakeHash(string inObjectHash, double fontSize)
        {
            Style style = AddStyle(fontSize);
            return String.Format("{0} {1}", inObjectHash, style.Hash);
        }
        /// <summary>
        /// Produces the three-part key "objectHash styleHash info". A null info still leaves a
        /// trailing space, so Split yields three parts with an empty last one.
        /// </summary>
        string MakeHash(string inObjectHash, string inObjectInfo)
        {
            Style style = AddStyle();
            return String.Format("{0} {1} {2}", inObjectHash, style.Hash, inObjectInfo == null ? "" : inObjectInfo);
        }

        /// <summary>
        /// Looks up the first part of a key in the current page's objects. An unknown hash throws
        /// from the dictionary indexer, and a key with fewer than two parts returns null.
        /// </summary>
        public HashableObject GetHashableObject(string inHash)
        {
            string[] refs = inHash.Split(' ');
            if (refs.Length >= 2)
                return mPageObjects[refs[0]];
            return null;
        }
        public CssStyle GetStyle(string inHash)
        {
            string[] refs = inHash.Split(' ');
            if (refs.Length >= 2)
                return mStyles[refs[1]];
            return null;
        }

        /// <summary>
        /// Returns the info only for keys with exactly three parts. Info that contains spaces
        /// splits into more parts, and the result is then null.
        /// </summary>
        public string GetObjectInfo(string inHash)
        {
            string[] refs = inHash.Split(' ');
            if (refs.Length == 3)
                return refs[2];
            return null;
        }

        /// <summary>
        /// Passed as a delegate to ImageObject and PathObject; each image it creates writes its
        /// file into mFolder and combines the item's matrix with the page transform.
        /// </summary>
        IEmbeddedImage CreateImage(System.Windows.Media.Imaging.BitmapSource inBitmap, string inHash, Style inStyle, XTransform inMatrix, bool isTransparent)
        {
            return new HTMLImage(new TranformedImage(inStyle, inBitmap, inMatrix, mTransform, isTransparent, false), inHash, mFolder);
        }

        /// <summary>
        /// Builds one TextRun per run and lets TextLine lay them out, then inserts the resulting
        /// markup raw. The finally block disposes the runs and the line even if writing throws.
        /// </summary>
        void AddTextRuns(PdfLine inLine)
        {
            TextLine line = null;
            TextRun[] runs = new TextRun[inLine.TextRuns.Length];
            try
            {
                for (int i = 0; i < inLine.TextRuns.Length; ++i)
                    runs[i] = new TextRun(inLine.TextRuns[i], this, mTransform);

                line = new TextLine(this, runs);
                line.Write();

                mWriter.WriteRaw(line.XmlText.ToString());
            }
            finally
            {
                Deserializable.DisposeOfArray(runs);
                if (line != null)
                    line.Dispose();
            }
        }

        /// <summary>
        /// Each drawing's key is resolved to the object stored for it on this page. Images decode
        /// their stored info and write themselves; paths write a canvas. Any other object type is
        /// skipped.
        /// </summary>
        void AddDrawings(PdfLine inLine)
        {
            foreach (PdfDrawing drawing in inLine.Drawings)
            {
                HashableObject branch = GetHashableObject(drawing.ManagedInfo.Info);
                ImageObject image = branch as ImageObject;
                if (image != null)
                {
                    image.DecodeInfo(GetObjectInfo(drawing.ManagedInfo.Info));
                    HTMLImage img = (HTMLImage)image.Image;
                    img.Write(image, mWriter, this.FolderUrl);
                    continue;
                }
                PathObject path = branch as PathObject;
                if (path != null)
                {
                    Canvas canvas = new Canvas(path, drawing, this.FolderUrl);
                    canvas.Write(this);
                }
            }
        }

        public XmlWriter Writer { get { return mWriter; } }
        public TextWriter StyleWriter { get { return mStyleWriter; } }
        public Javascript JsWriter { get { return mJsWriter; } }
        public uint PageNumber { get { return mPageNumber; } }
        /// <summary>
        /// Pre-increment, so the first value handed out is 1 and values are never reused within a
        /// document.
        /// </summary>
        public uint NextUniqueCounter { get { return ++mUniqueCounter; } }
        public Dictionary<string, string> EmbeddedFonts { get { return mEmbeddedFonts; } }
    }
}
