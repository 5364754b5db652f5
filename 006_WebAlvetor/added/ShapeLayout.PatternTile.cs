internal sealed partial class ShapeLayout<T0, T1>
{
	private IDrawingContext GetPatternTileContext(PathSegment2 pattern, in ImageOutput.ExportOptions options, ElementRegistry.ElementFactory factory)
	{
		string key = ComputeDigest(pattern.GetResources().ReadPixels());
		IDrawingContext context = registry.Find(key);
		if (context == null)
		{
			AffineMatrix3 placement = new AffineMatrix3(1d, 0d, 0d, 1d, pattern.Column, pattern.Row);
			placement.Append(initialTransform);
			using (TiledImageEncoder<T0, T1> encoder = new TiledImageEncoder<T0, T1>(pattern, new StateStack<T0, T1>.StackFrame(), placement, false))
			{
				context = factory(encoder.CreateOutput(ImageFormat2.None), key);
				context.SetClipBounds(pattern.X, pattern.Y, pattern.Width, pattern.Height);
				context.SetTransform(in options);
			}
			registry.Add(key, context);
		}
		return context;
	}
}
