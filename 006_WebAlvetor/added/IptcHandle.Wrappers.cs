using System;
using WebAlvetor.IG.Internal;

internal partial struct IptcHandle
{
	public static IptcHandle Create()
	{
		return new IptcHandle(Product.Uses32Bit ? NativeMethods.Create32(NativeHandleHolder.GetHandle()) : NativeMethods.Create64(NativeHandleHolder.GetHandle()));
	}

	public IptcItemHandle Add(string field, bool replace)
	{
		return new IptcItemHandle(Product.Uses32Bit ? NativeMethods.Add32(handle, field, replace) : NativeMethods.Add64(handle, field, replace));
	}

	public int IndexOf(string name)
	{
		return Product.Uses32Bit ? NativeMethods.GetItem32(handle, name) : NativeMethods.GetItem64(handle, name);
	}

	public string GetValue(string field)
	{
		return Product.Uses32Bit ? NativeMethods.Value32(handle, field) : NativeMethods.Value64(handle, field);
	}

	public string GetValues(string field, string delimiter)
	{
		return Product.Uses32Bit ? NativeMethods.Values32(handle, field, delimiter) : NativeMethods.Values64(handle, field, delimiter);
	}
}
