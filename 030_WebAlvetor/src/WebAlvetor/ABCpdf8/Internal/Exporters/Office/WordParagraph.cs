/*
 * Turns one detected PDF paragraph into WordprocessingML paragraph elements appended to the
 * exporter's document body. The constructor wraps each PDF line in a Line, which builds positioned
 * TextRun and TextDrawing objects and measures the line's bounds; the first run of the first line
 * supplies the paragraph-wide Format. Serialize then runs a fixed sequence: spacer paragraphs for
 * the space before, the w:p and w:pPr elements, spacing and indent, tab stops, paragraph format,
 * the runs themselves, and spacer paragraphs for the space after. Neighbouring paragraphs are
 * linked through Previous and Next to derive gaps, and a PageContext passed by reference counts
 * the column breaks already written on the page.
 */
using System;
using System.Windows.Media;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;

using System.Xml;
using System.Windows;

using WebAlvetor.ABCpdf8.Internal.Render;
using System.Linq;

namespace WebAlvetor.ABCpdf8.Internal.Exporters.Office
{
    internal sealed class WordParagraph : IDisposable
    {
        /// <summary>
        /// Per-page state passed by reference through Serialize so that every paragraph on the same
        /// page sees and updates one shared count.
        /// </summary>
        [StructLayout(LayoutKind.Auto)]
        public struct PageContext
        {
            /// <summary>
            /// Number of column breaks already emitted on the page; AddColumnBreak adds breaks only
            /// until this reaches the paragraph's column index.
            /// </summary>
            public int ColumnBreakCount;
        }

        /// <summary>
        /// One PDF text line, with its text runs and inline drawings resolved through the exporter,
        /// plus the bounding box and lowest baseline of those runs.
        /// </summary>
        private sealed class Line : IDisposable
        {
            public Line(PdfLine inLine, WordParagraph inParagraph)
            {
                mPdfLine = inLine;
                mParagraph = inParagraph;

                // Runs and drawings are built independently; a line with no runs skips
                // CalculateLineMetrics, so its Left, Right, Top, Bottom and Base all stay 0.
                if (inLine.TextRuns != null && inLine.TextRuns.Length > 0) {
                    mRuns = new TextRun[inLine.TextRuns.Length];

                    for (int count = 0; count < mRuns.Length; count++) {
                        // The run's info string is a key into the exporter's object table;
                        // anything other than a TextObject aborts the whole line with a
                        // PDFException.
                        TextObject info = inParagraph.Exporter.GetHashableObject(inLine.TextRuns[count].ManagedInfo.Info) as TextObject;
                        if (info != null) {
                            mRuns[count] = new TextRun(info, inLine.TextRuns[count], inParagraph.Exporter.GetStyle(inLine.TextRuns[count].ManagedInfo.Info), inParagraph.Page.Transform, inParagraph.Page.Height);
                        } else {
                            throw new PDFException("Failed to create text run for line.");
                        }
                    }

                    CalculateLineMetrics();
                }

                if (inLine.Drawings != null && inLine.Drawings.Length > 0) {
                    mDrawings = new TextDrawing[inLine.Drawings.Length];

                    for (int count = 0; count < mDrawings.Length; count++) {
                        mDrawings[count] = new TextDrawing(inLine.Drawings[count].ManagedInfo.Info, inParagraph.Exporter);
                    }
                }
            }

            public void Dispose()
            {
                // Only the text runs own disposable transforms and rectangles; drawings hold
                // nothing to release.
                Deserializable.DisposeOfArray(mRuns);
            }

            #region Private Methods

            /// <summary>
            /// Seeds left and top at the page extremes and right, bottom and base at zero so the
            /// first run always replaces them, then takes the min or max over all runs.
            /// </summary>
            private void CalculateLineMetrics()
            {
                mLeft = mParagraph.Page.Width;
                mRight = 0;
                mTop = mParagraph.Page.Height;
                mBottom = 0;
                mBase = 0;

                for (int count = 0; count < mRuns.Length; count++) {
                    if (mLeft > mRuns[count].Left) {
                        mLeft = mRuns[count].Left;
                    }

                    if (mRight < mRuns[count].Right) {
                        mRight = mRuns[count].Right;
                    }

                    // A run's top is its base minus its ascent, and its bottom is that top plus
                    // the font size; e.g. base 100, ascent 9, font size 12 gives top 91 and bottom
                    // 103.
                    double textTop = mRuns[count].Base - mRuns[count].Ascent;
                    double textBottom = mRuns[count].Base - mRuns[count].Ascent + mRuns[count].FontSize;

                    if (mTop > textTop) {
                        mTop = textTop;
                    }

                    if (mBottom < textBottom) {
                        mBottom = textBottom;
                    }

                    // The line base is the largest run base, which AddTextRuns uses as the
                    // reference when raising individual runs.
                    if (mBase < mRuns[count].Base) {
                        mBase = mRuns[count].Base;
                    }
                }
            }

            #endregion

            #region Public Properties

            public double Left {
                get { return mLeft; }
            }

            public double Right {
                get { return mRight; }
            }

            public double Base {
                get { return mBase; }
            }

            public double Top {
                get { return mTop; }
            }

            public double Bottom {
                get { return mBottom; }
            }

            public TextRun[] TextRuns {
                get { return mRuns; }
            }

            public TextDrawing[] Drawings {
                get { return mDrawings; }
            }

            #endregion

            #region Inner Classes

            /// <summary>
            /// Inline graphic attached to a line, resolved by hash through the exporter together
            /// with its style and encoded object info.
            /// </summary>
            public sealed class TextDrawing
            {
                public TextDrawing(string inHash, WordExporter inExporter)
                {
                    mDrawing = inExporter.GetHashableObject(inHash) as Drawing;
                    if (mDrawing != null) {
                        mObjectInfo = inExporter.GetObjectInfo(inHash);
                        mStyle = inExporter.GetStyle(inHash);

                        // Drawings that need their own framed paragraph decode their info up
                        // front, because AddDrawingRun reads Left, Top, Width and Height before
                        // Serialize runs.
                        if (mDrawing.UseFixedPar) {
                            mDrawing.DecodeInfo(mObjectInfo);
                        }
                    } else {
                        throw new PDFException("Failed to create drawing for line.");
                    }
                }

                #region Public Methods

                public void Serialize(XmlElement inRun)
                {
                    // Decodes again before every serialization so the drawing's state reflects the
                    // stored info string at write time.
                    mDrawing.DecodeInfo(mObjectInfo);
                    mDrawing.Serialize(inRun, mStyle);
                }

