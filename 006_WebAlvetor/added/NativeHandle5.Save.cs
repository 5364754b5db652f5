using System;
using Microsoft.Win32.SafeHandles;
using WebAlvetor.IG.Internal;

internal partial struct NativeHandle5
{
    public long GetPathText(SafeFileHandle file, NativeCallDispatcher.DispatchCallback callback, out string error)
    {
        return Product.Uses32Bit ? NativeMethods.Save(handle, null, file, callback, out error) : NativeMethods.Save64(handle, null, file, callback, out error);
    }
}
