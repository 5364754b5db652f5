/*
 * Builds the section settings of a Word (WordprocessingML) page from a PDF page: page size,
 * orientation, margins and columns. The constructor sets the orientation from the page rotation,
 * then the page box, then the transform from PDF space into the page. Each step reads what the one
 * before it set, and the result is passed back to the PdfPage through Update. SetLayout takes the
 * margins and columns of a detected layout. Serialize then writes them as a w:sectPr element under
 * Parent, which has to be set first. The boxes, transforms and columns are owned here and released
 * by Dispose.
 */
using WebAlvetor.ABCpdf8.Internal.Exporters.Xps.Exporter;
using WebAlvetor.ABCpdf8.Objects;
using WebAlvetor.ABCpdf8.Internal.Render;

namespace WebAlvetor.ABCpdf8.Internal.Exporters.Office
{
    internal sealed class WordPage : System.IDisposable
    {
        /// <summary>
        /// Upper limit in points on both page width and page height; larger boxes are clamped and
        /// the transform scales content to fit.
        /// </summary>
        private const double MAX_PAGE_SIZE = 1584;
        private int mPageNo;
        private bool mLandscape;
        /// <summary>
        /// Written unchanged as the w:code attribute of w:pgSz.
        /// </summary>
        private int mPrinterCode = 1;
        private System.Xml.XmlElement mParent;
        private XTransform mTransform;
        /// <summary>
        /// Copy of the resolution and clamping transform taken before the page matrix is multiplied
        /// in.
        /// </summary>
        private XTransform mExternalTransform;
        /// <summary>
        /// Replaced in SetPageBox when the page has a bleed or media box; otherwise the default
        /// instance stays.
        /// </summary>
        private WordCoords mCoords = new WordCoords();
        private PdfBox mMargins = new PdfBox();
        private PdfBox mBox = new PdfBox();
        private PdfBox[] mColumns;

        public WordPage(PdfPage inPage, int inPageNo, double resScaleX, double resScaleY)
        {
            Page docPage = inPage.DocPage;
            mPageNo = inPageNo;
            // Must be set before SetPageBox, because GetPageBox and SetTransform swap width and
            // height when the page is turned by 90 or 270 degrees.
            mLandscape = docPage.Rotation == 90 || docPage.Rotation == 270;

            XRect pageBox = SetPageBox(inPage, docPage);
            // Runs after SetPageBox because it compares the unclamped box with mBox to work out
            // the scale.
            SetTransform(inPage.Matrix, pageBox, resScaleX, resScaleY);

            inPage.Update(new PdfMatrix(mTransform), new PdfBox(mBox), new PdfBox(mMargins));
        }

        public void Dispose()
        {
            if (mMargins != null) {
                mMargins.Dispose();
            }
            if (mBox != null) {
                mBox.Dispose();
            }
            if (mTransform != null) {
                mTransform.Dispose();
            }
            if (mExternalTransform != null) {
                mExternalTransform.Dispose();
            }
            Deserializable.DisposeOfArray(mColumns);
        }

        private XRect SetPageBox(PdfPage inPage, Page docPage)
        {
            //  get box for magnification
            if (docPage.BleedBox != null) {
                // The coordinate helper is built from the bleed box height if there is one, else
                // from the media box height.
                mCoords = new WordCoords(docPage.BleedBox.Height);
            }
            else if (docPage.MediaBox != null)
            {
                mCoords = new WordCoords(docPage.MediaBox.Height);
            }

            //  set generic page box with PDF scaling and MS constraints
            XRect pdfBox = docPage.CropBox == null ? docPage.MediaBox : docPage.CropBox;
            if (pdfBox == null)
                throw new System.InvalidOperationException("Cannot extract pdf page box.");
            if (docPage.TrimBox != null)
                pdfBox.Intersect(docPage.TrimBox);
            if (docPage.ArtBox != null)
                pdfBox.Intersect(docPage.ArtBox);

            if (mBox != null)
                mBox.Dispose();
            mBox = GetPageBox(pdfBox, docPage);

            //  send back extraction box
            return pdfBox;
        }