                #endregion

                #region Public Properties

                public double Left {
                    get {
                        return mDrawing.Left;
                    }
                }

                public double Top {
                    get {
                        return mDrawing.Top;
                    }
                }

                public double Width {
                    get {
                        return mDrawing.Width;
                    }
                }

                public double Height {
                    get {
                        return mDrawing.Height;
                    }
                }

                public bool UseFixedPar {
                    get {
                        return mDrawing.UseFixedPar;
                    }
                }

                public Drawing Drawing {
                    get {
                        return mDrawing;
                    }
                }

                public Style Style {
                    get {
                        return mStyle;
                    }
                }

                #endregion

                #region Private Members

                private Drawing mDrawing;
                private Style mStyle;
                private string mObjectInfo;

                #endregion
            }

            /// <summary>
            /// One positioned run of text: its matrix is the text matrix combined with the page
            /// transform, and every metric is scaled by the font size derived from that matrix.
            /// </summary>
            public sealed class TextRun : IDisposable
            {
                public TextRun(TextObject inText, PdfTextRun inRun, Style inStyle, XTransform inPageTransform, double inFlipHeight)
                {
                    mFlipHeight = inFlipHeight;
                    mTextObject = inText;
                    mPdfRun = inRun;
                    mStyle = inStyle;

                    // The text matrix is multiplied by the page transform so that the mapped
                    // rectangle and font size come out in page space.
                    mMatrix = mTextObject.Text.Matrix.NewTransform();
                    mMatrix.Multiply(inPageTransform);

                    CreateRect();
                }

                public void Dispose()
                {
                    if (mMatrix != null) {
                        mMatrix.Dispose();
                    }
                    if (mRect != null) {
                        mRect.Dispose();
                    }
                }

                #region Private Methods

                /// <summary>
                /// Widths are summed and scaled by 0.01; e.g. widths 50 and 60 give a total width
                /// of 1.1 before mapping through the matrix. The char-size total also adds
                /// character spacing per glyph and word spacing per space.
                /// </summary>
                private void CalculateCharWidths()
                {
                    mTotalWidth = 0;

                    for (int count = 0; count < NumChars; count++) {
                        mTotalWidth += mTextObject.Text.Widths[count];
                    }

                    mTotalWidth *= 0.01;

                    mTotalCharSize = 0;

                    for (int count = 0; count < NumChars; count++) {
                        mTotalCharSize += mPdfRun.CharSizes[count];
                        mTotalCharSize += mTextObject.Text.CharSpacing;

                        if (mTextObject.Text.Text[count] == ' ') {
                            mTotalCharSize += mTextObject.Text.WordSpacing;
                        }
                    }
                }

                // create inline rectangle
                private void CreateRect()
                {
                    // The width total must be computed first, since the unmapped rectangle is
                    // built from it.
                    CalculateCharWidths();

                    double width = mTotalWidth;
                    // The unmapped height is the font's ascender plus descender magnitudes, so a
                    // negative descender still adds to the height.
                    double height = Math.Abs(Font.Ascender) + Math.Abs(Font.Descender);

                    using (XRect inlineRect = new XRect()) {
                        // For vertical write mode width and height are swapped, so the text
                        // advance runs along the other axis.
                        if (IsHorizontal) {
                            inlineRect.SetSides(0, 0, width, height);
                        } else {
                            inlineRect.SetSides(0, 0, height, width);
                        }

                        mRect = new XRect();
                        // Mapping through the combined matrix produces the run's bounding
                        // rectangle in page space, which Left, Right and Base read.
                        mMatrix.Map(inlineRect, mRect);
                    }
                }

                #endregion

                #region Public Properties

                public string Text {
                    get {
                        return mTextObject.Text.Text;
                    }
                }

                public int NumChars {
                    get {
                        return mTextObject.Text.Widths.Length;
                    }
                }

                public double HorizScaling {
                    get {
                        return mTextObject.Text.HorizScaling;
                    }
                }

                public PdfText.RenderingModeInfo RenderingMode {
                    get {
                        return mTextObject.Text.RenderingMode;
                    }
                }

                public double Left {
                    get {
                        return mRect.Left;
                    }
                }

                public double Right {
                    get {
                        return mRect.Right;
                    }
                }

                public double Base {
                    get {
                        // With a positive flip height the edge is measured from the top of the
                        // page; e.g. height 792 and a rectangle bottom at 700 give base 92.
                        // Vertical runs use the rectangle's left edge instead of its bottom.
                        return mFlipHeight > 0 ? (mFlipHeight - (IsHorizontal ? mRect.Bottom : mRect.Left)) : (IsHorizontal ? mRect.Bottom : mRect.Left);
                    }
                }

                public bool IsHorizontal {
                    get {
                        return mPdfRun.WriteMode == PdfTextRun.WriteModeType.WriteModeHorizontal;
                    }
                }

                public double Descender {
                    get {
                        // Font metrics are stored per unit of font size; e.g. an ascent of 0.9 at
                        // font size 12 becomes 10.8.
                        return Font.Descender * FontSize;
                    }
                }

                public double Ascender {
                    get {
                        return Font.Ascender * FontSize;
                    }
                }

                public double Descent {
                    get {
                        return Font.Descent * FontSize;
                    }
                }

                public double Ascent {
                    get {
                        return Font.Ascent * FontSize;
                    }
                }

                public double BaselineDistance {
                    get {
                        return Font.BaselineDistance * FontSize;
                    }
                }

                public double LineGap {
                    get {
                        return Font.LineGap * FontSize;
                    }
                }

                public double CharSize(int index)
                {
                    // Per-character size from the PDF run, scaled from unit size to the run's font
                    // size.
                    return mPdfRun.CharSizes[index] * FontSize;
                }

                public bool ItalicTransform {
                    get {
                        // Treats the run as slanted when element 2 over element 0 of the matrix
                        // exceeds 0.2; e.g. elements 12 and 3 give 0.25, so italic is set. A
                        // non-positive element 0 never counts as italic.
                        return mMatrix.Elements[0] > 0 && mMatrix.Elements[2] / mMatrix.Elements[0] > 0.2;
                    }
                }

                public double Pitch(int index)
                {
                    // Valid indices are 0 to NumChars - 1; anything else throws ArgumentException.
                    if (index < 0 || index >= NumChars) {
                        throw new ArgumentException("index");
                    }

                    // Pitch is the advance width scaled by 0.01 minus the glyph's own size, times
                    // the font size; e.g. width 60, char size 0.5 and font size 12 give (0.6 -
                    // 0.5) * 12 = 1.2 of extra space after that character.
                    double pitch = mTextObject.Text.Widths[index] * 0.01 - mPdfRun.CharSizes[index];
                    return pitch * FontSize;
                }


