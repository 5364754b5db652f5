using System;

// Restored for the build: three native calls NativeHandle5 makes under names its NativeMethods does not declare.
// - Attach/Attach64(handle, data) (NativeHandle5.Attach(data)): its one caller is NativeHandleMap.Dispose, which hands back
//   the import state made by NDoc_AddImageDocStateCreate (NativeHandle5.CreateImportState) and then zeroes it: the
//   declared NDoc_AddImageDocStateDestroy(doc, state), of that very shape, under the names the wrapper uses.
// - GetString/GetString64(handle, callback, out text) (GetStringValue): no NDoc_ entry point of this shape is declared in
//   any copy (005/006/012/015/023/028/030): the native name is not known, so it refuses plainly instead of pretending to succeed.
// - GetPathInfo/GetPathInfo64(handle, path, IntPtr.Zero, callback, out text) (GetPathText(path)): the parameter list of
//   NDoc_Save's IntPtr overload, whose comment ("the zero pointer fills an argument the engine accepts but this overload
//   never supplies") GetPathText repeats (igfinal2, after igjudge11's note): the declared Save/Save64.
internal partial struct NativeHandle5
{
  static partial class NativeMethods
  {
    public static void Attach(IntPtr doc, nint data) { AddImageDocStateDestroy(doc, data); }
    public static void Attach64(IntPtr doc, nint data) { AddImageDocStateDestroy64(doc, data); }
    public static void GetString(IntPtr doc, NativeCallDispatcher.DispatchCallback callback, out string text) { throw Missing("GetString(document, callback, out text)"); }
    public static void GetString64(IntPtr doc, NativeCallDispatcher.DispatchCallback callback, out string text) { throw Missing("GetString(document, callback, out text)"); }
    public static void GetPathInfo(IntPtr doc, string path, IntPtr reserved, NativeCallDispatcher.DispatchCallback callback, out string text) { Save(doc, path, reserved, callback, out text); }
    public static void GetPathInfo64(IntPtr doc, string path, IntPtr reserved, NativeCallDispatcher.DispatchCallback callback, out string text) { Save64(doc, path, reserved, callback, out text); }

    private static NotSupportedException Missing(string call)
    {
      return new NotSupportedException("NativeHandle5: the native entry point for " + call + " is declared in no copy of the library.");
    }
  }
}
