using WebAlvetor.IG.Internal;

// Restored for the build: ColorPipeMapHandle.Create() (XpsDocumentWriter._GetColorPipe, RecolorOperation.RecolorCache)
// wraps the declared, unwrapped NColorPipeMap_New(context), in the style of the other handle factories: a new map on
// the holder's context, wrapped by the private constructor (which takes the reference Commit releases). As the
// native class's comment says, New is bound the other way round from Delete: NColorPipeMap_New is the 32-bit
// import, NColorPipeMap_New2 the 64-bit one. A zero result gives an empty (satisfied) handle, which both callers test.
partial struct ColorPipeMapHandle
{
	public static ColorPipeMapHandle Create()
	{
		return new ColorPipeMapHandle(Product.Uses32Bit ? ColorPipeMapNative.NColorPipeMap_New(NativeHandleHolder.GetHandle()) : ColorPipeMapNative.NColorPipeMap_New2(NativeHandleHolder.GetHandle()));
	}
}