                public double FontSize {
                    get {
                        // The value is cached once it is positive; a zero result is recomputed on
                        // each read.
                        if (mFontSize > 0) {
                            return mFontSize;
                        }

                        // The font size is the length of a vertical unit vector mapped through the
                        // matrix; e.g. a matrix that scales by 12 yields 12.
                        mFontSize = MappedDistance(1, true);
                        return mFontSize;
                    }
                }

                public double SpaceWidth {
                    get {
                        return Font.SpaceWidth * FontSize;
                    }
                }

                public double MissingGlyphWidth {
                    get {
                        return Font.MissingGlyphWidth * FontSize;
                    }
                }

                public Style Style {
                    get {
                        return mStyle;
                    }
                }

                public PdfFont Font {
                    get {
                        return mStyle.Font;
                    }
                }

                /// <summary>
                /// Maps a distance along one axis through the run's matrix, giving its length in
                /// page space.
                /// </summary>
                private double MappedDistance(double inVal, bool vertical)
                {
                    if (!vertical) {
                        return mMatrix.MappedDistance(inVal, 0);
                    } else {
                        return mMatrix.MappedDistance(0, inVal);
                    }
                }

                #endregion

                #region Private Members

                private TextObject mTextObject;
                private Style mStyle;
                private PdfTextRun mPdfRun;
                private XRect mRect;
                private XTransform mMatrix;
                private double mTotalWidth;
                private double mTotalCharSize;
                private double mFlipHeight;
                private double mFontSize;

                #endregion
            }

            private TextRun[] mRuns;
            private TextDrawing[] mDrawings;
            private PdfLine mPdfLine;
            private WordParagraph mParagraph;

            private double mDescender;
            private double mAscender;
            private double mDescent;
            private double mAscent;
            private double mLineGap;
            private double mFontSize;
            private double mBaselineDistance;

            private double mLeft;
            private double mRight;
            private double mBase;
            private double mBottom;
            private double mTop;

            #endregion


        }

        /// <summary>
        /// Formatting for a run or a whole paragraph: a text run's style, or a fresh exporter style
        /// when there is no run.
        /// </summary>
        private sealed class Format
        {
            public Format(Line.TextRun inTextRun, WordExporter inExporter)
            {
                if (inTextRun != null) {
                    mTextRun = inTextRun;
                    mStyle = mTextRun.Style;
                } else {
                    mStyle = inExporter.AddStyle();
                }
            }

            /// <summary>
            /// Two formats are equal when their styles have the same hash; the argument is cast
            /// directly, so it must be a Format.
            /// </summary>
            public override bool Equals(object obj)
            {
                Format f = (Format)obj;
                return mStyle.Hash == f.mStyle.Hash;
            }

            public override int GetHashCode()
            {
                return mStyle.GetHashCode();
            }

            #region Public Properties

            public string Color {
                get {
                    // Fill colour is used when there is no run or the run is filled; outline-only
                    // text reports its stroke colour.
                    if (mTextRun == null || mTextRun.RenderingMode.IsFill) {
                        return TextUtils.MakeString(mStyle.Fill);
                    }

                    return TextUtils.MakeString(mStyle.Stroke);
                }
            }

            public string FontName {
                get {
                    return FontTable.FontNameInUse(mStyle.Font);
                }
            }

            public double FontSize {
                get {
                    // A format without a run reports font size 1.0.
                    if (mTextRun == null) {
                        return 1.0;
                    }
                    return mTextRun.FontSize;
                }
            }

            public Line.TextRun TextRun {
                get {
                    return mTextRun;
                }
            }

            #endregion

            #region Private Members

            private Line.TextRun mTextRun;
            private Style mStyle;

            #endregion
        }

        /// <summary>
        /// Sets only the exporter and layout; lines, the source paragraph and the format stay
        /// unset, so Fixed is false.
        /// </summary>
        public WordParagraph(WordExporter inExporter, PdfPageLayout inPdfPageLayout)
        {
            mExporter = inExporter;
            mPdfPageLayout = inPdfPageLayout;
        }

        public WordParagraph(WordExporter inExporter, PdfParagraph inPdfPar, PdfPageLayout inPdfPageLayout)
        {
            mExporter = inExporter;
            mPdfPar = inPdfPar;
            mPdfPageLayout = inPdfPageLayout;
            mLines = new Line[inPdfPar.TextLines.Length];

            for (int count = 0; count < mLines.Length; count++) {
                mLines[count] = new Line(inPdfPar.TextLines[count], this);
            }

            // Takes the first run of the first line when there is one; otherwise Format asks the
            // exporter for a new style.
            mFormat = new Format(mLines.Length > 0 ? (mLines[0].TextRuns != null && mLines[0].TextRuns.Length > 0 ? mLines[0].TextRuns[0] : null) : null, mExporter);
        }

        public void Dispose()
        {
            // Disposes each line, which in turn disposes its runs' transforms and rectangles.
            Deserializable.DisposeOfArray(mLines);
        }

        #region Public Methods

        /// <summary>
        /// The order matters: AddSpaceBefore sets the space already covered by spacer paragraphs
        /// before AddVerticalPositioning subtracts it, AddVerticalPositioning sets the trailing
        /// spacer space that AddSpaceAfter emits, and AddTabs fills the tab table that AddTextRuns
        /// looks up.
        /// </summary>
        public bool Serialize(OpenXmlFactory factory, ref PageContext context)
        {
            // Spacer paragraphs go into the body before this paragraph's own w:p is created, so
            // they come first in document order.
            AddSpaceBefore(factory, ref context);
            CreateParagraphElements(factory);

            AddVerticalPositioning(factory);
            AddHorizontalPositioning(factory, mParPr, Fixed);
            AddTabs(factory);
            AddFormat(factory);

            AddTextRuns(factory, ref context);
            AddSpaceAfter(factory, ref context);
            return true;
        }

        public void CreateParagraphElements(OpenXmlFactory factory)
        {
            // Creates the paragraph and its properties element; every later step appends into
            // these two elements.
            mPar = factory.NewElement(Document, Body, factory.NewParam("w:p"));
            mParPr = factory.NewElement(Document, mPar, factory.NewParam("w:pPr"));

            // we want to position the left/top of the par based on box left/right
            if (Fixed) {
                // Fixed paragraphs are placed absolutely by frame properties, which is why the
                // spacing steps skip them.
                AddFramePr(factory, mParPr, Left, Top, Width, Height);
            }
        }

