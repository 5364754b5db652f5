/*
 * Checks once whether the native script engine library can be called, by invoking its
 * JsHasException export. The 32-bit or 64-bit library is chosen by Product.Uses32Bit. Only whether
 * the call throws matters; its return code and out flag are ignored.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using WebAlvetor.IG.Internal;

[SecuritySafeCritical]
internal static class NativeEngineLoader {
    /// <summary>
    /// Once true, EnsureLoaded does nothing more.
    /// </summary>
    private static bool loaded = false;
    /// <summary>
    /// After a failed probe this holds the time before which no new attempt is made.
    /// </summary>
    private static System.DateTime retryAfter = System.DateTime.MinValue;
    private static int ProbeEngine(ref bool hasException) {
        if (!WebAlvetor.IG.Internal.Product.Uses32Bit) {
            return NativeEngineLoader.NativeMethods.JsHasException(ref hasException);
        }
        return NativeEngineLoader.NativeMethods.JsHasException2(ref hasException);
    }
    public static void EnsureLoaded() {
        try {
            if (!loaded && System.DateTime.Now > retryAfter) {
                bool hasException = false;
                ProbeEngine(ref hasException);
                // The barrier keeps the probe call ordered before the flag is published.
                System.Threading.Thread.MemoryBarrier();
                loaded = true;
            }
        } catch {
            // Any failure, such as the library not loading, postpones the next probe by 60 seconds
            // instead of retrying on every call.
            retryAfter = System.DateTime.Now + System.TimeSpan.FromSeconds(60d);
        }
    }
    [SuppressUnmanagedCodeSecurity]
    private static class NativeMethods {
        [DllImport("ChakraCore32.dll", EntryPoint = "JsHasException", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        public static extern int JsHasException2([MarshalAs(UnmanagedType.U1)] ref bool hasException);
        [DllImport("ChakraCore64.dll", EntryPoint = "JsHasException", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        public static extern int JsHasException([MarshalAs(UnmanagedType.U1)] ref bool hasException);
    }
}
