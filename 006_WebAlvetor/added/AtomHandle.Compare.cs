using WebAlvetor.IG.Internal;

internal partial struct AtomHandle
{
	public int CompareContent(AtomHandle other)
	{
		if (Product.Uses32Bit)
		{
			return NativeMethods.NAtom_Compare(handle, other.handle, 0);
		}
		return NativeMethods.NAtom_Compare_64(handle, other.handle, 0);
	}
}
