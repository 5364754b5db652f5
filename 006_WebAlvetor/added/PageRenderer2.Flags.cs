// Restored for the build: the ImageGlue8 and ImageGlue9 effects mark the canvas after changing its raster, in twin
// statements (`bitmap.ToCanvas().NeedsFlush = true; bitmap.Generation++;` in ImageGlue8, `…NeedsRender = true;` in
// ImageGlue9): one flag under two names ("the canvas is flagged for flushing so that the cached output is rebuilt
// from the changed raster"). Kept as the renderer's state; nothing in the code reads it yet.
partial class PageRenderer2
{
	public bool NeedsRender { get; set; }

	public bool NeedsFlush
	{
		get { return NeedsRender; }
		set { NeedsRender = value; }
	}
}
