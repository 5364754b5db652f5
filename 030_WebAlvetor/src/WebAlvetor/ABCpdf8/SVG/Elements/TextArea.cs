/*
 * A text element with a box. Its Read takes line-increment, display-align, width and height before
 * the base Read consumes the rest. Its ToPDF sets the document rectangle and line spacing for the
 * duration of the base ToPDF, then restores both.
 */
namespace WebAlvetor.ABCpdf8.SVG.Elements
{
    using System;
    using WebAlvetor.ABCpdf;

    sealed class TextArea : Text
    {
        private string mDisplayAlign = null;
        private double mLineIncrement = -1;
        private WebAlvetor.ABCpdf8.SVG.Attributes.LengthAttribute mWidth = new WebAlvetor.ABCpdf8.SVG.Attributes.LengthAttribute(0);
        private WebAlvetor.ABCpdf8.SVG.Attributes.LengthAttribute mHeight = new WebAlvetor.ABCpdf8.SVG.Attributes.LengthAttribute(0);

        public TextArea(SVGElement parent) : base(parent, new ReparsedStyles())
        {
            mElementType = "textArea";            
        }

        public override void Read()
        {
            // Set before base.Read, so each tspan read there is built with this value.
            mAscender = -1;

            string linc = mReader.GetAttribute("line-increment");
            if (linc != null) mLineIncrement = SVGUtils.ReadDouble(linc);

            mDisplayAlign = mReader.GetAttribute("display-align");

            string width = mReader.GetAttribute("width");
            if (width != null) mWidth = WebAlvetor.ABCpdf8.SVG.Attributes.LengthAttribute.Parse(width);

            string height = mReader.GetAttribute("height");
            if (height != null) mHeight = WebAlvetor.ABCpdf8.SVG.Attributes.LengthAttribute.Parse(height);

            base.Read();
        }

        public sealed override void ToPDF(PDFContent content, SVGParams p, AttributesCollection attributes)
        {
            // The current rectangle and line spacing are saved as values and written back after
            // the base call.
            string cRect = content.Doc.Rect.String;

            XRect nRect = new XRect();
            nRect.Left = mX.ToPixels(p.BBox.Width);
            nRect.Bottom = mY.ToPixels(p.BBox.Height);
            nRect.Width = mWidth.ToPixels(p.BBox.Width);
            nRect.Height = mHeight.ToPixels(p.BBox.Height);

            content.Doc.Rect.String = nRect.String;

            double cLineSpacing = content.Doc.TextStyle.LineSpacing;
            // The field starts at -1, so a missing, zero or negative line-increment keeps the
            // document's line spacing.
            if (mLineIncrement > 0) content.Doc.TextStyle.LineSpacing = mLineIncrement;

            base.ToPDF(content, p, attributes);

            content.Doc.Rect.String = cRect;
            content.Doc.TextStyle.LineSpacing = cLineSpacing;
        }
    }
}
