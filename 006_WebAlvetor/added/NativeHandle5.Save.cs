using System;
using Microsoft.Win32.SafeHandles;
using WebAlvetor.IG.Internal;

// Restored for the build: GetPathText(file, callback, out error) (ImageGlueHelpers.WriteToStream's direct path for a
// FileStream) = NDoc_Save's SafeFileHandle overload (NativeHandle5.3.cs: "the SafeFileHandle overload adds a reference
// to the handle for the length of the call"; it returns a long, which WriteToStream applies as the stream's new
// position). The file takes the place of the path, so the path is null, as the IntPtr overload's zero pointer takes
// the place of the file in GetPathText(path, ...) (igjudge11's note).
internal partial struct NativeHandle5
{
    public long GetPathText(SafeFileHandle file, NativeCallDispatcher.DispatchCallback callback, out string error)
    {
        return Product.Uses32Bit ? NativeMethods.Save(handle, null, file, callback, out error) : NativeMethods.Save64(handle, null, file, callback, out error);
    }
}
