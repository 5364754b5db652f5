/*
 * Parses and renders SVG rect elements, and pairs text with a style. Rect reads x, y, width,
 * height, rx and ry from the XML reader when constructed. ToPDF then resolves them to pixels
 * against the parent box and sets the style. It emits a plain rectangle, or a rounded outline of
 * lines and Bezier corners, before painting.
 */
using WebAlvetor.ABCpdf8.SVG;
using WebAlvetor.ABCpdf8.SVG.Attributes;

namespace WebAlvetor.ABCpdf8.SVG.Elements {
    /// <summary>
    /// Pairs a fixed piece of text with a style that can be replaced later.
    /// </summary>
    internal sealed class TextChunk {
        string mText;
        TextStyle mTextStyle;

        public string Text { get { return mText; } }

        public TextStyle TextStyle { get { return mTextStyle; } set { mTextStyle = value; } }

        public TextChunk(string text, TextStyle textStyle) {
            this.mText = text;
            this.mTextStyle = textStyle;
        }
    }

    internal sealed class Rect : Graphics {
        Attributes.LengthAttribute mX = new LengthAttribute(0);
        Attributes.LengthAttribute mY = new LengthAttribute(0);
        Attributes.LengthAttribute mWidth = new LengthAttribute(0);
        Attributes.LengthAttribute mHeight = new LengthAttribute(0);
        /// <summary>
        /// Left null when the attribute is absent; both null selects the plain rectangle path in
        /// ToPDF.
        /// </summary>
        Attributes.LengthAttribute mRx;
        Attributes.LengthAttribute mRy;
        public Rect(SVGElement parent) : base(parent, new Graphics.ReparsedStyles()) {
            mElementType = "rect";
            Read();
        }

        public override void Read() {
            base.Read();
            if (mReader.HasAttributes) {
                string v = "";
                while (mReader.MoveToNextAttribute()) {
                    v = mReader.Value;
                    switch (mReader.Name) {
                        case "x": mX = WebAlvetor.ABCpdf8.SVG.Attributes.LengthAttribute.Parse(v); break;
                        case "y": mY = WebAlvetor.ABCpdf8.SVG.Attributes.LengthAttribute.Parse(v); break;
                        case "width": mWidth = WebAlvetor.ABCpdf8.SVG.Attributes.LengthAttribute.Parse(v); break;
                        case "height": mHeight = WebAlvetor.ABCpdf8.SVG.Attributes.LengthAttribute.Parse(v); break;
                        case "rx": mRx = WebAlvetor.ABCpdf8.SVG.Attributes.LengthAttribute.Parse(v); break;
                        case "ry": mRy = WebAlvetor.ABCpdf8.SVG.Attributes.LengthAttribute.Parse(v); break;
                    }
                }
                // Returns the reader from the last attribute to the element node so reading
                // continues from there; attributes not matched above are ignored.
                mReader.MoveToElement();
            }
        }
        public sealed override void ToPDF(PDFContent content, SVGParams p, Attributes.AttributesCollection attributes) {
            // Corner control points sit 0.448 of the radius in from the corner along each edge;
            // for example rx = 10 puts them 4.48 units from the corner.
            const double controlPointFactor = 1 - 0.552;
            // A style reparsed here is undone at the end of ToPDF so it does not carry over to
            // later elements.
            SVGElement.ReparsedStyles reparsedStyle = (attributes == null) ? null : ReparseStyle(attributes);
            content.SaveState();
            mBBox = new XRect();
            mBBox.Left = mX.ToPixels(p.BBox.Width);
            mBBox.Bottom = mY.ToPixels(p.BBox.Height);
            mBBox.Width = mWidth.ToPixels(p.BBox.Width);
            mBBox.Height = mHeight.ToPixels(p.BBox.Height);
            Graphics.PaintOperation paint = SetStyle(content);
            if (paint != Graphics.PaintOperation.none) {
                if (mRx == null && mRy == null) {
                    content.Rect(mBBox.Left, mBBox.Bottom, mBBox.Width, mBBox.Height);
                } else {
                    double x = mBBox.Left;
                    double y = mBBox.Bottom;
                    double width = mBBox.Width;
                    double height = mBBox.Height;
                    double rx = 0;
                    double ry = 0;
                    // One radius given alone sets both; for example only ry = 5 gives rx = ry = 5.
                    if (mRx == null) {
                        rx = ry = mRy.ToPixels(p.BBox.Height);
                    } else if (mRy == null) {
                        rx = ry = mRx.ToPixels(p.BBox.Width);
                    } else {
                        rx = mRx.ToPixels(p.BBox.Width);
                        ry = mRy.ToPixels(p.BBox.Height);
                    }
                    // Radii are clamped to half the side; for example width 30 with rx 20 gives rx
                    // 15, so opposite corners meet without overlapping.
                    if (rx * 2 > width) {
                        rx = width / 2;
                    }
                    if (ry * 2 > height) {
                        ry = height / 2;
                    }
                    // Starts on the right edge ry above the bottom, goes round the bottom-right,
                    // bottom-left, top-left and top-right corners, and the last line returns to
                    // the start point.
                    content.Move(x + width, y + ry);
                    content.Bezier(x + width, y + ry * controlPointFactor, x + width - rx * controlPointFactor, y, x + width - rx, y);
                    content.Line(x + rx, y);
                    content.Bezier(x + rx * controlPointFactor, y, x, y + ry * controlPointFactor, x, y + ry);
                    content.Line(x, y + height - ry);
                    content.Bezier(x, y + height - ry * controlPointFactor, x + rx * controlPointFactor, y + height, x + rx, y + height);
                    content.Line(x + width - rx, y + height);
                    content.Bezier(x + width - rx * controlPointFactor, y + height, x + width, y + height - ry * controlPointFactor, x + width, y + height - ry);
                    content.Line(x + width, y + ry);
                }
            }
            Paint(content, paint);
            if (reparsedStyle != null) { UndoReparseStyle(reparsedStyle); }
        }
    }
}
