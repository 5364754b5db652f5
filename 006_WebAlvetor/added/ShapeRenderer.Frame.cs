// The frame settings RenderCache gives the renderer before Draw.
internal sealed partial class ShapeRenderer
{
	private Color32? Anchor;

	public void SetBrush(Color32? brush) { Anchor = brush; }
	public void SetMediaRect(Rectangle2 bounds) { SetClipRoot(bounds); }
	public void SetClipRect(Rectangle2 bounds) { SetMaskRoot(bounds); }
	public void Draw(NamedChildContainer container) { Render(container.GetStyle(), container.GetChildSet()); }
}
