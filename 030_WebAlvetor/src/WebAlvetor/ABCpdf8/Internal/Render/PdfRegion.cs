/*
 * Reads a region as its fill rule flag, a 16-bit count n, n flag bytes and n points, and then a
 * bounding box.
 */
using System.Drawing;

namespace WebAlvetor.ABCpdf8.Internal.Render
{
	internal class PdfRegion : Deserializable
	{
		private bool						_evenOdd = true;
		private byte[]						_flags;
		private PointF[]					_points;
		private XRect						_bounds;
		public override void Dispose()
		{
			if (_bounds != null)
				_bounds.Dispose();
			base.Dispose();
		}
		public override void Deserialize(MessageReader reader)
		{
			_evenOdd		= reader.ReadBoolean();
			int n			= reader.ReadInt16();
			_flags			= reader.ReadDirectByteArray(n);
			_points			= reader.ReadDirectStructureArray<PointF>(n);

			_bounds			= new XRect();
			_bounds.Left	= reader.ReadDouble();
			_bounds.Top		= reader.ReadDouble();
			// Bounds arrive as width and height; for example Left 10 and width 5 give Right 15.
			_bounds.Right	= _bounds.Left + reader.ReadDouble();
			_bounds.Bottom	= _bounds.Top + reader.ReadDouble();

		}
		public bool EvenOdd
		{
			get { return _evenOdd; }
		}
		public byte[] Flags
		{
			get { return _flags; }
		}
		public PointF[] Points
		{
			get { return _points; }
		}
		public XRect Bounds
		{
			get { return _bounds; }
		}
	}
}
