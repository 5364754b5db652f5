/*
 * Reads an SVG ellipse's centre and radii from the element reader at construction, then draws the
 * ellipse as four cubic Bézier arcs. Drawing saves the graphics state, records the element's
 * bounding box and applies its style before the path is built. The shape is painted once the path
 * is complete.
 */
using System.Drawing;

namespace WebAlvetor.ABCpdf7.SVG.Elements {
    internal class Ellipse : Graphics {
        /// <summary>
        /// Absent attributes leave a zero length.
        /// </summary>
        protected Attributes.LengthAttribute mCx = new Attributes.LengthAttribute(0);
        protected Attributes.LengthAttribute mCy = new Attributes.LengthAttribute(0);
        protected Attributes.LengthAttribute mRx = new Attributes.LengthAttribute(0);
        protected Attributes.LengthAttribute mRy = new Attributes.LengthAttribute(0);

        public Ellipse(object parent)
           : base(parent) {
            mElementType = "ellipse";
            Read();
        }

        public override void Read() {
            base.Read();

            if (mReader.HasAttributes) {
                string attValue = "";
                // Attribute names other than cx, cy, rx and ry are ignored here.
                while (mReader.MoveToNextAttribute()) {
                    attValue = mReader.Value;
                    switch (mReader.Name) {
                        case "cx": mCx = Attributes.LengthAttribute.Parse(attValue); break;
                        case "cy": mCy = Attributes.LengthAttribute.Parse(attValue); break;
                        case "rx": mRx = Attributes.LengthAttribute.Parse(attValue); break;
                        case "ry": mRy = Attributes.LengthAttribute.Parse(attValue); break;
                    }
                }

                // Returns the reader from the attributes to the element node.
                mReader.MoveToElement();
            }
        }

        public override void ToPDF(PDFContent content, SVGParams p) {
            content.SaveState();

            // Horizontal lengths resolve against the box width and vertical lengths against its
            // height.
            double cx = mCx.ToPixels(p.BBox.Width);
            double cy = mCy.ToPixels(p.BBox.Height);
            double rx = mRx.ToPixels(p.BBox.Width);
            double ry = mRy.ToPixels(p.BBox.Height);

            // With cx=50, cy=40, rx=20 and ry=10, the box is Left 30, Bottom 30, Width 40, Height
            // 20.
            mBBox = new XRect();
            mBBox.Left = cx - rx;
            mBBox.Bottom = cy - ry;
            mBBox.Width = 2.0 * rx;
            mBBox.Height = 2.0 * ry;

            SetStyle(content);

            // approximate an ellipse with four bezier curves
            // x = cx + rx * cos(t)
            // y = cy + ry * sin(t)
            // t = [0, 2*PI)
            content.Move(cx + rx, cy);
            // 0.552 is the usual control-point factor for approximating a quarter ellipse. The
            // four arcs run counter-clockwise from (cx+rx, cy) through the top, left and bottom,
            // and end back at the start point.
            content.Bezier(cx + rx, cy + ry * 0.552, cx + rx * 0.552, cy + ry, cx, cy + ry);
            content.Bezier(cx - rx * 0.552, cy + ry, cx - rx, cy + ry * 0.552, cx - rx, cy);
            content.Bezier(cx - rx, cy - ry * 0.552, cx - rx * 0.552, cy - ry, cx, cy - ry);
            content.Bezier(cx + rx * 0.552, cy - ry, cx + rx, cy - ry * 0.552, cx + rx, cy);

            Paint(content);
        }
    }
}