        private PdfBox GetPageBox(XRect pdfBox, Page pdfPage)
        {
            // Returns null for a missing box or one with zero or negative size.
            if (pdfBox != null && pdfBox.Width > 0 && pdfBox.Height > 0)
            {
                double userUnit = pdfPage.UserUnit;
                double scaledWidth = pdfBox.Width * userUnit;
                double scaledHeight = pdfBox.Height * userUnit;
                // In landscape the sides are swapped. For example, a 612 x 792 box with UserUnit 1
                // and rotation 90 gives width 792 and height 612. A 2000 x 800 portrait box gives
                // width 1584 (clamped) and height 800.
                double width = System.Math.Min(MAX_PAGE_SIZE, mLandscape ? scaledHeight : scaledWidth);
                double height = System.Math.Min(MAX_PAGE_SIZE, mLandscape ? scaledWidth : scaledHeight);
                // Only the origin is scaled by UserUnit; width and height are the swapped and
                // clamped values above.
                return new PdfBox(pdfBox.Left * userUnit, pdfBox.Bottom * userUnit, width, height);
            }
            return null;
        }
        private void SetTransform(PdfMatrix pageMatrix, XRect pdfBox, double resScaleX, double resScaleY)
        {
            // Starts as a pure resolution scale with no translation.
            mTransform = new XTransform(resScaleX, 0, 0, resScaleY, 0, 0);
            //  normalise the page box size and step up resolution
            double pdfWidth = mLandscape ? pdfBox.Height : pdfBox.Width;
            double pdfHeight = mLandscape ? pdfBox.Width : pdfBox.Height;
            // Magnifies only when clamping changed the size. For the 2000 x 800 example, x is
            // scaled by 1584/2000 = 0.792 and y by 1, so the content fits the clamped page.
            if (pdfWidth != mBox.Width || pdfHeight != mBox.Height)
                mTransform.Magnify(mBox.Width / pdfWidth, mBox.Height / pdfHeight, 0, 0);

            mExternalTransform = new XTransform();
            // Taken before the page matrix is combined, so ExternalTransform holds just resolution
            // and clamping.
            mExternalTransform.SetTransform(mTransform);

            //  combine with page matrix
            mTransform.Multiply(pageMatrix.Transform);
        }

        public void SetLayout(PdfPageLayout inPageLayout)
        {
            mColumns = inPageLayout.ReleaseColumns();
            // Margins must be set before SetColumns, which places the first and last columns
            // against them.
            SetMargins(inPageLayout.MarginTop, inPageLayout.MarginBottom, inPageLayout.MarginLeft, inPageLayout.MarginRight);

            SetColumns();
        }

        private void SetMargins(double top, double bottom, double left, double right)
        {
            // Right and bottom margins are halved before rounding.
            right *= 0.5F;
            bottom *= 0.5F;
            // Each margin over 18 is rounded down to a multiple of 18 and capped at 72: top 50
            // gives 36, right 100 (halved to 50) gives 36, left 200 gives 72. A margin of 18 or
            // less leaves the existing value unchanged.
            if (top > 18)
                mMargins.Top = System.Math.Min((int)(top / 18) * 18.0, 72);
            if (left > 18)
                mMargins.Left = System.Math.Min((int)(left / 18) * 18.0, 72);
            if (right > 18)
                mMargins.Right = System.Math.Min((int)(right / 18) * 18.0, 72);
            if (bottom > 18)
                mMargins.Bottom = System.Math.Min((int)(bottom / 18) * 18.0, 72);
        }

        private void SetColumns()
        {
            if (mColumns.Length > 0)
            {
                for (int i = 0 ; i < mColumns.Length ; ++i)
                {
                    if (i == 0)
                    {
                        // The first column is moved to the top and left margins.
                        mColumns[i].Bottom = this.MarginTop;
                        mColumns[i].Left = this.MarginLeft;
                        // Every column except the last is widened by up to 3 points, but it stays
                        // at least 1 point left of the next column's Left. For example Right 200
                        // and next Left 202 gives 201.
                        if (mColumns.Length > 1)
                            mColumns[i].Right = System.Math.Min(mColumns[i + 1].Left - 1, mColumns[i].Right + 3);
                    }

                    if (i == (mColumns.Length - 1))
                    {
                        // The last column reaches to the right and bottom margins. With a single
                        // column, both this branch and the first-column branch apply to it.
                        mColumns[i].Right = this.Width - this.MarginRight;
                        mColumns[i].Top = this.Height - this.MarginBottom;
                    }

                    if (i > 0 && i < (mColumns.Length - 1))
                        mColumns[i].Right = System.Math.Min(mColumns[i + 1].Left - 1, mColumns[i].Right + 3);
                }
            }
        }

