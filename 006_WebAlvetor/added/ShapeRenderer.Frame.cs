// Restored for the build: the frame settings RenderCache gives the renderer before Draw (missing from every copy).
// SetBrush(Color32?: the codec's optional brush) is the background Render paints when the movie gives none
// (Anchor, read there as .HasValue/.Value beside the root's BackgroundColor). SetMediaRect/SetClipRect: Render
// paints that background into clipRoot (ApplyClipRegion(colour, rect)) and clips the drawing to maskRoot
// (SetClipBounds before, ApplyClip narrowing the recorded bounds after): the media rect is the first, the clip
// rect the second. Draw(container) renders the container's document with its change set (ElementBinding's one
// ScriptDocument getter, NamedChildContainer's one DiffSet getter).
internal sealed partial class ShapeRenderer
{
	private Color32? Anchor;

	public void SetBrush(Color32? brush) { Anchor = brush; }
	public void SetMediaRect(Rectangle2 bounds) { SetClipRoot(bounds); }
	public void SetClipRect(Rectangle2 bounds) { SetMaskRoot(bounds); }
	public void Draw(NamedChildContainer container) { Render(container.GetStyle(), container.GetChildSet()); }
}
