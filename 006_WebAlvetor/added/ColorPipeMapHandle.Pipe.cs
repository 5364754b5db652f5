using System;
using WebAlvetor.IG.Internal;

partial struct ColorPipeMapHandle
{
	internal NativeHandle8 GetColorPipe(IntPtr owner, string name, int index, IntPtr source, IntPtr target)
	{
		return new NativeHandle8(Product.Uses32Bit
			? ColorPipeMapNative.NColorPipeMap_GetColorPipe2(owner, handle, name, index, source, target)
			: ColorPipeMapNative.NColorPipeMap_GetColorPipe(owner, handle, name, index, source, target));
	}
}
