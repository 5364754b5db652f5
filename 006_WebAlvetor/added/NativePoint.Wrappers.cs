using System;
using WebAlvetor.IG.Internal;

// Restored for the build: wrappers of entry points NativePoint declares (NPoint_New/get_X/get_Y/get_String) and wraps
// nowhere, for PointD2's native binding (Document2.DrawPosition), in the form of NativeRect's (NativeRect.Wrappers.cs):
// - Create(): a new point on the holder's engine handle with no source point (NativeRect.aahx()).
// - ahuq(): Document2's DrawPosition setter: "The old position is detached so later edits to it do not move the
//   document's drawing position" (`dtk = dtk.ahuq()`): NPoint_New with this point as the source, as NativeRect.aahy()
//   makes "its own native copy" of the old draw rectangle.
// - ahuo(): XRect2.Apply hands `DrawPosition.dtk.ahuo()` where an IntPtr is taken: the handle (GetHandle()).
// - GetX/GetY/GetString: the readers beside SetX/SetY/SetText.
internal partial struct NativePoint
{
    public static NativePoint Create()
    {
        return new NativePoint(Product.Uses32Bit ? NativeMethods.New32(NativeHandleHolder.GetHandle(), IntPtr.Zero) : NativeMethods.New64(NativeHandleHolder.GetHandle(), IntPtr.Zero));
    }

    public NativePoint ahuq()
    {
        return new NativePoint(Product.Uses32Bit ? NativeMethods.New32(NativeHandleHolder.GetHandle(), handle) : NativeMethods.New64(NativeHandleHolder.GetHandle(), handle));
    }

    public IntPtr ahuo()
    {
        return handle;
    }

    public double GetX()
    {
        return Product.Uses32Bit ? NativeMethods.GetX32(handle) : NativeMethods.GetX64(handle);
    }

    public double GetY()
    {
        return Product.Uses32Bit ? NativeMethods.GetY32(handle) : NativeMethods.GetY64(handle);
    }

    public string GetString()
    {
        return Product.Uses32Bit ? NativeMethods.GetString32(handle) : NativeMethods.GetString64(handle);
    }
}
