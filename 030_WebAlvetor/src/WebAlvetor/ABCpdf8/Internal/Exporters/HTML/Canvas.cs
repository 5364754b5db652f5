namespace WebAlvetor.ABCpdf8.Internal.Exporters.HTML {
    using System;
    using System.Windows.Controls;
    using System.Windows.Media;
    using WebAlvetor.ABCpdf8.Internal.Render;
    using System.Windows;
    using System.IO;
    using System.Xml;

    ///<summary>Writes HTML 5 canvas.</summary>
    internal sealed class Canvas {

        /// <summary>
        /// Shared by every write in this class, so each StartBlock must pair with an EndBlock.
        /// Write raises it by one for the load function and restores it before writing the element.
        /// </summary>
        private int mIndentation;
        private PathObject mPathObj;
        private PdfDrawing mPdfDrawing;
        private string mResourceFolder;

        public Canvas( PathObject inPathObj, PdfDrawing inPdfDrawing, string inResourceFolder ) {
            mPathObj = inPathObj;
            mPdfDrawing = inPdfDrawing;
            mResourceFolder = inResourceFolder;
        }

        /// <summary>
        /// Emits the canvas's load function into the page script first, then the canvas element
        /// into the HTML, both under the same generated id.
        /// </summary>
        public void Write( HTMLExporter inExporter ) {
            Javascript lJsWriter = inExporter.JsWriter;
            XmlWriter lWriter = inExporter.Writer;

            // Both names come from one counter value, e.g. counter 7 gives "_canv_7" and
            // "load_canv_7". The script finds the canvas by this id, so the two must stay in step.
            string lElementName = String.Format( "_canv_{0}", inExporter.NextUniqueCounter );
            string lFunctionName = String.Format( "load{0}", lElementName );

            // Add a function to be called by the document loaded event of the appropriate page
            lJsWriter.AddFunction( lFunctionName, inExporter.PageNumber );

            TextWriter lLoadFunctionWriter = lJsWriter.Writer;

            ++mIndentation;

            // Write canvas context initilisation function
            StartBlock( lLoadFunctionWriter, string.Format( "function {0}()", lFunctionName ) );
            WriteLine( lLoadFunctionWriter, string.Format( "var canvas = document.getElementById(\"{0}\");\n", lElementName ) );
            StartBlock( lLoadFunctionWriter, "if (canvas && canvas.getContext)" );

            // Write vector initilisation
            WriteLine( lLoadFunctionWriter, "var ctx = canvas.getContext(\"2d\");" );
            WriteFillProperties( lLoadFunctionWriter );
            WriteStrokeProperties( lLoadFunctionWriter );

            EndBlock( lLoadFunctionWriter );
            EndBlock( lLoadFunctionWriter );

            // A blank line separates this function from the next one written to the shared script.
            WriteLine( lLoadFunctionWriter, "" );

            --mIndentation;

            // Create canvas element
            lWriter.WriteStartElement( "canvas" );
            lWriter.WriteAttributeString( "id", lElementName );
            // Rect.Bottom is used as the top offset. The Math.Max(1, ...) keeps a zero-size path
            // at least one point wide and high. The path Id sets the stacking order.
            lWriter.WriteAttributeString( "style", String.Format( "position:absolute;left:{0}pt;top:{1}pt;width:{2}pt;height:{3}pt;z-index:{4};", new object[] { TextUtils.MakeString( mPathObj.Rect.Left ), TextUtils.MakeString( mPathObj.Rect.Bottom ), TextUtils.MakeString( Math.Max( 1, mPathObj.Rect.Width ) ), TextUtils.MakeString( Math.Max( 1, mPathObj.Rect.Height ) ), TextUtils.MakeString( mPathObj.Id ) } ) );

            // Write width, height attributes in pixels (scale point units by 96/72)
            lWriter.WriteAttributeString( "width", TextUtils.MakeString( Scale( Math.Max( 1, mPathObj.Rect.Width ) ) ) );
            // The CSS size stays in points while the bitmap is in pixels, e.g. 72pt becomes 96 px,
            // so the two line up at 96 pixels per inch.
            lWriter.WriteAttributeString( "height", TextUtils.MakeString( Scale( Math.Max( 1, mPathObj.Rect.Height ) ) ) );

            lWriter.WriteString( "Your browser does not support the canvas tag!" );
            lWriter.WriteFullEndElement();
        }

        /// <summary>
        /// One point is 96/72 pixels, e.g. 36 becomes 48.
        /// </summary>
        private double Scale( double inVal ) {
            // Convert from points to device pixels (HTML User Unit)
            return inVal * 96.0 / 72.0;
        }
        private void WriteFillProperties( TextWriter inWriter ) {
            if ( !mPathObj.Filled )
                return;

            if ( mPathObj.FillPattern != null ) {
                // The fill pattern is expected to be an HTMLImage. Any other type gives null here.
                HTMLImage lHTMLImage = mPathObj.FillPattern as HTMLImage;

                WriteLine( inWriter, "var fillImg = new Image();" );
                // Backslashes in the folder are doubled for the JavaScript string literal, and the
                // separator is written as an escaped backslash. The file name is inserted as is.
                WriteLine( inWriter, String.Format( "fillImg.src = \"{0}\\\\{1}\";", mResourceFolder.Replace( "\\", "\\\\" ), lHTMLImage.File ) );

                // createPattern needs the image loaded, so the pattern fill runs only in onload.
                // The stroke written after this block can therefore be drawn before the fill.
                StartBlock( inWriter, "fillImg.onload = function()" );

                double lWidth = Scale( lHTMLImage.Width ),
                    lHeight = Scale( lHTMLImage.Height );

                // Scaling by 96/72 changes any nonzero size. So a tile canvas is used unless the
                // image is 0x0 and has no view values.
                if ( lWidth != lHTMLImage.Width || lHeight != lHTMLImage.Height || lHTMLImage.ViewX != 0 || lHTMLImage.ViewY != 0 || lHTMLImage.ViewWidth != 0 || lHTMLImage.ViewHeight != 0 ) {
                    string lWidthStr = TextUtils.MakeString( lWidth );
                    string lHeightStr = TextUtils.MakeString( lHeight );

                    WriteLine( inWriter, "var canvas0 = document.createElement(\"canvas\");" );
                    // With a view width the tile widens by that amount before scaling, e.g. Width
                    // 30 and ViewWidth 6 give (36 * 96 / 72) = 48 px.
                    WriteLine( inWriter, string.Format( "canvas0.width = {0};", lHTMLImage.ViewWidth == 0 ? lWidthStr : TextUtils.MakeString( Scale( lHTMLImage.Width + lHTMLImage.ViewWidth ) ) ) );
                    WriteLine( inWriter, string.Format( "canvas0.height = {0};", lHTMLImage.ViewHeight == 0 ? lHeightStr : TextUtils.MakeString( Scale( lHTMLImage.Height + lHTMLImage.ViewHeight ) ) ) );
                    WriteLine( inWriter, "var ctx0 = canvas0.getContext(\"2d\");" );

                    // The image is drawn at its scaled size, shifted by the scaled view offset,
                    // into the tile that is then repeated.
                    if ( lHTMLImage.ViewX != 0 || lHTMLImage.ViewY != 0 || lHTMLImage.ViewWidth != 0 || lHTMLImage.ViewHeight != 0 )
                        WriteLine( inWriter, string.Format( "ctx0.drawImage(fillImg, {0}, {1}, {2}, {3});", TextUtils.MakeString( Scale( lHTMLImage.ViewX ) ), TextUtils.MakeString( Scale( lHTMLImage.ViewY ) ), lWidthStr, lHeightStr ) );
                    else
                        WriteLine( inWriter, string.Format( "ctx0.drawImage(fillImg, 0, 0, {0}, {1});", lWidthStr, lHeightStr ) );

                    WriteLine( inWriter, "var ptrn = ctx.createPattern(canvas0, 'repeat');" );
                } else
                    WriteLine( inWriter, "var ptrn = ctx.createPattern(fillImg, 'repeat');" );

                WriteLine( inWriter, "ctx.fillStyle = ptrn;" );
                WriteRegion( inWriter, true, false );

                EndBlock( inWriter );
            } else {
                // Alpha comes from the path's Opacity, not from the colour's own alpha.
                Color lColor = mPathObj.Fill.Color;

                WriteLine( inWriter, string.Format( "ctx.fillStyle = \"rgba({0},{1},{2},{3})\";", new object[] { TextUtils.MakeString( lColor.R ), TextUtils.MakeString( lColor.G ), TextUtils.MakeString( lColor.B ), TextUtils.MakeString( mPathObj.Opacity ) } ) );
                WriteRegion( inWriter, true, false );
            }
        }

        private void WriteStrokeProperties( TextWriter inWriter ) {
            if ( !mPathObj.Stroked )
                return;

            // Without stroke info the canvas defaults stay in effect. LineCap and LineJoin read
            // StrokeInfo, so they are used only inside this check.
            PdfStrokeInfo lStrokeInfo = mPathObj.StrokeInfo;
            if ( lStrokeInfo != null ) {
                WriteLine( inWriter, string.Format( "ctx.lineWidth = {0};", TextUtils.MakeString( Scale( lStrokeInfo.LineWidth ) ) ) );
                WriteLine( inWriter, string.Format( "ctx.lineCap = '{0}';", LineCap ) );
                WriteLine( inWriter, string.Format( "ctx.lineJoin = '{0}';", LineJoin ) );
                WriteLine( inWriter, string.Format( "ctx.miterLimit = {0};", TextUtils.MakeString( Scale( lStrokeInfo.MiterLimit ) ) ) );
            }

            if ( mPathObj.StrokePattern != null ) {
                HTMLImage lHTMLImage = mPathObj.StrokePattern as HTMLImage;

                WriteLine( inWriter, "var strokeImg = new Image();" );
                WriteLine( inWriter, string.Format( "strokeImg.src = \"{0}\\\\{1}\";", mResourceFolder.Replace( "\\", "\\\\" ), lHTMLImage.File ) );
                StartBlock( inWriter, "strokeImg.onload = function()" );
                // Unlike the fill, the stroke pattern uses the image at its own size, with no
                // scaling or view offset.
                WriteLine( inWriter, "var ptrn = ctx.createPattern(strokeImg, 'repeat');" );
                WriteLine( inWriter, "ctx.strokeStyle = ptrn;" );
                WriteRegion( inWriter, false, true );

                EndBlock( inWriter );
            } else {
                Color lColor = mPathObj.Stroke.Color;

                WriteLine( inWriter, string.Format( "ctx.strokeStyle = \"rgba({0},{1},{2},{3})\";", new object[] { TextUtils.MakeString( lColor.R ), TextUtils.MakeString( lColor.G ), TextUtils.MakeString( lColor.B ), TextUtils.MakeString( mPathObj.Opacity ) } ) );
                WriteRegion( inWriter, false, true );
            }
        }

        /// <summary>
        /// Unlisted values fall back to "butt".
        /// </summary>
        private string LineCap {
            get {
                switch ( mPathObj.StrokeInfo.LineCap ) {
                    case PdfLineCap.Butt:
                        return "butt";
                    case PdfLineCap.Square:
                        return "square";
                    case PdfLineCap.Round:
                        return "round";
                }
                return "butt";
            }
        }

        /// <summary>
        /// Unlisted values fall back to "miter".
        /// </summary>
        private string LineJoin {
            get {
                switch ( mPathObj.StrokeInfo.LineJoin ) {
                    case PdfLineJoin.Bevel:
                        return "bevel";
                    case PdfLineJoin.Miter:
                        return "miter";
                    case PdfLineJoin.Round:
                        return "round";
                }
                return "miter";
            }
        }

        /// <summary>
        /// Each call begins its own path, so the fill and the stroke each rebuild it. This is
        /// needed because a pattern fill is drawn later, in an onload handler.
        /// </summary>
        private void WriteRegion( TextWriter inWriter, bool fill, bool stroke ) {
            PathGeometry lGeometry = mPathObj.Geometry.Geometry;

            WriteLine( inWriter, "ctx.beginPath();" );
            foreach ( PathFigure lFigure in lGeometry.Figures ) {
                WriteLine( inWriter, string.Format( "ctx.moveTo({0},{1});", TextUtils.MakeString( Scale( lFigure.StartPoint.X ) ), TextUtils.MakeString( Scale( lFigure.StartPoint.Y ) ) ) );

                // Only line, Bezier, polyline and poly-Bezier segments are handled. Any other
                // segment type throws.
                foreach ( PathSegment lSegment in lFigure.Segments ) {
                    if ( lSegment is LineSegment ) {
                        LineSegment lLineSegment = lSegment as LineSegment;
                        WriteLine( inWriter, string.Format( "ctx.lineTo({0},{1});", TextUtils.MakeString( Scale( lLineSegment.Point.X ) ), TextUtils.MakeString( Scale( lLineSegment.Point.Y ) ) ) );
                    } else if ( lSegment is BezierSegment ) {
                        BezierSegment lBezierSegment = lSegment as BezierSegment;
                        WriteLine( inWriter, string.Format( "ctx.bezierCurveTo({0},{1},{2},{3},{4},{5});", new object[] { TextUtils.MakeString( Scale( lBezierSegment.Point1.X ) ),
                                                                                                                         TextUtils.MakeString( Scale( lBezierSegment.Point1.Y ) ),
                                                                                                                         TextUtils.MakeString( Scale( lBezierSegment.Point2.X ) ),
                                                                                                                         TextUtils.MakeString( Scale( lBezierSegment.Point2.Y ) ),
                                                                                                                         TextUtils.MakeString( Scale( lBezierSegment.Point3.X ) ),
                                                                                                                         TextUtils.MakeString( Scale( lBezierSegment.Point3.Y ) ) } ) );
                    }
                    else if ( lSegment is PolyLineSegment ) {
                        PolyLineSegment lPolyLineSegment = lSegment as PolyLineSegment;
                        foreach ( Point lPt in lPolyLineSegment.Points )
                            WriteLine( inWriter, string.Format( "ctx.lineTo({0},{1});", TextUtils.MakeString( Scale( lPt.X ) ), TextUtils.MakeString( Scale( lPt.Y ) ) ) );
                    } else if ( lSegment is PolyBezierSegment ) {
                        PolyBezierSegment lPolyBezierSegment = lSegment as PolyBezierSegment;

                        // Points are taken in triples: two control points, then the end point. A
                        // count that is not a multiple of three runs past the end of the list.
                        for ( int i = 0; i < lPolyBezierSegment.Points.Count; i += 3 ) {
                            WriteLine( inWriter, string.Format( "ctx.bezierCurveTo({0},{1},{2},{3},{4},{5});", new object[] { TextUtils.MakeString( Scale( lPolyBezierSegment.Points[i].X ) ),
                                                                                                                              TextUtils.MakeString( Scale( lPolyBezierSegment.Points[i].Y ) ),
                                                                                                                              TextUtils.MakeString( Scale( lPolyBezierSegment.Points[i + 1].X ) ),
                                                                                                                              TextUtils.MakeString( Scale( lPolyBezierSegment.Points[i + 1].Y ) ),
                                                                                                                              TextUtils.MakeString( Scale( lPolyBezierSegment.Points[i + 2].X ) ),
                                                                                                                              TextUtils.MakeString( Scale( lPolyBezierSegment.Points[i + 2].Y ) ) } ) );
                        }
                    } else
                        throw new InvalidOperationException( "Unexpected segment type" );
                }

                // Only figures marked closed get closePath.
                if ( lFigure.IsClosed )
                    WriteLine( inWriter, "ctx.closePath();" );
            }

            if ( fill )
                WriteLine( inWriter, "ctx.fill();" );
            if ( stroke )
                WriteLine( inWriter, "ctx.stroke();" );
        }

        private void StartBlock( TextWriter inWriter, string inLine ) {
            WriteLine( inWriter, inLine + "{" );
            ++mIndentation;
        }

        /// <summary>
        /// The indent is lowered before the brace is written, so the brace lines up with the line
        /// that opened the block.
        /// </summary>
        private void EndBlock( TextWriter inWriter ) {
            --mIndentation;
            WriteLine( inWriter, "}" );
        }

        private void WriteLine( TextWriter inWriter, string inLine ) {
            Indent( inWriter );
            inWriter.WriteLine( inLine );
        }

        private void Indent( TextWriter inWriter ) {
            for ( int i = 0; i < mIndentation; ++i )
                inWriter.Write( '\t' );
        }
    }
}