        private void AddEmptyParagraph(OpenXmlFactory factory, ref PageContext context, double inHeihgt)
        {
            // Each spacer paragraph remembers its properties element, so LastParPr can return the
            // last spacer written after this paragraph.
            XmlElement emptyPar = factory.NewElement(Document, Body, factory.NewParam("w:p"));
            mLastEmptyParPr = factory.NewElement(Document, emptyPar, factory.NewParam("w:pPr"));

            AddParProperties(factory, ref context, emptyPar, mLastEmptyParPr, inHeihgt, Fixed, true);
        }

        private void AddParProperties(OpenXmlFactory factory, ref PageContext context, XmlElement inPar, XmlElement inParPr, double inHeight, bool inFixed, bool inBreakNeeded)
        {
            // Turns off automatic spacing between scripts and right-indent adjustment, then sets
            // zero before/after spacing with an exact line height given in twips.
            factory.NewElementWithAttributes(Document, inParPr, factory.NewParam("w:autoSpaceDE"), factory.NewParam("w:val", "0"));
            factory.NewElementWithAttributes(Document, inParPr, factory.NewParam("w:autoSpaceDN"), factory.NewParam("w:val", "0"));
            factory.NewElementWithAttributes(Document, inParPr, factory.NewParam("w:adjustRightInd"), factory.NewParam("w:val", "0"));
            factory.NewElementWithAttributes(Document, inParPr, factory.NewParam("w:spacing"), factory.NewParam("w:before", "0"), 
                factory.NewParam("w:after", "0"), factory.NewParam("w:line", TextUtils.MakeString(WordCoords.ToTwipsU(inHeight))), 
                factory.NewParam("w:lineRule", "exact"));

            // The spacer's paragraph mark carries the paragraph format, so its font size matches
            // the text around it.
            AddFormatMarkup(factory, inParPr, mFormat);

            AddHorizontalPositioning(factory, inParPr, inFixed);

            // Only spacer paragraphs ask for a break; the break goes into the first spacer of the
            // first paragraph in a column, ahead of the text.
            if (inBreakNeeded && ColumnBreakNeeded) {
                AddColumnBreak(factory, ref context, inPar);
            }
        }

        private void AddFramePr(OpenXmlFactory factory, XmlElement inParPr, double left, double top, double width, double height)
        {
            // The frame is anchored to the page with no wrapping and an exact height; 10 is added
            // to the width before it is converted to twips.
            factory.NewElementWithAttributes(Document, inParPr, factory.NewParam("w:framePr"), 
                factory.NewParam("w:w", TextUtils.MakeString(WordCoords.ToTwipsU(width + 10))),
                factory.NewParam("w:h", TextUtils.MakeString(WordCoords.ToTwipsU(height))), 
                factory.NewParam("w:hRule", "exact"), 
                factory.NewParam("w:wrap", "none"), 
                factory.NewParam("w:vAnchor", "page"), 
                factory.NewParam("w:hAnchor", "page"),
                factory.NewParam("w:x", TextUtils.MakeString(WordCoords.ToTwipsU(left))), 
                factory.NewParam("w:y", TextUtils.MakeString(WordCoords.ToTwipsU(top))));
        }

        private void AddTabs(OpenXmlFactory factory)
        {
            // use this routine to work out where any large space
            // that aren't char spaces, are to aid in creating tabs

            for (int lineCount = 0; lineCount < mLines.Length; lineCount++) {
                Line line = mLines[lineCount];
                if (line.TextRuns == null) {
                    continue;
                }

                // Compares each run with the one before it; the first run of a line never produces
                // a tab stop.
                for (int charCount = 1; charCount < line.TextRuns.Length; charCount++) {
                    Line.TextRun lastRun = line.TextRuns[charCount - 1];
                    Line.TextRun thisRun = line.TextRuns[charCount];

                    // Horizontal gap between the end of the previous run and the start of this
                    // one.
                    double space = thisRun.Left - lastRun.Right;

                    // The threshold is four space widths, using this run's space width or else the
                    // previous run's; e.g. a space width of 3 and a gap of 15 exceed 12, so a stop
                    // is recorded.
                    double charSpace = (thisRun.SpaceWidth > 0 ? thisRun.SpaceWidth : lastRun.SpaceWidth);
                    // When neither run has a space width, any gap wider than MinTabDistance counts
                    // as a tab.
                    if (space > (charSpace == 0 ? MinTabDistance : 4 * charSpace)) {
                        // Stops are keyed by the run's left edge in twips, so runs from different
                        // lines at the same position share one stop.
                        ulong log = WordCoords.ToTwipsU(thisRun.Left);

                        if (!mTabs.ContainsKey(log)) {
                            mTabs.Add(log, 1);
                        } else {
                            mTabs[log]++;
                        }
                    }
                }
            }

            if (mTabs.Count == 0) {
                return;
            }

            XmlElement tabs = factory.NewElement(Document, mParPr, factory.NewParam("w:tabs"));
            // The tab positions are converted relative to the left edge of the paragraph's column.
            PdfBox page = mExporter.WordPage.Columns[mPdfPar.Column];

            // The sorted dictionary yields keys in ascending order, so the stops are written left
            // to right.
            foreach (ulong val in mTabs.Keys) {
                factory.NewElementWithAttributes(Document, tabs, factory.NewParam("w:tab"), factory.NewParam("w:val", "left"), 
                    factory.NewParam("w:pos", TextUtils.MakeString(val - WordCoords.ToTwipsU(page.Left))));
            }
        }

        /// <summary>
        /// Gap in page units used as the tab threshold when no space width is available.
        /// </summary>
        private const double MinTabDistance = 18;

