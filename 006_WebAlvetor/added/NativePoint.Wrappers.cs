using System;
using WebAlvetor.IG.Internal;

internal partial struct NativePoint
{
    public static NativePoint Create()
    {
        return new NativePoint(Product.Uses32Bit ? NativeMethods.New32(NativeHandleHolder.GetHandle(), IntPtr.Zero) : NativeMethods.New64(NativeHandleHolder.GetHandle(), IntPtr.Zero));
    }

    public NativePoint Copy()
    {
        return new NativePoint(Product.Uses32Bit ? NativeMethods.New32(NativeHandleHolder.GetHandle(), handle) : NativeMethods.New64(NativeHandleHolder.GetHandle(), handle));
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
