using System;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;

internal static partial class ConsoleOutput
{
	private static class NativeMethods
	{
		[Flags]
		public enum FileAccessRights : uint
		{
			GenericWrite = 0x40000000,
			GenericRead = 0x80000000,
		}

		[Flags]
		public enum FileShareMode : uint
		{
			Read = 1,
			Write = 2,
		}

		public enum FileCreationMode : uint
		{
			OpenExisting = 3,
		}

		[Flags]
		public enum FileAttributeFlags : uint
		{
			None = 0,
		}

		public enum StandardHandleKind
		{
			Output = -11,
		}

		[DllImport("kernel32.dll", EntryPoint = "CreateFileW", CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern SafeFileHandle OpenFile(string fileName, FileAccessRights access, FileShareMode share, IntPtr securityAttributes, FileCreationMode creation, FileAttributeFlags flags, IntPtr templateFile);

		[DllImport("kernel32.dll", EntryPoint = "SetStdHandle", SetLastError = true)]
		public static extern bool SetStandardHandle(StandardHandleKind kind, SafeFileHandle handle);
	}
}
