namespace WebAlvetor.FlashEngine {
	using System.Drawing;
	using System.Drawing.Drawing2D;

	/// <summary>
	/// Stroke settings for drawing lines. A new pen has the same defaults as a fresh
	/// PdfGraphicsState: miter limit 10, miter joins and flat caps.
	/// </summary>
	internal sealed class PdfPen {
		private PdfColor _color;
		private double _width;
		private double _miterLimit;
		private LineJoin _lineJoin;
		private LineCap _lineCap;

		/// <summary>
		/// Constructor.
		/// </summary>
		public PdfPen(Color color, double width)
			: this(new PdfRgbColor(color), width) {
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		public PdfPen(PdfColor color, double width) {
			// The colour object is kept by reference and is not copied.
			_color = color;
			_width = width;
			_miterLimit = 10;
			_lineJoin = LineJoin.MiterClipped;
			_lineCap = LineCap.Flat;
		}

		/// <summary>
		/// Gets or sets the color of this pen.
		/// </summary>
		public PdfColor Color {
			get { return _color; }
			set { _color = value; }
		}

		/// <summary>
		/// Gets or sets the width of this pen.
		/// </summary>
		public double Width {
			get { return _width; }
			set { _width = value; }
		}

		/// <summary>
		/// Gets or sets the miter limit of this pen.
		/// </summary>
		public double MiterLimit {
			get { return _miterLimit; }
			set { _miterLimit = value; }
		}

		/// <summary>
		/// Gets or sets the join style for the ends of two consecutive lines
		/// drawn with this pen.
		/// </summary>
		public LineJoin LineJoin {
			get { return _lineJoin; }
			set { _lineJoin = value; }
		}

		/// <summary>
		/// Gets or sets the cap style used at the beginning and end of lines drawn
		/// with this pen.
		/// </summary>
		public LineCap LineCap {
			get { return _lineCap; }
			set { _lineCap = value; }
		}
	}
}
