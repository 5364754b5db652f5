using WebAlvetor.IG.Internal;

partial struct ColorPipeMapHandle
{
	public static ColorPipeMapHandle Create()
	{
		return new ColorPipeMapHandle(Product.Uses32Bit ? ColorPipeMapNative.NColorPipeMap_New(NativeHandleHolder.GetHandle()) : ColorPipeMapNative.NColorPipeMap_New2(NativeHandleHolder.GetHandle()));
	}
}
