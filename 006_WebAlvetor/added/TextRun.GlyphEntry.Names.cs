internal sealed partial class TextRun
{
	internal partial struct GlyphEntry
	{
		public uint Index { get { return CharIndex; } }

		public int Advance { get { return Width; } }
	}
}
