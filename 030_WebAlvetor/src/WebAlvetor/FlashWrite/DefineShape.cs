using System.Diagnostics;
using System.Drawing;

using WebAlvetor.FlashEngine;

#nullable disable

namespace WebAlvetor.FlashWrite
{
	internal static partial class DefineShape
	{
		/// <summary>
		/// Writes a colour for a shape record and returns the byte count; version 3 writes the
		/// alpha byte after the colour, other versions write it without alpha.
		/// </summary>
		public static uint WriteColorTo(SwfWriter writer, int shapeVersion, Color color)
		{
			if (shapeVersion == 3)
			{
				uint written = TagCore.WriteColorTo(writer, System.Drawing.Color.FromArgb(0, color));
				writer.WriteByte(color.A);
				return 1 + written;
			}

			// Versions other than 3 carry no alpha, so the colour is expected to be opaque here.
			Debug.Assert(color.A == 255);

			return TagCore.WriteColorTo(writer, color);
		}
	}
}
