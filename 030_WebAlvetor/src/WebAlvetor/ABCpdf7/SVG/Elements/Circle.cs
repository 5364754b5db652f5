/*
 * Reads an SVG circle's cx, cy and r, where any length left unset stays 0, and draws the circle
 * into PDF content as a closed path of four cubic Bézier quarter arcs. ToPDF resolves the lengths
 * against the bounding box in p, records the circle's own box, applies the style and then paints
 * the path.
 */
using System;
using System.Web;

using WebAlvetor.ABCpdf7.SVG.Attributes;
using WebAlvetor.ABCpdf7.SVG;

namespace WebAlvetor.ABCpdf7.SVG.Elements
{
    class Circle : Graphics
    {
        protected LengthAttribute mCx = new LengthAttribute(0);
        protected LengthAttribute mCy = new LengthAttribute(0);
        protected LengthAttribute mR = new LengthAttribute(0);

        public Circle(object parent)
            : base(parent)
        {
            mElementType = "circle";
            Read();
        }

        public override void Read()
        {
            base.Read();

            if (mReader.HasAttributes)
            {
                string val = "";
                while (mReader.MoveToNextAttribute())
                {
                    val = mReader.Value;
                    switch (mReader.Name)
                    {
                        case "cx":
                            mCx = LengthAttribute.Parse(val);
                            break;

                        case "cy":
                            mCy = LengthAttribute.Parse(val);
                            break;

                        case "r":
                            mR = LengthAttribute.Parse(val);
                            break;
                    }
                }

                // Puts the reader back on the element after walking its attributes, so later
                // reading continues from the element.
                mReader.MoveToElement(); //Return to element
            }
        }

        public override void  ToPDF(PDFContent content, SVGParams p)
        {
            content.SaveState();

            double x = mCx.ToPixels(p.BBox.Width);
            double y = mCy.ToPixels(p.BBox.Height);

            // r is resolved against the box diagonal divided by √2, the reference SVG uses for
            // lengths that are neither horizontal nor vertical. Example: a 300 by 400 box gives
            // 500 / 1.414 ≈ 353.6.
            double r = mR.ToPixels(Math.Sqrt(p.BBox.Width * p.BBox.Width + p.BBox.Height * p.BBox.Height) / Math.Sqrt(2));

            mBBox = new XRect();
            mBBox.Left = x - r;
            mBBox.Bottom = y - r;
            mBBox.Width = 2 * r;
            mBBox.Height = 2 * r;

            SetStyle(content);

            // The path starts at the rightmost point and passes through (x, y+r), (x−r, y) and (x,
            // y−r) before closing. Each arc's control points lie 0.552·r along the tangents from
            // its ends. Example: for center (50, 50) and r 10, the first arc runs from (60, 50) to
            // (50, 60) with controls (60, 55.52) and (55.52, 60).
            content.Move(x + r, y);

            content.Bezier(x + r, y + r * 0.552,
                            x + r * 0.552, y + r,
                            x, y + r);

            content.Bezier(x - r * 0.552, y + r,
                            x - r, y + r * 0.552,
                            x - r, y);

            content.Bezier(x - r, y - r * 0.552,
                            x - r * 0.552, y - r,
                            x, y - r);

            content.Bezier(x + r * 0.552, y - r,
                            x + r, y - r * 0.552,
                            x + r, y);

            Paint(content);
            
        }
    }
}
