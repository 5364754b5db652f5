using System;
using WebAlvetor.ImageGlue.Internal;
using WebAlvetor.ABCpdf8;
using System.Drawing;

namespace WebAlvetor.ImageGlue6
{
	/// <summary>
	/// Class representing a shape - internal.
	/// </summary>
	internal sealed class XShape
	{
		/// <summary>
		/// Enumeration of the kinds of shape we can draw.
		/// </summary>
		public enum ShapeType { Rectangle, Line, Polygon, RoundRectangle, Oval };

		private ShapeType mShape;
		private DrawOptions mOptions;
		private Canvas mCanvas;

		/// <summary>
		/// Creates a new shape object.
		/// </summary>
		/// <param name="inShape">The enum value of the shape we will draw.</param>
		/// <param name="inCanvas">The canvas onto which the shape will be drawn.</param>
		/// <param name="inOptions">The drawing options to use when drawing the shape.</param>
		public XShape(ShapeType inShape, Canvas inCanvas, DrawOptions inOptions)
		{
			mShape = inShape;
			mCanvas = inCanvas;
			mOptions = inOptions;
		}

		/// <summary>
		/// Creates a new shape object.
		/// </summary>
		/// <param name="inShape">The string name of the shape we will draw.</param>
		/// <param name="inCanvas">The canvas onto which the shape will be drawn.</param>
		/// <param name="inOptions">The drawing options to use when drawing the shape.</param>
		public XShape(string inShape, Canvas inCanvas, DrawOptions inOptions)
		{
			mShape = GetType(inShape);
			mCanvas = inCanvas;
			mOptions = inOptions;
		}

		/// <summary>
		/// Convert a string representation of a shape into a ShapeType.
		/// </summary>
		/// <param name="inString">The string name of the shape.</param>
		/// <returns>A ShapeType enum value representing the shape.</returns>
		private static ShapeType GetType(string inString)
		{
			try
			{
				// A full enum name is matched first, ignoring case. The short forms rect, poly and
				// roundrect are tried only when that parse fails.
				return (ShapeType)Enum.Parse(typeof(ShapeType), inString, true);
			}
			catch (ArgumentException)
			{
				if (Utils.IsSame(inString, "rect"))
				{
					return ShapeType.Rectangle;
				}
				if (Utils.IsSame(inString, "poly"))
				{
					return ShapeType.Polygon;
				}
				if (Utils.IsSame(inString, "roundrect"))
				{
					return ShapeType.RoundRectangle;
				}

				// Other names that Enum.Parse rejects end here with an IGException, while a null
				// name is not an ArgumentException and is not caught.
				throw IGException.Create(string.Format("Invalid shape name: {0}", inString));
			}
		}

		/// <summary>
		/// Draws the shape onto the canvas.
		/// </summary>
		/// <returns>The IGRect bounding the shape after drawing, in
		/// canvas space.</returns>
		public IGRect Draw()
		{
			IGPoint size = Canvas.GetSize();

			// The canvas is resized for the current size, and resizing is then switched off so
			// that GetRect and the final resize do not resize it again. This leaves the options
			// changed after Draw returns.
			Options.ResizeTheCanvas(Canvas, size, true);
			Options.ResizeCanvas = DrawOptions.ResizeType.NeverResize;

			IGRect outRect = Options.GetRect(size);

			Options.SetDocRect(Canvas, outRect);

			DrawTheShape();

			Options.ResizeTheCanvas(Canvas, outRect);

			return outRect;
		}

