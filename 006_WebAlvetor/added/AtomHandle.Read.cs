using WebAlvetor.IG.Internal;

internal partial struct AtomHandle
{
	public bool ReadInt32(DocumentHandle document, int kind, int index, ref int value)
	{
		ErrorThrower.Default();
		return Product.Uses32Bit ? NativeMethods.NAtom_GetIndexedItemInt32(handle, document.ToIntPtr(), kind, index, ref value) : NativeMethods.NAtom_GetIndexedItemInt32_64(handle, document.ToIntPtr(), kind, index, ref value);
	}

	public bool ReadInt32(DocumentHandle document, int kind, string key, ref int value)
	{
		ErrorThrower.Default();
		return Product.Uses32Bit ? NativeMethods.NAtom_GetMappedItemInt32(handle, document.ToIntPtr(), kind, key, ref value) : NativeMethods.NAtom_GetMappedItemInt32_64(handle, document.ToIntPtr(), kind, key, ref value);
	}

	public bool ReadDouble(DocumentHandle document, int kind, int index, ref double value)
	{
		ErrorThrower.Default();
		return Product.Uses32Bit ? NativeMethods.NAtom_GetIndexedItemDouble(handle, document.ToIntPtr(), kind, index, ref value) : NativeMethods.NAtom_GetIndexedItemDouble_64(handle, document.ToIntPtr(), kind, index, ref value);
	}

	public bool ReadDouble(DocumentHandle document, int kind, string key, ref double value)
	{
		ErrorThrower.Default();
		return Product.Uses32Bit ? NativeMethods.NAtom_GetMappedItemDouble(handle, document.ToIntPtr(), kind, key, ref value) : NativeMethods.NAtom_GetMappedItemDouble_64(handle, document.ToIntPtr(), kind, key, ref value);
	}

	public string ReadString(DocumentHandle document, int kind, int index)
	{
		ErrorThrower.Default();
		return Product.Uses32Bit ? NativeMethods.NAtom_GetIndexedItemString(handle, document.ToIntPtr(), kind, index) : NativeMethods.NAtom_GetIndexedItemString_64(handle, document.ToIntPtr(), kind, index);
	}

	public string ReadString(DocumentHandle document, int kind, string key)
	{
		ErrorThrower.Default();
		return Product.Uses32Bit ? NativeMethods.NAtom_GetMappedItemString(handle, document.ToIntPtr(), kind, key) : NativeMethods.NAtom_GetMappedItemString_64(handle, document.ToIntPtr(), kind, key);
	}

	public bool ReadOwnInt32(DocumentHandle document, int kind, ref int value)
	{
		ErrorThrower.Default();
		return Product.Uses32Bit ? NativeMethods.NAtom_GetInt32(handle, document.ToIntPtr(), kind, ref value) : NativeMethods.NAtom_GetInt32_64(handle, document.ToIntPtr(), kind, ref value);
	}

	public bool ReadOwnDouble(DocumentHandle document, int kind, ref double value)
	{
		ErrorThrower.Default();
		return Product.Uses32Bit ? NativeMethods.NAtom_GetDouble(handle, document.ToIntPtr(), kind, ref value) : NativeMethods.NAtom_GetDouble_64(handle, document.ToIntPtr(), kind, ref value);
	}

	public string ReadOwnString(DocumentHandle document, int kind)
	{
		ErrorThrower.Default();
		return Product.Uses32Bit ? NativeMethods.NAtom_GetString(handle, document.ToIntPtr(), kind) : NativeMethods.NAtom_GetString_64(handle, document.ToIntPtr(), kind);
	}
}
