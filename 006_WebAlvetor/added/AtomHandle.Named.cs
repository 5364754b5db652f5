using WebAlvetor.IG.Internal;

internal partial struct AtomHandle
{
	public int GetNamedInt32(int kind, string name)
	{
		ErrorThrower.Default();
		return Product.Uses32Bit ? NativeMethods.NAtom_get_NamedInt32(handle, kind, name) : NativeMethods.NAtom_get_NamedInt32_64(handle, kind, name);
	}

	public double GetNamedDouble(int kind, string name)
	{
		ErrorThrower.Default();
		return Product.Uses32Bit ? NativeMethods.NAtom_get_NamedDouble(handle, kind, name) : NativeMethods.NAtom_get_NamedDouble_64(handle, kind, name);
	}

	public string GetNamedString(int kind, string name)
	{
		ErrorThrower.Default();
		return Product.Uses32Bit ? NativeMethods.NAtom_get_NamedString(handle, kind, name) : NativeMethods.NAtom_get_NamedString_64(handle, kind, name);
	}

	public AtomHandle GetNamedAtom(int kind, string name)
	{
		ErrorThrower.Default();
		return new AtomHandle(Product.Uses32Bit ? NativeMethods.NAtom_get_NamedIntPtr(handle, kind, name) : NativeMethods.NAtom_get_NamedIntPtr_64(handle, kind, name));
	}

	public AtomHandle GetAtomProp(int kind, int index)
	{
		ErrorThrower.Default();
		return new AtomHandle(Product.Uses32Bit ? NativeMethods.NAtom_get_PropIntPtr(handle, kind, index) : NativeMethods.NAtom_get_PropIntPtr_64(handle, kind, index));
	}

	public AtomHandle GetIndexedAtom(int kind, int index)
	{
		return GetAtomProp(kind, index);
	}

	public int FindAtomIndex(int flags, int index, int count, AtomHandle item)
	{
		ErrorThrower.Default();
		return Product.Uses32Bit ? NativeMethods.NAtom_GetIndexOfItem(handle, flags, index, count, item.handle) : NativeMethods.NAtom_GetIndexOfItem_64(handle, flags, index, count, item.handle);
	}

	public int GetInt(int kind, int index)
	{
		return GetInt32Prop(kind, index);
	}

	public static AtomHandle Create(AtomFlags kind)
	{
		ErrorThrower.Default();
		return new AtomHandle(Product.Uses32Bit ? NativeMethods.NAtom_NewFromType(NativeHandleHolder.GetHandle(), (int)kind) : NativeMethods.NAtom_NewFromType_64(NativeHandleHolder.GetHandle(), (int)kind));
	}

	public static AtomHandle Parse(string text)
	{
		ErrorThrower.Default();
		return new AtomHandle(Product.Uses32Bit ? NativeMethods.NAtom_NewFromString(NativeHandleHolder.GetHandle(), text) : NativeMethods.NAtom_NewFromString_64(NativeHandleHolder.GetHandle(), text));
	}
}