        private void AddTextRuns(OpenXmlFactory factory, ref PageContext context)
        {
            // The column break run goes at the start of the paragraph, before any text.
            if (ColumnBreakNeeded) {
                AddColumnBreak(factory, ref context, mPar);
            }

            for (int lineCount = 0; lineCount < mLines.Length; lineCount++) {
                // write floating TextDrawings separately
                Line line = mLines[lineCount];
                // Drawings are written before the line's text runs; fixed ones each get their own
                // framed paragraph.
                if (line.Drawings != null) {
                    foreach (Line.TextDrawing drawing in line.Drawings) {
                        AddDrawingRun(factory, ref context, drawing, mPar);
                    }
                }

                // scale and gather the characters for the line
                // this is so the embedded characters line up with pdf
                // we don't really need to do columns as well as it just shifts
                // the characters over
                double lastXPos = line.Left;

                // Lines without text runs contribute only their drawings.
                if (line.TextRuns == null) {
                    continue;
                }
                
                // Entries for skipped runs stay null; the space-filling step below falls back to
                // the current run's format when the chosen one is null.
                Format[] runFormats = new Format[line.TextRuns.Length];
                for (int charCount = 0; charCount < line.TextRuns.Length; charCount++) {
                    Line.TextRun run = line.TextRuns[charCount];

                    // Runs that would not show are skipped entirely: invisible mode, fill-only
                    // text with zero fill alpha, or outline-only text with zero stroke alpha.
                    if (run.RenderingMode.IsInvisible) {
                        continue;
                    }

                    if (run.RenderingMode.IsFill && !run.RenderingMode.IsOutline && run.Style.Fill.A == 0) {
                        continue;
                    }

                    if (!run.RenderingMode.IsFill && run.RenderingMode.IsOutline && run.Style.Stroke.A == 0) {
                        continue;
                    }

                    // text run may have to adjust its vertical position if the line height
                    // is greater then the font size
                    double vertPos = line.Base - run.Base;

                    runFormats[charCount] = new Format(run, mExporter);

                    // Chooses whose space width measures gaps: this run if its font has one, else
                    // the previous run if it does, else -1, in which case the missing-glyph width
                    // is used.
                    int checkSpaceIndex = run.Font.SpaceWidth > 0 ? charCount : (charCount > 0 && line.TextRuns[charCount - 1].SpaceWidth > 0 ? charCount - 1 : -1);
                    double spaceWidth = checkSpaceIndex >= 0 ? line.TextRuns[checkSpaceIndex].SpaceWidth : line.TextRuns[charCount].MissingGlyphWidth;

                    // The gap is measured from the right edge of the last written run, or from the
                    // line's left edge for the first one.
                    double space = run.Left - lastXPos;
                    ulong logicalLeft = WordCoords.ToTwipsU(lastXPos);
                    ulong logicalRight = WordCoords.ToTwipsU(run.Left);

                    // When this run starts on a recorded tab stop, the gap is written as tab
                    // characters instead of spaces.
                    if (mTabs.ContainsKey(logicalRight)) {
                        // Emits one tab for each stop after the previous run's end up to and
                        // including this run's stop; e.g. stops at 1440 and 2880 twips, a previous
                        // end at 1000 and this run at 2880 give two tabs.
                        foreach (ulong log in mTabs.Keys) {
                            double log1 = log;
                            if (log1 > logicalLeft) {
                                AddTextRun(factory, mPar, runFormats[charCount], null, 0, 0, true);
                            }

                            if (log1 == logicalRight) {
                                break;
                            }
                        }
                    } else {
                        // Otherwise a gap wider than half a space becomes spaces; e.g. a gap of 10
                        // and a space width of 3 give 3 spaces, with (10 - 9) / 3 ≈ 0.33 of extra
                        // pitch spread over each.
                        if (spaceWidth > 0 && space > spaceWidth / 2) {
                            int chars = (int)Math.Round(space / spaceWidth, 0);
                            if (chars > 0) {
                                StringBuilder sb = new StringBuilder(chars);
                                double extraPitch = (space - chars * spaceWidth) / chars;

                                while (chars-- > 0) {
                                    sb.Append(' ');
                                }

                                AddTextRun(factory, mPar, runFormats[checkSpaceIndex >= 0 && runFormats[checkSpaceIndex] != null ? checkSpaceIndex : charCount], sb.ToString(), extraPitch, 0, false);
                            }
                        }
                    }

                    // Builds the run's text while collecting the difference between PDF advances
                    // and whole spaces, then applies the average as character spacing.
                    if (run.Text.Length > 0) {
                        double totalPitch = 0;

                        // we have to account for pitch as we drop the tabs
                        // we are also keen to maintain logical position so
                        // use the spaceWidth over 2 to determine how many char are moved 
                        // buffer the pitch and apply it when we have all the characters
                        StringBuilder textRunText = new StringBuilder(run.Text.Length);
                        for (int text = 0; text < run.Text.Length; text++) {
                            double pitch = run.Pitch(text);

                            // ignore tabs as msword runs will have their sizes adjusted by the tab charSize 
                            if (run.Text[text] == '\t') {
                                // A tab character is left out of the text, and its own size is
                                // added to the pitch so the following characters keep their
                                // position.
                                pitch += run.CharSize(text);
                                // space run height is suspect - if we don't present it msword ignores this fixed space
                            } else textRunText.Append(run.Text[text]);

                            // chop words up at end of line in order to handle growing embedded fonts in msword
                            if (text == run.Text.Length - 1 && charCount < line.TextRuns.Length - 1) {
                                // On the last character, an overlap with the next run makes dif
                                // negative, and adding it tightens the spacing so the next run
                                // starts in place.
                                double dif = line.TextRuns[charCount + 1].Left - run.Right;
                                if (dif < 0) {
                                    pitch += dif;
                                }
                            }


                            // Extra pitch larger than half a space is written as real spaces; e.g.
                            // a pitch of 7 with a space width of 3 adds 2 spaces and leaves 1 as
                            // spacing.
                            if (run.SpaceWidth > 0 && pitch > run.SpaceWidth / 2) {
                                int numSpaces = (int)Math.Round(pitch / run.SpaceWidth, 0);
                                totalPitch += pitch - run.SpaceWidth * numSpaces;
                                while (numSpaces-- > 0) {
                                    textRunText.Append(' ');
                                }
                            } else {
                                totalPitch += pitch;
                            }
                        }

                        // The collected pitch is spread evenly over every character written; e.g.
                        // a total of 1.2 over 6 characters gives 0.2 each.
                        totalPitch /= textRunText.Length;

                        AddTextRun(factory, mPar, runFormats[charCount], textRunText.ToString(), totalPitch, vertPos, false);
                    }

                    // Only written runs advance the position, so a skipped run's area ends up
                    // inside the next gap.
                    lastXPos = run.Right;

                    // Adds a line break after the last run of every line except the last, so the
                    // PDF line wraps are kept.
                    if (charCount == line.TextRuns.Length - 1 && lineCount < mPdfPar.TextLines.Length - 1) {
                        // end of line mark (based on linewrap logic)
                        factory.NewElementWithValue(Document, mPar, factory.NewParam("w:br"), factory.NewParam("w:t"));
                    }
                }
            }
        }