		/// <summary>
		/// Draws the shape.
		/// </summary>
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
					throw IGException.Create("Unreckognized shape type");
			}
		}

		/// <summary>
		/// Draws a rectangle on the canvas.
		/// </summary>
		private void DrawRectangle()
		{
			Size corner = new Size(0, 0);
			if (this.mShape == ShapeType.RoundRectangle)
			{
				Size optionsCornerSize = Options.CornerSize;
				// The corner size is halved before conversion to PDF scale, so a 20 by 10 corner
				// passes 10 by 5 in PDF units to FillRect and FrameRect.
				corner.Width = (int)CoordUtils.ToPdfScale(optionsCornerSize.Width / 2);
				corner.Height = (int)CoordUtils.ToPdfScale(Options.CornerSize.Height / 2);
			}

			if (Options.ShapeDrawing == DrawOptions.ShapeDrawingType.Both || Options.ShapeDrawing == DrawOptions.ShapeDrawingType.Paint)
			{
				PrepareForFill();

				// A result of zero or less from the doc means nothing was added, and this is
				// treated as a failure.
				if (Canvas.Doc.FillRect(corner.Width, corner.Height) <= 0)
				{
					throw IGException.Create("Could not draw rect.");
				}
			}
			if (Options.ShapeDrawing == DrawOptions.ShapeDrawingType.Both || Options.ShapeDrawing == DrawOptions.ShapeDrawingType.Draw)
			{
				PrepareForStroke();

				if (Canvas.Doc.FrameRect(corner.Width, corner.Height, true) <= 0)
				{
					throw IGException.Create("Could not draw rect.");
				}
			}
		}

		/// <summary>
		/// Draws an oval on the canvas.
		/// </summary>
		private void DrawOval()
		{
			if (Options.ShapeDrawing == DrawOptions.ShapeDrawingType.Both || Options.ShapeDrawing == DrawOptions.ShapeDrawingType.Paint)
			{
				PrepareForFill();

				if (Canvas.Doc.AddOval(true) <= 0)
				{
					throw IGException.Create("Could not draw oval.");
				}
			}
			if (Options.ShapeDrawing == DrawOptions.ShapeDrawingType.Both || Options.ShapeDrawing == DrawOptions.ShapeDrawingType.Draw)
			{
				PrepareForStroke();

				if (Canvas.Doc.AddOval(false) <= 0)
				{
					throw IGException.Create("Could not draw oval.");
				}
			}
		}

		/// <summary>
		/// Draws a line on the canvas.
		/// </summary>
		private void DrawLine()
		{
			if (Options.ShapeDrawing == DrawOptions.ShapeDrawingType.Both || Options.ShapeDrawing == DrawOptions.ShapeDrawingType.Paint)
			{
				// When painting, a line is filled as a closed polygon. The stroke below stays open.
				PrepareForFill();

				if (Canvas.Doc.AddPoly(IGPoint.FromPoints(PdfPoints(true)), true) <= 0)
				{
					throw IGException.Create("Could not draw polygon.");
				}
			}
			if (Options.ShapeDrawing == DrawOptions.ShapeDrawingType.Both || Options.ShapeDrawing == DrawOptions.ShapeDrawingType.Draw)
			{
				PrepareForStroke();

				if (Canvas.Doc.AddPoly(IGPoint.FromPoints(PdfPoints(false)), false) <= 0)
				{
					throw IGException.Create("Could not draw line.");
				}
			}
		}

		/// <summary>
		/// Draws a polygon on the canvas.
		/// </summary>
		private void DrawPolygon()
		{
			if (Options.ShapeDrawing == DrawOptions.ShapeDrawingType.Both || Options.ShapeDrawing == DrawOptions.ShapeDrawingType.Paint)
			{
				PrepareForFill();

				if (Canvas.Doc.AddPoly(IGPoint.FromPoints(PdfPoints(true)), true) <= 0)
				{
					throw IGException.Create("Could not draw polygon.");
				}
			}
			if (Options.ShapeDrawing == DrawOptions.ShapeDrawingType.Both || Options.ShapeDrawing == DrawOptions.ShapeDrawingType.Draw)
			{
				PrepareForStroke();

				if (Canvas.Doc.AddPoly(IGPoint.FromPoints(PdfPoints(true)), false) <= 0)
				{
					throw IGException.Create("Could not draw polygon.");
				}
			}
		}

		/// <summary>
		/// Sets drawing state for fills in the current doc.
		/// </summary>
		private void PrepareForFill()
		{
			if (!Options.Pattern.IsNull)
			{
				Canvas.Doc.Pattern = Canvas.Doc.AddPattern(new XImage(Options.Pattern));
			}
			else
			{
				Canvas.Doc.Color.SetColor(Options.PaintColor.mColor);
			}
		}

		/// <summary>
		/// Sets drawing state for strokes in the current doc.
		/// </summary>
		internal void PrepareForStroke()
		{
			// The fill pattern is cleared so that the stroke uses the pen colour and not a pattern
			// left by PrepareForFill.
			if (Canvas.Doc.Pattern != 0)
			{
				Canvas.Doc.Pattern = 0;
			}
			Canvas.Doc.Color.SetColor(Options.PenColor.mColor);
			Canvas.Doc.Width = Options.PenSize;
		}

		/// <summary>
		/// Converts the points of a poly line to pdf coords.
		/// </summary>
		/// <param name="closePath">Should we close the path by 
		/// repeating the first point as the extra last point?</param>
		/// <returns>An array of IGPoints, each with pdf point coordinates.
		/// </returns>
		private IGPoint[] PdfPoints(bool closePath)
		{
			// A closed path needs one extra slot so the first point can be repeated at the end.
			// This means Points must hold at least one point whenever closePath is true.
			IGPoint[] pdf = new IGPoint[Options.Points.Count + (closePath ? 1 : 0)];

			int index = 0;
			foreach (IGPoint point in Options.Points)
			{
				pdf[index++] = CoordUtils.ToPdf(point);
			}

			if (closePath)
			{
				pdf[index] = CoordUtils.ToPdf(Options.Points[0]);
			}

			return pdf;
		}

		/// <summary>
		/// The enum value of this shape.
		/// </summary>
		public ShapeType Shape
		{
			get { return mShape; }
			set { mShape = value; }
		}

		/// <summary>
		/// The drawing options to be used while drawing this shape.
		/// </summary>
		internal DrawOptions Options
		{
			get { return mOptions; }
			set { mOptions = value; }
		}

		/// <summary>
		/// The canvas this shape is to be drawn onto.
		/// </summary>
		internal Canvas Canvas
		{
			get { return mCanvas; }
			set { mCanvas = value; }
		}
	}
}
