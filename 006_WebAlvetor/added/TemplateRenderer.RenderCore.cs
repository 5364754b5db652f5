// Restored for the build: TemplateRenderer.RenderCore(), called by Render (after Attach, scale and kind are set) and
// declared nowhere. Its text is what ImageMapWriter stores for the element and later hands back to ElementBase2.
// ParseState before writing the tile, so it is ParseState's inverse: the bounds recomputed as ParseState recomputes them
// (the transform over 0,0 to the renderer's scale), and the eight '|'-separated fields ParseState reads: the six
// transform elements and the scale as invariant numbers, the kind by name (Enum.Parse). The older copy's element does
// the same (030 ABCpdf8 Exporters/ImageObject.CreateInfo "matrix|alpha|blendmode" read back by DecodeInfo).
internal sealed partial class TemplateRenderer<T0, T1>
{
	private string RenderCore()
	{
		transform.GetBounds(0, 0, renderer.GetScaleX(), renderer.GetScaleY(), out bounds.X, out bounds.Y, out bounds.Width, out bounds.Height);
		return string.Join("|", new string[] {
			InvariantNumbers.FormatNumber(transform.M11), InvariantNumbers.FormatNumber(transform.M12),
			InvariantNumbers.FormatNumber(transform.M21), InvariantNumbers.FormatNumber(transform.M22),
			InvariantNumbers.FormatNumber(transform.OffsetX), InvariantNumbers.FormatNumber(transform.OffsetY),
			InvariantNumbers.FormatNumber(scale), kind.ToString() });
	}
}
