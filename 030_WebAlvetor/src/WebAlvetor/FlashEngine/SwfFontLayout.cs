/*
 * Holds a font's layout metrics: ascent, descent and leading, per-glyph advance and bounds tables,
 * and kerning pairs that adjust the spacing between two character codes.
 */
using System.Drawing;

namespace WebAlvetor.FlashEngine
{
	sealed class SwfFontLayout
	{
		[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
		public struct Kerning
		{
			public char Code1;
			public char Code2;
			public short Adjustment;
		}
		
		public short Ascent;
		public short Descent;
		public short Leading;
		public short[] AdvanceTable;
		public Rectangle[] BoundsTable;
		public Kerning[] KerningTable;

		public SwfFontLayout() : base() { }
	}
}
