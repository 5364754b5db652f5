/*
 * Reads a brush as one type byte, followed by a pattern bitmap only when that byte's low bit is
 * set.
 */
namespace WebAlvetor.ABCpdf8.Internal.Render
{
	internal sealed class PdfBrush : Deserializable
	{
		private PdfBrushType				_type;
		private PdfPatternBitmap			_pattern;
		public override void Dispose()
		{
			if (_pattern != null)
				_pattern.Dispose();
			base.Dispose();
		}
		public override void Deserialize(MessageReader reader)
		{
			_type = (PdfBrushType)reader.ReadByte();
			// With type byte 3 a pattern is read; with 2 none is read and Pattern stays null.
			if (((byte)_type & 0x1) == 0x1)
			{
				_pattern = new PdfPatternBitmap();
				_pattern.Deserialize(reader);
			}
		}
		public PdfBrushType BrushType
		{
			get { return _type; }
		}
		public PdfPatternBitmap Pattern
		{
			get { return _pattern; }
		}
	}
}
