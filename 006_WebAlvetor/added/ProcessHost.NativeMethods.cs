// ProcessHost's private Win32 declaration.
using System;
using System.Runtime.InteropServices;

internal partial class ProcessHost
{
    private static class NativeMethods
    {
        [DllImport("kernel32.dll", EntryPoint = "GetExitCodeProcess", SetLastError = true)]
        public static extern bool TryGetExitCode(IntPtr process, out uint exitCode);
    }
}
