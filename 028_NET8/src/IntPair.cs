/// <summary>
/// Two plain int fields, which IBlockStorage uses for an out size and for a pair array.
/// </summary>
internal struct IntPair
{
	public int First;
	public int Second;
}
