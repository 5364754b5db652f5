/*
 * Checks whether the ChakraCore native library can be called by making one JsHasException call.
 * The call goes through the 32-bit or 64-bit import, chosen by the product's bitness flag. After a
 * call succeeds, the loaded flag stays set and later calls do nothing. If the call throws, further
 * attempts are skipped for 60 seconds.
 */
using System;
using System.Runtime.InteropServices;

#nullable disable

[System.Security.SecuritySafeCritical()]
internal static class ScriptEngineLoader
  {
  private static bool loaded = false;
  private static DateTime retryAfter = DateTime.MinValue;
  private static int CallHasException(ref bool hasException)
    {
    // Both imports bind to the same JsHasException export and differ only in which DLL they load.
    if (WebAlvetor.IG.Internal.Product.Uses32Bit) return NativeMethods.JsHasException2(ref hasException);
    return NativeMethods.JsHasException(ref hasException);
    }
  public static void EnsureLoaded()
    {
    try
      {
      if (loaded == false && DateTime.Now > retryAfter)
        {
        bool hasException = false;
        // The return code and flag value are ignored; only whether the call throws, as it does
        // when the DLL cannot be found, matters.
        CallHasException(ref hasException);
        // The barrier keeps the write of loaded from being moved ahead of the native call.
        System.Threading.Thread.MemoryBarrier();
        loaded = true;
        }
      }
    catch
      {
      // Delaying the next attempt avoids retrying the failing load on every call.
      retryAfter = DateTime.Now + TimeSpan.FromSeconds(60);
      }
    }
  [System.Security.SuppressUnmanagedCodeSecurity()]
  private static class NativeMethods
    {
    [DllImport("ChakraCore32.dll", EntryPoint="JsHasException", ExactSpelling=true, SetLastError=true, CallingConvention=CallingConvention.StdCall, CharSet=CharSet.Unicode)]
    public static extern int JsHasException2([MarshalAs(UnmanagedType.U1)] ref bool hasException);
    [DllImport("ChakraCore64.dll", EntryPoint="JsHasException", ExactSpelling=true, SetLastError=true, CallingConvention=CallingConvention.StdCall, CharSet=CharSet.Unicode)]
    public static extern int JsHasException([MarshalAs(UnmanagedType.U1)] ref bool hasException);
    }
  }