        private void AddDrawingRun(OpenXmlFactory factory, ref PageContext context, Line.TextDrawing inDrawing, XmlElement inPar)
        {
            // A fixed drawing gets its own framed paragraph in the body with a zero exact line
            // height; otherwise the drawing run goes into the given paragraph.
            if (inDrawing.UseFixedPar) {
                inPar = factory.NewElement(Document, Body, factory.NewParam("w:p"));
                XmlElement parPr = factory.NewElement(Document, inPar, factory.NewParam("w:pPr"));

                AddFramePr(factory, parPr, inDrawing.Left, inDrawing.Top, inDrawing.Width, inDrawing.Height);
                AddParProperties(factory, ref context, inPar, parPr, 0, true, false);
            }

            XmlElement run = factory.NewElement(Document, inPar, factory.NewParam("w:r"));
            XmlElement runFormat = factory.NewElement(Document, run, factory.NewParam("w:rPr"));

            // Marks the run to skip proofing.
            factory.NewElement(Document, runFormat, factory.NewParam("w:noProof"));

            inDrawing.Serialize(run);
        }

        private XmlElement AddTextRun(OpenXmlFactory factory, XmlElement inPar, Format inRunFormat, string inText, double inPitch, double inVertPos, bool inAddTab)
        {
            // An empty string writes nothing and returns null; null text instead yields a run with
            // only formatting, a tab or nothing.
            if (inText != null && inText.Length == 0) {
                return null;
            }

            XmlElement run = factory.NewElement(Document, inPar, factory.NewParam("w:r"));

            if (inRunFormat != null) {
                XmlElement runFormat = AddRunFormat(factory, run, inRunFormat);

                if (inPitch != 0) {
                    // Pitch becomes character spacing in twips and is left out when it rounds to
                    // zero.
                    long pitch = WordCoords.ToTwips(inPitch);
                    if (pitch != 0) {
                        factory.NewElementWithAttributes(Document, runFormat, factory.NewParam("w:spacing"), 
                            factory.NewParam("w:val", TextUtils.MakeString(pitch)));
                    }
                }

                if (inRunFormat.TextRun != null && inRunFormat.TextRun.HorizScaling != 1.0) {
                    // Horizontal scaling is written as a percentage; e.g. 0.8 becomes 80.
                    factory.NewElementWithAttributes(Document, runFormat, factory.NewParam("w:w"), 
                        factory.NewParam("w:val",TextUtils.MakeString(inRunFormat.TextRun.HorizScaling * 100)));
                }

                if (inVertPos != 0) {
                    // The vertical offset is written in half points as the run's position.
                    factory.NewElementWithAttributes(Document, runFormat, factory.NewParam("w:position"), 
                        factory.NewParam("w:val",TextUtils.MakeString(WordCoords.ToHalfPts(inVertPos))));
                }

                // Outline mode is set only for text that is stroked but not filled.
                if (inRunFormat.TextRun != null && inRunFormat.TextRun.RenderingMode.IsOutline && 
                    !inRunFormat.TextRun.RenderingMode.IsFill) {
                    factory.NewElementWithAttributes(Document, runFormat, factory.NewParam("w:outline"), 
                        factory.NewParam("w:val","1"));
                }

                if (inRunFormat.TextRun != null && inRunFormat.TextRun.ItalicTransform) {
                    factory.NewElementWithAttributes(Document, runFormat, factory.NewParam("w:i"), 
                        factory.NewParam("w:val","true"));
                    factory.NewElementWithAttributes(Document, runFormat, factory.NewParam("w:iCs"), 
                        factory.NewParam("w:val","true"));
                }
            }

            if (inText != null) {
                // Text is adjusted for the font before being written.
                inText = VetText(inText, inRunFormat);
                XmlElement charRuns = factory.NewElementWithValue(Document, run, factory.NewParam("w:t"), factory.NewParam("w:t", inText));

                // Text that is empty or contains spaces, newlines or tabs gets
                // xml:space="preserve" so the whitespace survives in the document.
                if (inText.Length == 0 || inText.Contains(" ") || inText.Contains("\n") || inText.Contains("\t")) {
                    // fix whitespace tag
                    // http://msdn.microsoft.com/en-us/library/ms256077.aspx
                    charRuns.SetAttributeNode(factory.NewAttribute(Document, "space", "http://www.w3.org/XML/1998/namespace", "preserve"));
                }
            } else if (inAddTab) {
                factory.NewElement(Document, run, factory.NewParam("w:tab"));
            }

            return run;
        }

        private string VetText(string inText, Format inRunFormat)
        {
            // For the Symbol font, including subset names containing "+Symbol", the bullet
            // character is replaced by a middle dot.
            if (inRunFormat.FontName == "Symbol" || inRunFormat.FontName.Contains("+Symbol")) {
                // replace bullet with simple center dot
                inText = inText.Replace('•', '·');
            }

            return inText;
        }

        private void AddSpaceBefore(OpenXmlFactory factory, ref PageContext context)
        {
            // only need spacing for non-fixed pars - left and top are controlled by frame pr
            if (Fixed) {
                return;
            }

            // use empty pars to get space before
            // if the space is greater than line height we sue more than one par
            // use separate pars as we want to preserve spacing if a par is split over a page
            double space = Math.Max(0, SpaceBefore);

            if (space > 0) {
                // The space is split into whole line heights, with the remainder added to the last
                // spacer; e.g. space 30 and line height 12 give spacers of 12 and 18. When the
                // space is no larger than one line, a single spacer of exactly that space is
                // written.
                int parRequired = space > LineHeight ? (int)(space / LineHeight) : 1;
                double remainder = (space > LineHeight ? space % LineHeight : space - LineHeight);

                for (int count = 0; count < parRequired; count++) {
                    AddEmptyParagraph(factory, ref context, count == parRequired-1 ? LineHeight + remainder : LineHeight);
                }

                // Records the space already covered so AddVerticalPositioning puts only what is
                // left into w:before, then clears the spacer reference so LastParPr falls back to
                // this paragraph.
                mEmptyParSpaceTop = space;
                mLastEmptyParPr = null;
            }
        }

        private void AddSpaceAfter(OpenXmlFactory factory, ref PageContext context)
        {
            // only need spacing for non-fixed pars - left and top are controlled by frame pr
            if (Fixed || IsLastParagraph) {
                return;
            }

            if (mEmptyParSpaceBottom > 0) {
                // Uses the same split as the space before: whole line heights, with the remainder
                // added to the last spacer.
                int lineFeeds = mEmptyParSpaceBottom > LineHeight ? (int)(mEmptyParSpaceBottom / LineHeight) : 1;
                double remainder = (mEmptyParSpaceBottom > LineHeight ? mEmptyParSpaceBottom % LineHeight : mEmptyParSpaceBottom - LineHeight);

                for (int count = 0; count < lineFeeds; count++) {
                    AddEmptyParagraph(factory, ref context, count == lineFeeds - 1 ? LineHeight + remainder :LineHeight);
                }
            }
        }

