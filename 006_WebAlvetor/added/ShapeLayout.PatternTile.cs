// Restored for the build: ShapeLayout.yrz(pattern, in options, factory), called for a run's start/end anchor whose
// brush is a pattern (RectMode.Context) and kept as the leading/trailing mark's drawing context; declared nowhere.
// ShapeLayout is the later generation of the older copy's path exporter (030 ABCpdf8 Internal/Exporters/PathObject.cs,
// built by HTMLExporter with the page transform and the external page transform = this layout's baseTransform and
// initialTransform, as ImageMapWriter passes pageMatrix and flippedMatrix); yrz is its AddPatternBitmap, written after
// it with this copy's parts: the pattern record PathSegment2 is PdfPatternBitmap's twin (Column/Row = Left/Top,
// X/Y/Width/Height = the view); the key is the digest of the pattern's pixels (MakeHash of the scan buffer =
// HashedNameBase.ComputeDigest(bytes)); the registry (= mImageCache) is asked first; else the tile image is made by
// TiledImageEncoder's PathSegment2 constructor (the code's one builder of a GeometryOperation from a pattern record),
// placed at (Column, Row) times the external page transform, and handed to the factory under the key (= the create
// callback with the hash as name); SetClipBounds(view) = SetView, SetTransform(in options) = Embed, then Add.
// The tile gets a fresh state frame (no clip payload: the older copy made the pattern bitmap without the path's clip),
// no padding and no requested format (ImageFormat2.None, as TiledImageEncoder's own callers ask for "no format").
// The encoder's input is released once the tile is embedded (the context keeps only the written tile's geometry).
internal sealed partial class ShapeLayout<T0, T1>
{
	private IDrawingContext yrz(PathSegment2 pattern, in ImageOutput.ExportOptions options, ElementRegistry.ElementFactory factory)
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
