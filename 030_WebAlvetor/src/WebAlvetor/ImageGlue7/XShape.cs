/*
 * Draws one rectangle, rounded rectangle, oval, line or polygon onto a canvas's PDF document,
 * using the colors, pen, pattern, corners and points held in DrawOptions. Draw asks the options
 * for the target rectangle based on the canvas size, sets it as the document rectangle, draws, and
 * then lets the options resize the canvas. The ShapeDrawing mode picks a fill pass, a stroke pass
 * or both. When both run, the fill comes first so the outline lies on top.
 */
using System.Drawing;
using System.Diagnostics;
using WebAlvetor.ImageGlue.Internal;

namespace WebAlvetor.ImageGlue7
{
	internal sealed class XShape
	{
		public enum ShapeType
		{
			Rectangle,
			Line,
			Polygon,
			RoundRectangle,
			Oval
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ShapeType mShape;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private DrawOptions mOptions;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Canvas mCanvas;

		public XShape(ShapeType inShape, Canvas inCanvas, DrawOptions inOptions)
		{
			mShape = inShape;
			mCanvas = inCanvas;
			mOptions = inOptions;
		}
		/// <summary>
		/// Returns the rectangle the shape was drawn into. The drawing calls take no rectangle of
		/// their own, so SetDocRect must run before DrawTheShape, and the canvas is resized only
		/// after drawing.
		/// </summary>
		public IGRect Draw()
		{
			IGPoint canvasSize = this.Canvas.GetSize(0, 0); // zero means don't change
			IGRect drawSize = Options.GetRect(canvasSize);
			Options.SetDocRect(this.Canvas, drawSize);
			DrawTheShape();
			Options.ResizeTheCanvas(this.Canvas, drawSize);
			return drawSize;
		}
		private void DrawTheShape()
		{
			switch (mShape)
			{
				case ShapeType.Rectangle:
				case ShapeType.RoundRectangle:
					DrawRectangle();
					break;
				case ShapeType.Oval:
					DrawOval();
					break;
				case ShapeType.Line:
					DrawLine();
					break;
				case ShapeType.Polygon:
					DrawPolygon();
					break;
				default:
					// Reached only if mShape holds a value outside the enum.
					throw IGException.Create("Unrecognized shape type");
			}
		}
		private void DrawRectangle()
		{
			// Stays at (0,0) for a plain rectangle, which gives square corners.
			IGPoint corners = new IGPoint();
			if (mShape == ShapeType.RoundRectangle)
			{
				// The radius is half the corner size converted to PDF scale, so a 20 by 10 corner
				// size gives radii of 10 and 5 before scaling.
				corners.X = CoordUtils.ToPdfScale(Options.CornerSize.Width  / 2.0);
				corners.Y = CoordUtils.ToPdfScale(Options.CornerSize.Height / 2.0);
			}
			if (Options.ShapeDrawing == DrawOptions.ShapeDrawingType.Default
				|| Options.ShapeDrawing == DrawOptions.ShapeDrawingType.Paint)
			{
				PrepareForFill();
				// A return of zero or less from the document is treated as a failure.
				if (this.Canvas.Doc.FillRect(corners.X, corners.Y) <= 0)
				{
					throw IGException.Create("Could not draw rectangle.");
				}
			}
			if (Options.ShapeDrawing == DrawOptions.ShapeDrawingType.Default
				|| Options.ShapeDrawing == DrawOptions.ShapeDrawingType.Draw)
			{
				PrepareForStroke();
				if (this.Canvas.Doc.FrameRect(corners.X, corners.Y, true) <= 0)
				{
					throw IGException.Create("Could not draw rectangle.");
				}
			}
		}
		private void DrawOval()
		{
			if (Options.ShapeDrawing == DrawOptions.ShapeDrawingType.Default
				|| Options.ShapeDrawing == DrawOptions.ShapeDrawingType.Paint)
			{
				PrepareForFill();
				if (this.Canvas.Doc.AddOval(true) <= 0)
				{
					throw IGException.Create("Could not draw oval.");
				}
			}
			if (Options.ShapeDrawing == DrawOptions.ShapeDrawingType.Default
				|| Options.ShapeDrawing == DrawOptions.ShapeDrawingType.Draw)
			{
				PrepareForStroke();
				if (this.Canvas.Doc.AddOval(false) <= 0)
				{
					throw IGException.Create("Could not draw oval.");
				}
			}
		}
		/// <summary>
		/// A line has no interior, so only Default and Draw modes draw it, and Paint mode draws
		/// nothing.
		/// </summary>
		private void DrawLine()
		{
			if (Options.ShapeDrawing == DrawOptions.ShapeDrawingType.Default
				|| Options.ShapeDrawing == DrawOptions.ShapeDrawingType.Draw)
			{
				PrepareForStroke();
				// The path is left open: the points are joined in order without returning to the
				// first.
				if (this.Canvas.Doc.AddPoly(IGPoint.FromPoints(PdfPoints(false)), false) <= 0)
				{
					throw IGException.Create("Could not draw line.");
				}
			}
		}
		private void DrawPolygon()
		{
			if (Options.ShapeDrawing == DrawOptions.ShapeDrawingType.Default
				|| Options.ShapeDrawing == DrawOptions.ShapeDrawingType.Paint)
			{
				PrepareForFill();
				// Both passes close the path by repeating the first point.
				if (this.Canvas.Doc.AddPoly(IGPoint.FromPoints(PdfPoints(true)), true) <= 0)
				{
					throw IGException.Create("Could not draw polygon.");
				}
			}
			if (Options.ShapeDrawing == DrawOptions.ShapeDrawingType.Default
				|| Options.ShapeDrawing == DrawOptions.ShapeDrawingType.Draw)
			{
				PrepareForStroke();
				if (this.Canvas.Doc.AddPoly(IGPoint.FromPoints(PdfPoints(true)), false) <= 0)
				{
					throw IGException.Create("Could not draw polygon.");
				}
			}
		}
		/// <summary>
		/// A vector pattern is converted to raster and written back into Options, so it is
		/// converted only once per options object. With no pattern, the paint color is used.
		/// </summary>
		private void PrepareForFill()
		{
			if (Options.Pattern != null)
			{
				if (!Options.Pattern.IsRaster)
				{
					Options.Pattern = Options.Pattern.ToRaster();
				}
				this.Canvas.Doc.Pattern = this.Canvas.Doc.AddPattern(Options.Pattern.RealImage);
			}
			else
			{
				this.Canvas.Doc.Color.SetColor(Options.PaintColor.mColor);
			}
		}
		internal void PrepareForStroke()
		{
			// Clears any pattern left by a fill pass so the outline uses the pen color.
			if (this.Canvas.Doc.Pattern != 0)
			{
				this.Canvas.Doc.Pattern = 0;
			}
			this.Canvas.Doc.Color.SetColor(Options.PenColor.mColor);
			this.Canvas.Doc.Width = Options.PenSize;
		}
		/// <summary>
		/// Converts each option point to PDF coordinates. With closePath the first point is
		/// appended again, so three points give four entries.
		/// </summary>
		private IGPoint[] PdfPoints(bool closePath)
		{
			IGPoint[] points = new IGPoint[Options.Points.Count + (closePath ? 1 : 0) ];
			int i = 0;
			foreach (IGPoint p in Options.Points)
			{
				points[i++] = new IGPoint(CoordUtils.ToPdf(p));
			}
			if (closePath)
			{
				points[i] = new IGPoint(CoordUtils.ToPdf(Options.Points[0]));
			}
			return points;
		}
		#region public Properties
		public ShapeType Shape
		{
			get { return mShape; }
			set { mShape = value; }
		}
		#endregion

		#region internal Properties
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal DrawOptions Options
		{
			get { return mOptions; }
			set { mOptions = value; }
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal Canvas Canvas
		{
			get { return mCanvas; }
			set { mCanvas = value; }
		}
		#endregion
	}
}
