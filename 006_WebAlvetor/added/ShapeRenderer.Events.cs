// Restored for the build: ShapeRenderer's image events (missing from every copy), from their users.
// RequestBitmap/RaiseImageReady invoke the backing fields BitmapRequested/ImageReady as (this, args), and
// RenderCache subscribes ShapeRenderer.PaintHandler(HandleGetItem(object, BitmapRequestEventArgs)) /
// ShapeRenderer.ChangeHandler(HandleSetItem(object, ImageReadyEventArgs)); the request kinds are
// ShapeRenderer.PaintKind.Image/Mask (the renderer names the fill kinds global::PaintKind beside it; the values
// are not shown and only compared by name). The handler's Result is the tag RaiseImageReady passes back
// (args.Tag), which RenderCache reads as args.State (its SkipToken replies).
// RenderCache calls SetPaintHandler/SetChangeHandler/ResetHandlers/GetStateManager: AddBitmapRequested/
// AddImageReady/ClearHandlers/GetContext (the members of those signatures).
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
