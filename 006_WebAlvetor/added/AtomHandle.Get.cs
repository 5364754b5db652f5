using WebAlvetor.IG.Internal;

internal partial struct AtomHandle
{
	public int GetInt32Prop(int kind, int index)
	{
		ErrorThrower.Default();
		return Product.Uses32Bit ? NativeMethods.NAtom_get_PropInt32(handle, kind, index) : NativeMethods.NAtom_get_PropInt32_64(handle, kind, index);
	}

	public long GetInt64Prop(int kind, int index)
	{
		ErrorThrower.Default();
		return Product.Uses32Bit ? NativeMethods.NAtom_get_PropInt64(handle, kind, index) : NativeMethods.NAtom_get_PropInt64_64(handle, kind, index);
	}

	public double GetDoubleProp(int kind, int index)
	{
		ErrorThrower.Default();
		return Product.Uses32Bit ? NativeMethods.NAtom_get_PropDouble(handle, kind, index) : NativeMethods.NAtom_get_PropDouble_64(handle, kind, index);
	}

	public string GetStringProp(int kind, int index)
	{
		ErrorThrower.Default();
		return Product.Uses32Bit ? NativeMethods.NAtom_get_PropString(handle, kind, index) : NativeMethods.NAtom_get_PropString_64(handle, kind, index);
	}
}
