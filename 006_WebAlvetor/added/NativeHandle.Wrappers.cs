// Restored for the build: wrappers of entry points NativeHandle declares and wraps nowhere, under the names the
// code calls. Create(): AffineTransform's constructors take a new transform from NativeHandle.Create() and their
// Dispose commits it (NTransform_Delete, then the holder reference is released, as the private constructor takes it);
// made as the code's other native objects are made, on the holder's engine handle (NativeThingHandle's
// NewFromString), with no source transform (a new identity transform; the older copy's NTransform.New() in
// 030 ABCpdf8 takes no source). GetString(): the reader beside SetText (NTransform_put_String), for
// AffineTransform.StringForm's getter. lfs(): Document2's DefaultTransformation setter gives the transformation it lets
// go a handle of its own (`abht = abht.lfs()`) before handing the new one's to the document: the one entry point that
// returns a transform is NTransform_New, and its source parameter is the transform to copy.
internal partial struct NativeHandle
{
	public NativeHandle lfs()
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
