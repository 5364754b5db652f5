/*
 * Reads stroke settings: the line matrix, then width, miter limit, cap and join bytes, a dash
 * array prefixed with a 16-bit count, and then dash phase, flatness and smoothness. Dispose
 * releases the matrix.
 */
namespace WebAlvetor.ABCpdf8.Internal.Render
{
	internal sealed class PdfStrokeInfo : Deserializable
	{
		private PdfMatrix					_lineMatrix = new PdfMatrix();
		private double						_lineWidth;
		private double						_miterLimit;
		private PdfLineCap					_lineCap;
		private PdfLineJoin					_lineJoin;
		private double[]					_dashArray;
		private double						_dashPhase;
		private double						_flatness;
		private double						_smoothness;
		public override void Dispose()
		{
			if (_lineMatrix != null)
				_lineMatrix.Dispose();
			base.Dispose();
		}
		public override void Deserialize(MessageReader reader)
		{
			// The matrix is created with the object and filled in place, so it has to be read
			// first to keep the stream aligned.
			LineMatrix.Deserialize(reader);
			_lineWidth		= reader.ReadDouble();
			_miterLimit		= reader.ReadDouble();
			_lineCap		= (PdfLineCap)reader.ReadByte();
			_lineJoin		= (PdfLineJoin)reader.ReadByte();
			// The count is read as Int16, so the dash array is limited to 32767 entries, and
			// exactly that many doubles follow before the dash phase.
			int n			= reader.ReadInt16();
			_dashArray		= reader.ReadDirectDoubleArray(n);
			_dashPhase		= reader.ReadDouble();
			_flatness		= reader.ReadDouble();
			_smoothness		= reader.ReadDouble();
		}
		public PdfMatrix LineMatrix
		{
			get { return _lineMatrix; }
		}
		public double LineWidth
		{
			get { return _lineWidth; }
		}
		public double MiterLimit
		{
			get { return _miterLimit; }
		}
		public PdfLineCap LineCap
		{
			get { return _lineCap; }
		}
		public PdfLineJoin LineJoin
		{
			get { return _lineJoin; }
		}
		public double[] DashArray
		{
			get { return _dashArray; }
		}
		public double DashPhase
		{
			get { return _dashPhase; }
		}
		public double Flatness
		{
			get { return _flatness; }
		}
		public double Smoothness
		{
			get { return _smoothness; }
		}
	}
}
