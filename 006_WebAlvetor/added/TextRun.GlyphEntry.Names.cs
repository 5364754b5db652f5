// Restored for the build: ShapeRenderer reads a text run's glyph entries as Index (the glyph index looked up in the
// font's table) and Advance (added to the pen position): GlyphEntry's CharIndex and Width.
internal sealed partial class TextRun
{
	internal partial struct GlyphEntry
	{
		public uint Index { get { return CharIndex; } }

		public int Advance { get { return Width; } }
	}
}
