using System;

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
      return new NotSupportedException("NativeHandle5: the native entry point for " + call + " is not part of this build.");
    }
  }
}