        #endregion

        #region Private Properties

        private bool ColumnBreakNeeded {
            get {
                // A column break is needed once, by the first non-fixed paragraph of any column
                // past the first.
                return !Fixed && IsFirstParagraph && mPdfPar.Column > 0 && !mColumnBreakAdded;
            }
        }

        #endregion

        private void AddColumnBreak(OpenXmlFactory factory, ref PageContext context, XmlElement inPar)
        {
            if (mColumnBreakAdded) {
                return;
            }

            // The breaks go into a run with no text that carries only the paragraph format.
            XmlElement run = AddTextRun(factory, inPar, mFormat, null, 0, 0, false);

            // The loop uses the shared page count, so breaks already written on the page are not
            // repeated; e.g. a count of 0 and column 2 write two breaks and leave the count at 2.
            while (context.ColumnBreakCount < mPdfPar.Column) {
                factory.NewElementWithAttributes(Document, run, factory.NewParam("w:br"), 
                    factory.NewParam("w:type", "column"));
                context.ColumnBreakCount++;
            }

            mColumnBreakAdded = true;
        }

        private void AddVerticalPositioning(OpenXmlFactory factory)
        {
            factory.NewElementWithAttributes(Document, mParPr, factory.NewParam("w:autoSpaceDE"), factory.NewParam("w:val", "0"));
            factory.NewElementWithAttributes(Document, mParPr, factory.NewParam("w:autoSpaceDN"), factory.NewParam("w:val", "0"));
            factory.NewElementWithAttributes(Document, mParPr, factory.NewParam("w:adjustRightInd"), factory.NewParam("w:val", "0"));
            XmlElement spacing = factory.NewElement(Document, mParPr, factory.NewParam("w:spacing"));

            // Fixed paragraphs get only the exact line height; before and after spacing is left to
            // the frame.
            if (!Fixed) {
                // The space after is clamped to 0 and is 0 for the last paragraph; the space
                // before drops what the spacer paragraphs already cover.
                double after = IsLastParagraph ? 0 : Math.Max(0, SpaceAfter);
                double before = Math.Max(0, SpaceBefore - mEmptyParSpaceTop);

                // A space after larger than one line is moved to spacer paragraphs, and 0 is
                // written here instead.
                if (after > LineHeight) {
                    mEmptyParSpaceBottom = after;
                    after = 0;
                }

                spacing.SetAttributeNode(factory.NewAttribute(Document, "w:before", TextUtils.MakeString(WordCoords.ToTwipsU(before))));
                spacing.SetAttributeNode(factory.NewAttribute(Document, "w:after", TextUtils.MakeString(WordCoords.ToTwipsU(after))));
            }

            // The exact line rule forces each line to the measured average line height.
            spacing.SetAttributeNode(factory.NewAttribute(Document, "w:line", TextUtils.MakeString(WordCoords.ToTwips(LineHeight))));
            spacing.SetAttributeNode(factory.NewAttribute(Document, "w:lineRule", "exact"));
        }

        private void AddHorizontalPositioning(OpenXmlFactory factory, XmlElement inParPr, bool inFixed)
        {
            // Fixed paragraphs are placed by their frame and only get left alignment; others are
            // indented from their column's left edge.
            if (inFixed) {
                AddAlignment(factory, inParPr, PdfParagraph.AlignmentType.AlignmentLeft);
                return;
            }

            PdfBox page = mExporter.WordPage.Columns[mPdfPar.Column];
            double left = Left - page.Left;

            factory.NewElementWithAttributes(Document, inParPr, factory.NewParam("w:ind"), 
                factory.NewParam("w:left", TextUtils.MakeString(WordCoords.ToTwips(left))));

            AddAlignment(factory, inParPr, PdfParagraph.AlignmentType.AlignmentLeft);
        }

        private void AddAlignment(OpenXmlFactory factory, XmlElement inParPr, PdfParagraph.AlignmentType inAlignment)
        {
            // AlignmentNone writes no justification element; an unlisted value writes w:jc with no
            // value.
            if (inAlignment == PdfParagraph.AlignmentType.AlignmentNone) {
                return;
            }

            XmlElement jc = factory.NewElement(Document, inParPr, factory.NewParam("w:jc"));
            switch (inAlignment) {
                default: 
                    break;

                case PdfParagraph.AlignmentType.AlignmentLeft:  
                    jc.SetAttributeNode(factory.NewAttribute(Document, "w:val", "left"));
                    break;

                case PdfParagraph.AlignmentType.AlignmentRight: 
                    jc.SetAttributeNode(factory.NewAttribute(Document, "w:val", "right"));
                    break;

                case PdfParagraph.AlignmentType.AlignmentCentered:              
                    jc.SetAttributeNode(factory.NewAttribute(Document, "w:val", "center"));
                    break;

                case PdfParagraph.AlignmentType.AlignmentJustified:             
                    jc.SetAttributeNode(factory.NewAttribute(Document, "w:val", "both"));
                    break;
            }
        }

        private void AddFormat(OpenXmlFactory factory)
        {
            // use first char of first line to derive subsequent formatting as
            // subsequestly chars can have different colors etc due to misdetection
            if (mLines.Length == 0 || mLines[0].TextRuns == null || mLines[0].TextRuns.Length == 0) {
                return;
            }

            AddFormatMarkup(factory, mParPr, mFormat);
        }

        private XmlElement AddRunFormat(OpenXmlFactory factory, XmlElement inRun, Format inRunFormat)
        {
            return AddFormatMarkup(factory, inRun, inRunFormat);
        }

