// Restored for the build: ProcessHost's private Win32 declaration (missing from every copy): GetBufferSize reads "the
// native exit code of the process; if the query fails, 0 is returned" through NativeMethods.TryGetExitCode(handle, out
// code): kernel32 GetExitCodeProcess, whose parameter list that is.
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
