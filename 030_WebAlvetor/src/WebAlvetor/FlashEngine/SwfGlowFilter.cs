/*
 * Glow filter with a colour. Through its interface it exposes the Inner bit of the inherited
 * filter flags and reports alpha as the colour's 0 to 255 A channel.
 */
using System.Drawing;

namespace WebAlvetor.FlashEngine
{
	sealed class SwfGlowFilter : SwfColoredFilter, ISwfGlowFilter
	{
		public Color Color;
		
		public SwfGlowFilter() : base() { }

		public override SwfFilterType FilterType
		{
			get { return SwfFilterType.Glow; }
		}

		bool ISwfGlowFilter.Inner
		{
			get { return FilterFlags.Inner; }
		}

		Color ISwfGlowFilter.Color
		{
			get { return Color; }
		}

		double ISwfGlowFilter.Alpha255
		{
			get { return Color.A; }
		}
	}
}
