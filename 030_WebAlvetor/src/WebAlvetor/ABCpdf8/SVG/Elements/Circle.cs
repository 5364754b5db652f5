/*
 * Reads the cx, cy and r attributes of an SVG circle and draws it into PDF content as a closed
 * path of four cubic Bezier curves, one per quarter. Read runs from the constructor. ToPDF then
 * resolves the lengths against the box in SVGParams, records the bounding box, applies the style
 * and paints.
 */
using System;
using WebAlvetor.ABCpdf8;

namespace WebAlvetor.ABCpdf8.SVG.Elements {
    internal sealed class Circle : Graphics {      
        /// <summary>
        /// Control points sit 0.552 × r along the tangent from each quarter's end points, the usual
        /// factor for approximating a quarter circle with a cubic Bezier; for r = 10 they lie 5.52
        /// units out.
        /// </summary>
        private const double Conversion_Circle_Arc = 0.552;

        /// <summary>
        /// Each length defaults to 0, so a missing attribute leaves that coordinate at the origin
        /// or the radius at zero.
        /// </summary>
        Attributes.LengthAttribute mCx = new Attributes.LengthAttribute(0);
        Attributes.LengthAttribute mCy = new Attributes.LengthAttribute(0);
        Attributes.LengthAttribute mR = new Attributes.LengthAttribute(0);

        public Circle(SVGElement parent):base(parent, new ReparsedStyles()) {
            mElementType = "circle";
            Read();
        }

        public override void Read() {
            base.Read();
            // Unknown attribute names fall through the switch, and a repeated name overwrites the
            // earlier value. MoveToElement puts the reader back on the element once the attributes
            // are walked.
            if ( this.mReader.HasAttributes ) {
                string value = "";
                while ( this.mReader.MoveToNextAttribute() ) {
                    value = this.mReader.Value;
                    switch ( this.mReader.Name ) {
                        case "cx":
                            mCx = Attributes.LengthAttribute.Parse( value );
                            break;
                        case "cy":
                            mCy = Attributes.LengthAttribute.Parse( value );
                            break;
                        case "r":
                            mR = Attributes.LengthAttribute.Parse( value );
                            break;
                    }
                }
                this.mReader.MoveToElement();
            }
        }

        public sealed override void ToPDF( PDFContent content, SVGParams p, AttributesCollection attributes ) {
            //gather the style
            ReparsedStyles newStyle = attributes == null ? null : ReparseStyle( attributes );

            //start drawing
            content.SaveState();

            double center_x = mCx.ToPixels( p.BBox.Width );
            double center_y = mCy.ToPixels( p.BBox.Height );
            // The radius belongs to neither axis, so it resolves against the box diagonal divided
            // by √2; a 300 by 400 box gives 500 / 1.414 ≈ 353.6 as the reference length.
            double r = mR.ToPixels( Math.Sqrt( p.BBox.Width * p.BBox.Width + p.BBox.Height * p.BBox.Height ) / Math.Sqrt( 2 ) );
            //calculate BBox
            mBBox = new XRect();
            // The bounding box is the enclosing square: centre (50, 50) with r = 10 gives Left 40,
            // Bottom 40, Width 20, Height 20.
            mBBox.Left = center_x - r;
            mBBox.Bottom = center_y - r;
            mBBox.Width = 2 * r;
            mBBox.Height = 2 * r;

            //paint the shape
            Graphics.PaintOperation fillmode = SetStyle( content );
            // The path is built only when the style asks for stroke or fill, but Paint still runs
            // afterwards with the chosen operation.
            if ( fillmode != Graphics.PaintOperation.DoNothing ) {
                //four beziers:
                //
                //     1st qrtr      4th qrtr
                //    .-.-.-.-.-.-.-.-.-.-.-.-.
                //   .       (1)       (0)     .
                //  .                           .
                //  .         |   .             .
                //  .         |   .             .
                //  .         |   .             .
                //  .         |   .             .
                //  .(2)      +  ---------------→ Paint Started Here (also ends here)
                //  .         |   .             .
                //  .         |   .             .
                //  .         |   .             .
                //  .         |   .  3rd qrtr   .
                //   .      (3)       (4)      .
                //    `-`-`-`-`-`-`-`-`-`-`-`-' 
                //     2nd qrtr
                //
                content.Move( center_x + r, center_y );
                // Each curve ends on the next axis point (top, left, bottom, then back to the
                // right-hand start), so the four curves join into one closed outline.
                content.Bezier( center_x + r, center_y + r * Conversion_Circle_Arc,
                    center_x + r * Conversion_Circle_Arc, center_y + r,
                    center_x, center_y + r ); // 1st
                content.Bezier( center_x - r * Conversion_Circle_Arc, center_y + r,
                    center_x - r, center_y + r * Conversion_Circle_Arc,
                    center_x - r, center_y); // 2nd
                content.Bezier( center_x - r, center_y - r * Conversion_Circle_Arc,
                    center_x - r * Conversion_Circle_Arc, center_y - r,
                    center_x, center_y - r ); // 3rd
                content.Bezier( center_x + r * Conversion_Circle_Arc, center_y - r,
                    center_x + r, center_y - r * Conversion_Circle_Arc,
                    center_x + r, center_y ); // 4th
            }

            this.Paint( content, fillmode );

            //recover style
            if ( newStyle != null ) UndoReparseStyle( newStyle );
        }
    }
}
