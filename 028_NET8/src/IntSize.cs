/// <summary>
/// Width and height as ints, passed by value to IBlockStorage.ReadBlock.
/// </summary>
internal struct IntSize
{
	public int Width;
	public int Height;
}
