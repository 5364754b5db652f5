using System;

internal partial struct DocumentHandle
{
    public int FindItem(int index, NativeThingHandle thing)
    {
        return SetItem(index, thing);
    }

    public static DocumentHandle FromPointer(IntPtr source)
    {
        return new DocumentHandle(WebAlvetor.IG.Internal.Product.Uses32Bit ? NativeMethods.NSoup_New(source) : NativeMethods.NSoup_New2(source));
    }
}
