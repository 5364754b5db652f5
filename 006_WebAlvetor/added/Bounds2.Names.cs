internal partial struct Bounds2
{
	public int xqw { get { return Width; } set { Width = value; } }
	public int xqx { get { return Height; } set { Height = value; } }
}
