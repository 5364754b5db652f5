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
