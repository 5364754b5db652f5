/*
 * Draws an SVG polygon element into PDF content. The constructor reads the "points" attribute
 * straight away. ToPDF then applies any override attributes, records the bounding box, traces a
 * closed path through the points in order, and paints it. If it applied override attributes, it
 * restores the original styles afterwards.
 */
using System.Collections.Generic;
using WebAlvetor.ABCpdf8.Atoms;

namespace WebAlvetor.ABCpdf8.SVG.Elements
{
    sealed internal class Polygon : Graphics
    {
        // Coordinates
        List<XPoint> mCoordinates;

        /// <summary>
        /// Read runs inside the constructor, so the coordinates are already parsed once
        /// construction finishes.
        /// </summary>
        public Polygon( SVGElement parent )
            : base( parent, new Graphics.ReparsedStyles() )
        {
            mElementType = "polygon";
            Read();
        }

        #region ============== Svg Element Abstract Methods ==============

        public override void Read()
        {
            base.Read();
            // If "points" is absent, mCoordinates stays null and ToPDF draws nothing.
            string sPoints = mReader.GetAttribute( "points" );
            if( sPoints != null )
                mCoordinates = SVGUtils.ParsePointsList( sPoints );
        }

        #endregion

        #region ========== Graphics Element Abstract Methods ==========
        public sealed override void ToPDF( PDFContent content, SVGParams parameters, AttributesCollection attributes )
        {
            if( mCoordinates == null || mCoordinates.Count == 0 )
                return;

            // A non-null return from ReparseStyle holds the previous styles, which are restored at
            // the end of the method.
            Graphics.ReparsedStyles oldAttributes = ( attributes == null ) ? null : ReparseStyle( attributes );

            content.SaveState();

            // The bounding box covers every listed point. It is stored in mBBox before SetStyle
            // and Paint run.
            BBoxConstructor bboxer = new BBoxConstructor();
            for( int i = 0; i < mCoordinates.Count; ++i )
            {
                XPoint coor = mCoordinates[ i ];
                bboxer.AddPoint( coor.X, coor.Y );
            }
            mBBox = bboxer.BBox;

            Graphics.PaintOperation paintOp = SetStyle( content );
            // The path is built only when SetStyle asks for painting. Paint is still called even
            // when the operation is None.
            if( paintOp != PaintOperation.None )
            {
                XPoint coordinate = mCoordinates[ 0 ];
                // The path moves to the first point, draws lines through the rest, and Close joins
                // the last point back to the first. For points (0,0), (10,0), (5,8), this traces a
                // triangle.
                content.Move( coordinate.X, coordinate.Y );
                for( int i = 1; i < mCoordinates.Count; ++i )
                {
                    coordinate = mCoordinates[ i ];
                    content.Line( coordinate.X, coordinate.Y );
                }
                content.Close();
            }
            Paint( content, paintOp );

            if( oldAttributes != null )
                UndoReparseStyle( oldAttributes );
        }
        #endregion
    }
}
