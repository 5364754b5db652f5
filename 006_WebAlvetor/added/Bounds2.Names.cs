// Restored for the build: NullableHelper writes a page's scaled device width and height into `info.Brush` as xqw and
// xqx; ReadOptions reads the same `format.Brush` back as Width and Height. xqw = Width, xqx = Height.
internal partial struct Bounds2
{
	public int xqw { get { return Width; } set { Width = value; } }
	public int xqx { get { return Height; } set { Height = value; } }
}
