/*
 * Probes a native library by calling its GetCompanyName export, choosing the 32-bit or 64-bit DLL
 * from Product.Uses32Bit. EnsureNativeLoaded keeps success in a static flag, so later calls do
 * nothing, and after a failure it ignores calls for 60 seconds.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;
using WebAlvetor.IG.Internal;

[SecuritySafeCritical]
internal static class NativeBuildInfo
{
    private static bool loaded = false;
    private static DateTime retryAfter = DateTime.MinValue;
    private static string GetNativeCompanyName()
    {
        return Product.Uses32Bit ? NativeMethods.GetCompanyName() : NativeMethods.dje_zHUCPVLWRRBZP8LZ_ejd();
    }
    [SuppressUnmanagedCodeSecurity]
    private static class NativeMethods
    {
        [DllImport("3DGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "GetCompanyName", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string GetCompanyName();
        [DllImport("3DGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "GetCompanyName", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string dje_zHUCPVLWRRBZP8LZ_ejd();
    }
    public static void EnsureNativeLoaded()
    {
        if (!loaded && DateTime.Now > retryAfter)
        {
            try
            {
                GetNativeCompanyName();
                // The barrier keeps the native call's memory effects from being moved after the
                // write that publishes loaded to other threads.
                Thread.MemoryBarrier();
                loaded = true;
            }
            catch
            {
                // Any exception, such as the DLL failing to load, is swallowed, and calls made
                // before this local-time deadline return at once.
                retryAfter = DateTime.Now + TimeSpan.FromSeconds(60);
            }
        }
    }
}
