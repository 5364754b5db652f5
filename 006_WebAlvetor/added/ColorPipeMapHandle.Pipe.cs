using System;
using WebAlvetor.IG.Internal;

// Restored for the build: the wrapper over the declared, unwrapped NColorPipeMap_GetColorPipe(owner, map, name, index,
// source, target) that PageRef.ResolveObject (added/PageRef.ColorPipe.cs) calls; as the native class's comment says,
// GetColorPipe without a suffix binds the 64-bit DLL and "2" the 32-bit one. The pipe is a plain NativeHandle8 value
// (zero = no pipe).
partial struct ColorPipeMapHandle
{
	internal NativeHandle8 GetColorPipe(IntPtr owner, string name, int index, IntPtr source, IntPtr target)
	{
		return new NativeHandle8(Product.Uses32Bit
			? ColorPipeMapNative.NColorPipeMap_GetColorPipe2(owner, handle, name, index, source, target)
			: ColorPipeMapNative.NColorPipeMap_GetColorPipe(owner, handle, name, index, source, target));
	}
}
