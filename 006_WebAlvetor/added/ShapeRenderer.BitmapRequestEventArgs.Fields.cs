partial class ShapeRenderer
{
	partial class BitmapRequestEventArgs
	{
		private PaintKind Mode;
		// set by RequestBitmap, read by RenderCache.HandleGetItem, which sets Result (the tag handed back)
		public int Width;
		public int Height;
		public object Result;
	}
}
