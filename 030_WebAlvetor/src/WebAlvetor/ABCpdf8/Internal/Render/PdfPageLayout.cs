/*
 * Decodes a page's layout: a flag, followed by four margins, the paragraphs and the column boxes
 * when the flag is set. The layout owns its paragraphs and columns and disposes them, except for
 * columns taken with ReleaseColumns.
 */
using System;

namespace WebAlvetor.ABCpdf8.Internal.Render
{
    internal sealed class PdfPageLayout : Deserializable
    {
        private bool mHasLayout;

        private double mMarginTop;
        private double mMarginBottom;
        private double mMarginLeft;
        private double mMarginRight;
        private PdfParagraph[] mParagraphs = null;
        private PdfBox[] mColumns;

        public override void Dispose()
        {
            PdfParagraph.DisposeOfArray(mParagraphs);
            PdfBox.DisposeOfArray(mColumns);
            base.Dispose();
        }

        public override void Deserialize(MessageReader reader)
        {
            // When this is false, the margins stay 0 and Paragraphs and Columns stay null.
            this.mHasLayout = reader.ReadBoolean();
            if (!this.mHasLayout)
            {
                return;
            }

            // The margins arrive in the order top, bottom, left, right.
            this.mMarginTop = reader.ReadDouble();
            this.mMarginBottom = reader.ReadDouble();
            this.mMarginLeft = reader.ReadDouble();
            this.mMarginRight = reader.ReadDouble();

            Int32 paragraphCount = reader.ReadInt32();
            // Unlike in PdfLine, a zero count gives an empty array rather than null. A negative
            // count makes the allocation throw OverflowException.
            this.mParagraphs = new PdfParagraph[paragraphCount];
            for (Int32 pi = 0; pi < paragraphCount; ++pi)
            {
                this.mParagraphs[pi] = new PdfParagraph();
                this.mParagraphs[pi].Deserialize(reader);
            }

            Int32 columnCount = reader.ReadInt32();
            this.mColumns = new PdfBox[columnCount];
            for (Int32 ci = 0; ci < columnCount; ++ci)
            {
                this.mColumns[ci] = new PdfBox();
                this.mColumns[ci].Deserialize(reader);
            }
        }

        public bool HasLayout
        {
            get { return mHasLayout; }
        }

        public Double MarginTop
        {
            get { return this.mMarginTop; }
        }

        public Double MarginBottom
        {
            get { return this.mMarginBottom; }
        }

        public Double MarginLeft
        {
            get { return this.mMarginLeft; }
        }

        public Double MarginRight
        {
            get { return this.mMarginRight; }
        }

        public PdfParagraph[] Paragraphs
        {
            get { return this.mParagraphs; }
        }

        public PdfBox[] Columns
        {
            get { return this.mColumns; }
        }

        /// <summary>
        /// Hands the column boxes to the caller, who must then dispose them. After this call
        /// Columns returns null and Dispose leaves them alone.
        /// </summary>
        public PdfBox[] ReleaseColumns()
        {
            var res = mColumns;
            mColumns = null;
            return res;
        }
    }
}
