internal sealed partial class ShapeRenderer
{
	internal enum PaintKind
	{
		Image,
		Mask,
	}

	internal delegate void PaintHandler(object sender, BitmapRequestEventArgs args);

	internal delegate void ChangeHandler(object sender, ImageReadyEventArgs args);

	private PaintHandler BitmapRequested;
	private ChangeHandler ImageReady;

	public void SetPaintHandler(PaintHandler handler) { AddBitmapRequested(handler); }
	public void SetChangeHandler(ChangeHandler handler) { AddImageReady(handler); }
	public void ResetHandlers() { ClearHandlers(); }
	public ContentStateManager GetStateManager() { return GetContext(); }
}
