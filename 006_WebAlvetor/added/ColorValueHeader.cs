internal partial struct ColorValueHeader
{
	public BlendMode Kind;
}
