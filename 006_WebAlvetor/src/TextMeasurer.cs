/*
 * Measures how much room a string takes in a font by laying it out on a small off-screen canvas
 * that each instance creates and disposes. MeasureText marks the whole string as one character
 * range and collects the boxes the graphics layer returns for it. It keeps the furthest right and
 * bottom edges and scales both by 4/3. The shorter overloads pass int.MaxValue for any dimension
 * not given.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class TextMeasurer : IDisposable
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal PageRenderer2 canvas;
	private TextMeasurer ()
	{
		canvas = PageRenderer2.CreateForSize (1d, 1d, 72, 72);
	}
	public static TextMeasurer Create (RasterImageBase image)
	{
		// The image only has to be 1 by 1; nothing else uses it.
		if (image.GetWidth () != 1 || image.GetHeight () != 1)
			throw new ArgumentException (ManifestStrings.ResolveString (-42222807));
		return new TextMeasurer ();
	}
	~TextMeasurer ()
	{
		Dispose ();
	}
	public void Dispose ()
	{
		canvas.Dispose ();
		GC.SuppressFinalize (this);
	}
	public DoublePoint2 MeasureText (string text, SharedResource font, DoublePoint2 size)
	{
		DoublePoint2 extent = default(DoublePoint2);
		GraphicsCanvas graphics = new GraphicsCanvas (canvas);
		try {
			RectangleD area = new RectangleD (0d, 0d, size.GetX (), size.GetY ());
			RenderState state = default(RenderState);
			state.ResetDefaults ();
			GridPoint[] ranges = new GridPoint[1];
			ranges[0] = new GridPoint (0, text.Length - 1);
			state.SetItems<GridPoint> (ItemListFactory.CreateList (ranges));
			foreach (List<RectangleD> line in graphics.MeasureCharRanges<FontDescriptor2> (text, ref font.m_backing, in area, ref state)) {
				foreach (RectangleD box in line) {
					extent.SetX (Math.Max (extent.GetX (), box.X + box.Width));
					extent.SetY (Math.Max (extent.GetY (), box.Y + box.Height));
				}
			}
		}
		finally {
            graphics.Dispose ();
		}
		// A furthest right edge of 30 becomes 40.
		return new DoublePoint2 (extent.GetX () * 1.3333333333333333, extent.GetY () * 1.3333333333333333);
	}
	public DoublePoint2 MeasureText (string text, SharedResource font, int width)
	{
		return MeasureText (text, font, new DoublePoint2 (width, 2147483647d));
	}
	public DoublePoint2 MeasureText (string text, SharedResource font)
	{
		return MeasureText (text, font, new DoublePoint2 (2147483647d, 2147483647d));
	}
}
