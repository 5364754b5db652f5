using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.Win32.SafeHandles;

internal static class ExcelNativeMethods
{
	internal enum ShowCommand
	{
		Hide = 0,
	}

	internal enum ShowWindowCommand
	{
		Hide = 0,
	}

	internal enum FolderId
	{
		Windows = 0x24,
		SystemX86 = 0x29,
	}

	[DllImport("user32.dll", EntryPoint = "GetWindowThreadProcessId", SetLastError = true)]
	public static extern uint GetWindowThreadProcessId(IntPtr window, out uint processId);

	[DllImport("user32.dll", EntryPoint = "ShowWindow")]
	private static extern bool ShowWindowNative(IntPtr window, int command);

	public static bool ShowWindow(IntPtr window, ShowCommand command)
	{
		return ShowWindowNative(window, (int)command);
	}

	public static bool ShowWindow(IntPtr window, ShowWindowCommand command)
	{
		return ShowWindowNative(window, (int)command);
	}

	[DllImport("kernel32.dll", EntryPoint = "GetModuleHandleW", CharSet = CharSet.Unicode, SetLastError = true)]
	public static extern IntPtr GetModuleHandle(string moduleName);

	[DllImport("kernel32.dll", EntryPoint = "GetModuleFileNameW", CharSet = CharSet.Unicode, SetLastError = true)]
	private static extern int GetModuleFileNameNative(IntPtr module, StringBuilder fileName, int size);

	public static string GetModuleFileName(IntPtr module)
	{
		StringBuilder fileName = new StringBuilder(260);
		while (true)
		{
			int length = GetModuleFileNameNative(module, fileName, fileName.Capacity);
			if (length <= 0)
			{
				return null;
			}
			// A result that fills the whole buffer may have been cut short: the buffer is doubled and the call repeated.
			if (length < fileName.Capacity - 1)
			{
				return fileName.ToString(0, length);
			}
			fileName.Capacity = fileName.Capacity * 2;
		}
	}

	public static IntPtr LoadLibrary(string fileName)
	{
		IntPtr handle;
		return NativeLibrary.TryLoad(fileName, out handle) ? handle : IntPtr.Zero;
	}

	public static IntPtr GetProcAddress(IntPtr module, string name)
	{
		IntPtr address;
		return NativeLibrary.TryGetExport(module, name, out address) ? address : IntPtr.Zero;
	}

	public static bool FreeLibrary(IntPtr module)
	{
		NativeLibrary.Free(module);
		return true;
	}

	[DllImport("shell32.dll", EntryPoint = "SHGetFolderPathW", CharSet = CharSet.Unicode)]
	private static extern int SHGetFolderPath(IntPtr owner, int folder, IntPtr token, uint flags, StringBuilder path);

	public static string GetFolderPath(FolderId folder, IntPtr token, ref StringBuilder buffer)
	{
		if (buffer == null)
		{
			buffer = new StringBuilder(260);
		}
		buffer.Length = 0;
		if (SHGetFolderPath(IntPtr.Zero, (int)folder, token, 0, buffer) != 0)
		{
			return null;
		}
		return buffer.ToString();
	}

	[DllImport("kernel32.dll", EntryPoint = "CreateFileW", CharSet = CharSet.Unicode, SetLastError = true)]
	public static extern SafeFileHandle amex(string fileName, uint desiredAccess, uint shareMode, IntPtr securityAttributes, uint creationDisposition, uint flagsAndAttributes, IntPtr templateFile);

	public static unsafe void CopyMemory(IntPtr destination, IntPtr source, uint length)
	{
		Buffer.MemoryCopy((void*)source, (void*)destination, length, length);
	}

	public static string NormalizePath(string path)
	{
		return new FileInfo(path).FullName;
	}
}
