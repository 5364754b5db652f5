namespace WebAlvetor.FlashEngine {
	using System.Drawing.Drawing2D;

	/// <summary>
	/// Mirrors the PDF graphics state the content stream has set, so the writer can tell which
	/// operators are needed to reach a wanted state.
	/// </summary>
	internal sealed class PdfGraphicsState {
		/// <summary>
		/// The combination of the ClipExtGState and MatrixAfterClipExtGState values
		/// means that a null MatrixAfterClipExtGState value may represent either an
		/// identity transform matrix (in the case when ClipExtGState is null)
		/// or a clip ExtGState that was set before the current transformation matrix
		/// was established (in the case where ClipExtGState is not null).
		/// 
		/// null ClipExtGState and null MatrixAfterClipExtGState mean that the current
		/// transformation matrix is an identity matrix.
		/// 
		/// not-null ClipExtGState and null MatrixAfterClipExtGState mean that the
		/// current transformation matrix was established before the ClipExtGState
		/// variable was set. In this case we have to establish a transform matrix matching
		/// the _matrix variable before we can put down the current clip. All clip
		/// paths currently put down have to be intersected with the current clip region
		/// before it can be set - for this we have to set the transform matrix.
		/// 
		/// not-null ClipExtGState and not-null MatrixAfterClipExtGState mean that clip
		/// paths can be put down without a transform being necessary first, as the
		/// transform has already been put down. The MatrixAfterClipExtGState value tells
		/// us what the transform matrix should look like after put the clip.
		/// </summary>
		private Resource<IndirectObject> _clipExtGState;
		private MatrixD _matrixAfterClipExtGState;
		private MatrixD _matrix;
		private PdfColor _fillColor;
		private PdfColor _strokeColor;
		private double _lineWidth;
		private double _miterLimit;
		private LineJoin _lineJoin;
		private LineCap _lineCap;

		/// <summary>
		/// Constructor.
		/// </summary>
		public PdfGraphicsState() {
			Clear();
		}

		/// <summary>
		/// Copy constructor.
		/// </summary>
		public PdfGraphicsState(PdfGraphicsState v) {
			_clipExtGState = v._clipExtGState;
			// The matrices are cloned so that changes to one state do not reach a saved copy;
			// colours and the clip resource stay shared.
			_matrixAfterClipExtGState = (v._matrixAfterClipExtGState == null ? null : v._matrixAfterClipExtGState.Clone());
			_matrix = v._matrix.Clone();
			_fillColor = v._fillColor;
			_strokeColor = v._strokeColor;
			_lineWidth = v._lineWidth;
			_miterLimit = v._miterLimit;
			_lineJoin = v._lineJoin;
			_lineCap = v._lineCap;
		}

		/// <summary>
		/// Initializes the state.
		/// </summary>
		public void Clear() {
			// Starts with an empty clip resource rather than null.
			_clipExtGState = new Resource<IndirectObject>();
			_matrixAfterClipExtGState = null;
			_matrix = new MatrixD();
			// The defaults follow the PDF initial graphics state: black fill and stroke, line
			// width 1, miter limit 10, miter joins and butt caps.
			_fillColor = new PdfGrayColor(0);
			_strokeColor = new PdfGrayColor(0);
			_lineWidth = 1;
			_miterLimit = 10;
			_lineJoin = LineJoin.MiterClipped;
			_lineCap = LineCap.Flat;
		}

		/// <summary>
		/// Gets or sets the clipping path.
		/// </summary>
		public Resource<IndirectObject> ClipExtGState {
			get { return _clipExtGState; }
			set { _clipExtGState = value; }
		}

		/// <summary>
		/// Read together with ClipExtGState; see the notes on _clipExtGState for what a null value
		/// means.
		/// </summary>
		public MatrixD MatrixAfterClipExtGState {
			get { return _matrixAfterClipExtGState; }
			set { _matrixAfterClipExtGState = value; }
		}

		/// <summary>
		/// Gets or sets the transformation matrix.
		/// </summary>
		public MatrixD Matrix {
			get { return _matrix; }
			set { _matrix = value; }
		}

		/// <summary>
		/// Gets or sets the fill color.
		/// </summary>
		public PdfColor FillColor {
			get { return _fillColor; }
			set { _fillColor = value; }
		}

		/// <summary>
		/// Gets or sets the stroke/outline color.
		/// </summary>
		public PdfColor StrokeColor {
			get { return _strokeColor; }
			set { _strokeColor = value; }
		}

		/// <summary>
		/// Gets or sets the width of a line segment to be filled.
		/// </summary>
		public double LineWidth {
			get { return _lineWidth; }
			set { _lineWidth = value; }
		}

		/// <summary>
		/// Gets or sets the maximum length of spikes that are produced
		/// when lines join at sharp angles.
		/// </summary>
		public double MiterLimit {
			get { return _miterLimit; }
			set { _miterLimit = value; }
		}

		/// <summary>
		/// Gets or sets how joins in a geometric path are displayed.
		/// </summary>
		public LineJoin LineJoin {
			get { return _lineJoin; }
			set { _lineJoin = value; }
		}

		/// <summary>
		/// Gets or sets how the ends of a geometric path are displayed.
		/// </summary>
		public LineCap LineCap {
			get { return _lineCap; }
			set { _lineCap = value; }
		}
	}
}