        /// <summary>
        /// Appends a run-properties element under the parent: on a run it formats that run, and on
        /// a paragraph's properties it formats the paragraph mark. A null format leaves the element
        /// empty.
        /// </summary>
        private XmlElement AddFormatMarkup(OpenXmlFactory factory, XmlElement inParent, Format inFormat)
        {
            XmlElement runFormat = factory.NewElement(Document, inParent, factory.NewParam("w:rPr"));

            if (inFormat == null) {
                return runFormat;
            }

            factory.NewElementWithAttributes(Document, runFormat, factory.NewParam("w:rFonts"), factory.NewParam("w:ascii", inFormat.FontName), 
                factory.NewParam("w:hAnsi", inFormat.FontName), factory.NewParam("w:cs", inFormat.FontName));

            factory.NewElementWithAttributes(Document, runFormat, factory.NewParam("w:color"), 
                factory.NewParam("w:val", inFormat.Color));


            // The font size is written in half points for both plain and complex-script text.
            long fontSize = WordCoords.ToHalfPts(inFormat.FontSize);
            factory.NewElementWithAttributes(Document, runFormat, factory.NewParam("w:sz"), 
                factory.NewParam("w:val", TextUtils.MakeString(fontSize)));
            factory.NewElementWithAttributes(Document, runFormat, factory.NewParam("w:szCs"), 
                factory.NewParam("w:val", TextUtils.MakeString(fontSize)));

            // Bold and italic are written only when the font is marked as substituted.
            if (inFormat.TextRun != null && inFormat.TextRun.Font.Bold && inFormat.TextRun.Font.IsSubstituted) {
                factory.NewElementWithAttributes(Document, runFormat, factory.NewParam("w:b"), 
                    factory.NewParam("w:val", "true"));
                factory.NewElementWithAttributes(Document, runFormat, factory.NewParam("w:bCs"), 
                    factory.NewParam("w:val", "true"));
            }

            if (inFormat.TextRun != null && inFormat.TextRun.Font.Italic && inFormat.TextRun.Font.IsSubstituted) {
                factory.NewElementWithAttributes(Document, runFormat, factory.NewParam("w:i"), 
                    factory.NewParam("w:val", "true"));
                factory.NewElementWithAttributes(Document, runFormat, factory.NewParam("w:iCs"), 
                    factory.NewParam("w:val", "true"));
            }

            return runFormat;
        }

        #region Public Properties

        public XmlElement ParPr {
            get {
                return mParPr;
            }
        }

        private bool IsLastParagraph {
            get {
                return Next == null;
            }
        }

        private bool IsFirstParagraph {
            get {
                return Previous == null;
            }
        }

        public double Top {
            get {
                // An empty paragraph reports 0 for its top.
                Line line = mLines.Length > 0 ? mLines[0] : null;
                return line != null ? line.Top : 0;
            }
        }

        public double Bottom {
            get {
                Line line = mLines.Length > 0 ? mLines[mLines.Length - 1] : null;
                // The bottom includes any trailing spacer space, so a following layout step sees
                // the full extent.
                return line != null ? line.Bottom + mEmptyParSpaceBottom : mEmptyParSpaceBottom;
            }
        }

        public double Left {
            get {
                // Starts from the page width and takes the smallest line left edge; a paragraph
                // with no lines therefore reports the page width.
                double left = mExporter.WordPage.Width;
                foreach (Line line in mLines) {
                    if (left > line.Left) {
                        left = line.Left;
                    }
                }
                return left;
            }
        }

        public double Right {
            get {
                double right = 0;
                foreach (Line line in mLines) {
                    if (right < line.Right) {
                        right = line.Right;
                    }
                }
                return right;
            }
        }

        public double Width {
            get {
                double left = mExporter.WordPage.Width;
                double right = 0;

                foreach (Line line in mLines) {
                    if (left > line.Left) {
                        left = line.Left;
                    }
                    if (right < line.Right) {
                        right = line.Right;
                    }
                }

                return right - left;
            }
        }

        public double Height {
            get {
                // The height is the average line height times the number of lines, which equals
                // the span from the first line's top to the last line's bottom.
                return LineHeight * mLines.Length;
            }
        }

        public int Column {
            get {
                return mPdfPar.Column;
            }
        }

        private double SpaceBefore {
            get {
                // if Previous is null we are the first par in the column
                return Previous == null ? Top - mExporter.WordPage.MarginTop : 0;
            }
        }

        private double SpaceAfter {
            get {
                // if Next is null we are last par in the column - pad to the bottom of page
                Line lastLine = mLines.Length > 0 ? mLines[mLines.Length - 1] : null;
                double baseline = lastLine != null ? lastLine.Bottom : 0;
                // The gap runs to the next paragraph's top, or for the last one to the page height
                // minus the bottom margin.
                return Next != null ? Next.Top - baseline : Page.Height - baseline - mExporter.WordPage.MarginBottom;
            }
        }

        public double LineHeight {
            get {
                if (mLines.Length == 0) {
                    return 0;
                }

                double bottom = mLines[mLines.Length - 1].Bottom;
                double top = mLines[0].Top;

                // The average line pitch over the paragraph; e.g. top 100, bottom 148 and 4 lines
                // give 12. It is 0 with no lines.
                return (bottom - top) / mLines.Length;
            }
        }

        public bool Fixed {
            get {
                return mPdfPar != null && mPdfPar.Fixed;
            }
        }

        public XmlElement LastParPr {
            get {
                // we need this because we add extra paragraphs
                return mLastEmptyParPr != null ? mLastEmptyParPr : ParPr;
            }
        }

        public WordParagraph Previous {
            get {
                return mPrevious;
            }
            set {
                mPrevious = value;
            }
        }

        public WordParagraph Next {
            get {
                return mNext;
            }
            set {
                mNext = value;
            }
        }

        private XmlDocument Document {
            get {
                return mExporter.Document;
            }
        }

        private WordPage Page {
            get {
                return mExporter.WordPage;
            }
        }

        private WordExporter Exporter {
            get {
                return mExporter;
            }
        }

        private XmlElement Body {
            get {
                return mExporter.Body;
            }
        }

        #endregion

        #region Private Members 

        private WordExporter mExporter;
        private XmlElement mPar;
        private XmlElement mParPr;
        private XmlElement mLastEmptyParPr;

        private PdfParagraph mPdfPar;
        private Format mFormat;
        private PdfPageLayout mPdfPageLayout;
        private Line[] mLines;
        private WordParagraph mPrevious;
        private WordParagraph mNext;

        /// <summary>
        /// Tab stops keyed by left edge in twips and kept sorted, with how many runs start at each;
        /// filled by AddTabs and read by AddTextRuns.
        /// </summary>
        SortedDictionary<ulong, int> mTabs = new SortedDictionary<ulong, int>();
        /// <summary>
        /// Space before already covered by leading spacer paragraphs.
        /// </summary>
        private double mEmptyParSpaceTop;
        /// <summary>
        /// Space after moved out of w:after into trailing spacer paragraphs; it is also added to
        /// Bottom.
        /// </summary>
        private double mEmptyParSpaceBottom;
        /// <summary>
        /// Set once the column break is written so neither AddParProperties nor AddTextRuns adds it
        /// a second time.
        /// </summary>
        private bool mColumnBreakAdded;

        #endregion
    }
}
