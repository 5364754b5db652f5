/*
 * Starts a process under other credentials through CreateProcessWithLogon and returns its process
 * id. A fixed format string builds the command line from applicationName followed by arguments,
 * and the startup info carries only its size and the requested desktop. A failed call throws an
 * Exception whose inner Win32Exception holds the last Win32 error.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Security;

internal static partial class LogonProcessLauncher
{
    public static int StartProcessWithLogon(string userName, string domain, SecureString password, bool loadProfile, string desktop, string applicationName, string arguments, string currentDirectory)
    {
        NativeMethods.StartupInfo startupInfo = default(NativeMethods.StartupInfo);
        startupInfo.Size = Marshal.SizeOf<NativeMethods.StartupInfo>(startupInfo);
        startupInfo.Desktop = desktop;
        arguments = string.Format(CultureInfo.InvariantCulture, ManifestStrings.ResolveString(-42360204), applicationName, arguments);
        NativeMethods.ProcessInformation processInformation;
        if (!NativeMethods.CreateProcessWithLogon(userName, domain, password, loadProfile ? NativeMethods.LogonFlags.WithProfile : NativeMethods.LogonFlags.None, applicationName, arguments, NativeMethods.ProcessCreationFlags.None, 0U, currentDirectory, ref startupInfo, out processInformation))
        {
            throw new Exception(string.Format(CultureInfo.InvariantCulture, ManifestStrings.ResolveString(-42360252), userName), new Win32Exception());
        }
        return processInformation.ProcessId;
    }
}
