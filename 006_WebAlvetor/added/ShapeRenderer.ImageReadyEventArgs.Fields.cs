// Restored for the build: fields of ShapeRenderer.ImageReadyEventArgs missing from every copy; their types follow from what the code stores in them.
partial class ShapeRenderer
{
	partial class ImageReadyEventArgs
	{
		private IndirectObject Image2;
		// the request's tag: set by RaiseImageReady, read by RenderCache.HandleSetItem as State
		public object Tag;
		public object State { get { return Tag; } }
	}
}
