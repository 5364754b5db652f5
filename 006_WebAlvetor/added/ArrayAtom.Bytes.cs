internal sealed partial class ArrayAtom
{
	public byte[] alcc() => GetBytes();
}
