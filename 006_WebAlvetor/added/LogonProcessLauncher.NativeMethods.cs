using System;
using System.Runtime.InteropServices;
using System.Security;

internal static partial class LogonProcessLauncher
{
    private static class NativeMethods
    {
        [Flags]
        public enum LogonFlags : uint
        {
            None = 0,
            WithProfile = 1,
        }

        [Flags]
        public enum ProcessCreationFlags : uint
        {
            None = 0,
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct StartupInfo
        {
            public int Size;
            public string Reserved;
            public string Desktop;
            public string Title;
            public int X;
            public int Y;
            public int XSize;
            public int YSize;
            public int XCountChars;
            public int YCountChars;
            public int FillAttribute;
            public int Flags;
            public short ShowWindow;
            public short Reserved2;
            public IntPtr Reserved3;
            public IntPtr StdInput;
            public IntPtr StdOutput;
            public IntPtr StdError;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct ProcessInformation
        {
            public IntPtr Process;
            public IntPtr Thread;
            public int ProcessId;
            public int ThreadId;
        }

        [DllImport("advapi32.dll", EntryPoint = "CreateProcessWithLogonW", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool CreateProcessWithLogonW(string userName, string domain, IntPtr password, LogonFlags logonFlags, string applicationName, string commandLine, ProcessCreationFlags creationFlags, IntPtr environment, string currentDirectory, ref StartupInfo startupInfo, out ProcessInformation processInformation);

        public static bool CreateProcessWithLogon(string userName, string domain, SecureString password, LogonFlags logonFlags, string applicationName, string commandLine, ProcessCreationFlags creationFlags, uint environment, string currentDirectory, ref StartupInfo startupInfo, out ProcessInformation processInformation)
        {
            IntPtr passwordText = password == null ? IntPtr.Zero : Marshal.SecureStringToGlobalAllocUnicode(password);
            try
            {
                return CreateProcessWithLogonW(userName, domain, passwordText, logonFlags, applicationName, commandLine, creationFlags, (IntPtr)environment, currentDirectory, ref startupInfo, out processInformation);
            }
            finally
            {
                if (passwordText != IntPtr.Zero)
                {
                    Marshal.ZeroFreeGlobalAllocUnicode(passwordText);
                }
            }
        }
    }
}
