/*
 * Immutable record of two int indexes and four double edges, layered on the ColorSpaceBase
 * settings that the constructor fills from its arguments.
 */
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;
using WebAlvetor.ImageGlue8;

internal sealed class GlyphRun : ColorSpaceBase
{
	public readonly int FirstIndex;

	public readonly int LastIndex;

	public readonly double Left;

	public readonly double Top;

	public readonly double Right;

	public readonly double Bottom;

	internal GlyphRun(int bitsPerComponent, int componentCount, int firstIndex, int lastIndex, double left, double top, double right, double bottom, string name, MetadataInfo metadata)
	{
		SetRenderingIntent(new AffineMatrix());
		SetBitsPerComponent(bitsPerComponent);
		SetComponentCount(componentCount);
		FirstIndex = firstIndex;
		LastIndex = lastIndex;
		Left = left;
		Top = top;
		Right = right;
		Bottom = bottom;
		SetName(name);
		SetProfile(metadata);
	}

	internal override RasterImage __n4644730fe587fae49fffe1b2()
	{
		// Returning null means callers asking this object for a RasterImage get none.
		return null;
	}
}
