using System;
using WebAlvetor.IG.Internal;

// Restored for the build: wrappers of the IPTC entry points this struct declares and nothing wrapped, under the
// names the IPTC classes of ImageGlue6/7/9 call (the older copy's NIPTCInfo, 030 ABCpdf7, wraps the same entry
// points as create/Add/Value/Values and the item lookup by name): Create() = NIptc_create on the engine's handle
// (the context argument every native constructor of this generation takes first, as NImage_New/NColorPipeMap_New
// do), owned through the registering constructor as Free expects; Add/AddItem(field, replace) = NIptc_Add (the new
// record, as GetItem wraps a record); IndexOf/GetIndex(name) = NIptc_get_IPTCItemString (the record index for a
// field name); GetValue/GetField(field) = NIptc_Value; GetValues/GetFields(field, delimiter) = NIptc_Values.
// Each branch on the entry whose DllImport names its library.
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

	public IptcItemHandle AddItem(string field, bool replace)
	{
		return Add(field, replace);
	}

	public int IndexOf(string name)
	{
		return Product.Uses32Bit ? NativeMethods.GetItem32(handle, name) : NativeMethods.GetItem64(handle, name);
	}

	public int GetIndex(string name)
	{
		return IndexOf(name);
	}

	public string GetValue(string field)
	{
		return Product.Uses32Bit ? NativeMethods.Value32(handle, field) : NativeMethods.Value64(handle, field);
	}

	public string GetField(string field)
	{
		return GetValue(field);
	}

	public string GetValues(string field, string delimiter)
	{
		return Product.Uses32Bit ? NativeMethods.Values32(handle, field, delimiter) : NativeMethods.Values64(handle, field, delimiter);
	}

	public string GetFields(string field, string delimiter)
	{
		return GetValues(field, delimiter);
	}
}
