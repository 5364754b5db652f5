/*
 * Turns an SVG polyline's points list into an open PDF path of straight segments. Read runs from
 * the constructor and stores the parsed points. ToPDF then computes the bounding box from every
 * point, applies the style, traces the path from the first point and paints it.
 */
using System;
using WebAlvetor.ABCpdf8;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf8.SVG.Elements {
    internal sealed class Polyline : Graphics {
        
        //from points attribute
        List<XPoint> mCoordinates;  
        public Polyline(SVGElement parent):base(parent, new ReparsedStyles()) {
            mElementType = "polyline";
            Read();
        }

        public override void Read() {
            base.Read();
            // Only the points attribute is used; if it appears twice, the later list replaces the
            // earlier one.
            if ( this.mReader.HasAttributes ) {
                while ( this.mReader.MoveToNextAttribute() ) {
                    switch ( this.mReader.Name ) {
                        case "points":
                            string list = this.mReader.Value;
                            mCoordinates = WebAlvetor.ABCpdf8.SVG.SVGUtils.ParsePointsList(list);
                            break;
                    }
                }
                this.mReader.MoveToElement();
            }          
        }

        public sealed override void ToPDF( PDFContent content, SVGParams parameters, AttributesCollection attributes ) {
            // With no points there is nothing to draw, so the method returns before saving
            // graphics state or applying any style.
            if ( mCoordinates == null || mCoordinates.Count <= 0 ) return;

            ReparsedStyles newStyle = attributes == null ? null : ReparseStyle( attributes );

            //start draw
            content.SaveState();

            //calculateBBox
            BBoxConstructor bbx = new BBoxConstructor();
            // Every point is fed to BBoxConstructor, so the bounding box is set even when nothing
            // ends up painted.
            for ( int i = 0; i < this.mCoordinates.Count; i++ ) {
                XPoint p = mCoordinates[i];
                bbx.AddPoint( p.X, p.Y );
            }
            mBBox = bbx.BBox;
            
            //gather the style
            Graphics.PaintOperation fillmode = SetStyle( content );
            if ( fillmode != Graphics.PaintOperation.DoNothing && mCoordinates.Count != 0 ) {
                XPoint p = mCoordinates[0];
                double xMax = p.X, xMin = p.X, yMax = p.Y, yMin = p.Y;
                // Move starts the subpath at the first point and each later point adds a Line. No
                // closing segment is added, so the last point is not joined back to the first.
                content.Move( p.X, p.Y );
                for ( int i = 1; i < mCoordinates.Count; i++ ) {
                    p = mCoordinates[i];
                    content.Line( p.X, p.Y );
                    if ( p.X < xMin ) xMin = p.X;
                    if ( p.X > xMax ) xMax = p.X;
                    if ( p.Y < yMin ) yMin = p.Y;
                    if ( p.Y > yMax ) yMax = p.Y;
                }
            }

            //draw it
            this.Paint( content, fillmode );

            // Style changes taken from the attributes are undone only when attributes were given,
            // matching the ReparseStyle call above.
            if ( newStyle != null ) UndoReparseStyle( newStyle );  
        }
    }
}