        public void Serialize(OpenXmlFactory factory, System.Xml.XmlDocument inDoc)
        {
            // Parent must already be set; the section element is added under it.
            System.Xml.XmlElement sectPr = factory.NewElement(inDoc, this.Parent, factory.NewParam("w:sectPr"));

            // Page size goes in twips through ToTwipsU, while the margins and column widths below
            // use ToTwips.
            System.Xml.XmlElement pgSz = factory.NewElementWithAttributes(inDoc, sectPr, factory.NewParam("w:pgSz"), new OpenXmlFactory.XmlParam[] 
            {
                factory.NewParam("w:w", TextUtils.MakeString(WordCoords.ToTwipsU(this.Width))),
                factory.NewParam("w:h", TextUtils.MakeString(WordCoords.ToTwipsU(this.Height))),
                factory.NewParam("w:code", TextUtils.MakeString(mPrinterCode))
            });

            if (mLandscape)
                pgSz.SetAttributeNode(factory.NewAttribute(inDoc, "w:orient", "landscape"));

            // Header, footer and gutter distances are always written as zero.
            factory.NewElementWithAttributes(inDoc, sectPr, factory.NewParam("w:pgMar"), new OpenXmlFactory.XmlParam[] 
            {
                factory.NewParam("w:top", TextUtils.MakeString(WordCoords.ToTwips(this.MarginTop))),
                factory.NewParam("w:right", TextUtils.MakeString(WordCoords.ToTwips(this.MarginRight))),
                factory.NewParam("w:bottom", TextUtils.MakeString(WordCoords.ToTwips(this.MarginBottom))),
                factory.NewParam("w:left", TextUtils.MakeString(WordCoords.ToTwips(this.MarginLeft))), 
                factory.NewParam("w:header", "0"), 
                factory.NewParam("w:footer", "0"), 
                factory.NewParam("w:gutter", "0")
            });

            SerializeColumns(factory, sectPr, inDoc);
        }

        private void SerializeColumns(OpenXmlFactory factory, System.Xml.XmlElement sectPr, System.Xml.XmlDocument inDoc)
        {
            // A w:cols element is written only for two or more columns; a single column keeps
            // Word's default layout.
            if (mColumns != null && mColumns.Length > 1)
            {
                System.Xml.XmlElement cols = factory.NewElementWithAttributes(inDoc, sectPr, factory.NewParam("w:cols"), new OpenXmlFactory.XmlParam[0]);
                cols.SetAttributeNode(factory.NewAttribute(inDoc, "w:num", TextUtils.MakeString(mColumns.Length)));
                cols.SetAttributeNode(factory.NewAttribute(inDoc, "w:equalWidth", "0"));

                for (int i = 0 ; i < mColumns.Length ; ++i)
                {
                    System.Xml.XmlElement col = factory.NewElementWithAttributes(inDoc, cols, factory.NewParam("w:col"), new OpenXmlFactory.XmlParam[]
                    {
                        factory.NewParam("w:w", TextUtils.MakeString(WordCoords.ToTwips(mColumns[i].Width)))
                    });
                    // Every column but the last gets a w:space equal to the gap to the next
                    // column. For example Right 200 and next Left 220 gives a 20-point gap,
                    // converted to twips.
                    if (i != mColumns.Length - 1)
                        col.SetAttributeNode(factory.NewAttribute(inDoc, "w:space", TextUtils.MakeString(WordCoords.ToTwips(mColumns[i + 1].Left - mColumns[i].Right))));
                }
            }
        }

        public double MarginLeft
        {
            get { return mMargins.Left; }
        }

        public double MarginRight
        {
            get { return mMargins.Right; }
        }

        public double MarginTop
        {
            get { return mMargins.Top; }
        }

        public double MarginBottom
        {
            get { return mMargins.Bottom; }
        }

        public double Width
        {
            get { return mBox.Width; }
        }

        public double Height
        {
            get { return mBox.Height; }
        }

        public WordCoords Coords
        {
            get { return mCoords; }
        }

        public System.Xml.XmlElement Parent
        {
            get { return mParent; }
            set { mParent = value; }
        }

        public XTransform Transform
        {
            get { return mTransform; }
        }

        public XTransform ExternalTransform
        {
            get { return mExternalTransform; }
        }

        public PdfBox[] Columns
        {
            get { return mColumns; }
        }
    }
}
