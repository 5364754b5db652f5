internal partial struct NativeHandle
{
	public NativeHandle Copy()
	{
		return new NativeHandle(WebAlvetor.IG.Internal.Product.Uses32Bit ? NativeMethods.NTransform_New(NativeHandleHolder.GetHandle(), handle) : NativeMethods.NTransform_New64(NativeHandleHolder.GetHandle(), handle));
	}

	public static NativeHandle Create()
	{
		return new NativeHandle(WebAlvetor.IG.Internal.Product.Uses32Bit ? NativeMethods.NTransform_New(NativeHandleHolder.GetHandle(), System.IntPtr.Zero) : NativeMethods.NTransform_New64(NativeHandleHolder.GetHandle(), System.IntPtr.Zero));
	}

	public string GetString()
	{
		if (WebAlvetor.IG.Internal.Product.Uses32Bit)
		{
			return NativeMethods.NTransform_get_String(handle);
		}
		return NativeMethods.NTransform_get_String64(handle);
	}
}
