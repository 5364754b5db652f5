using System;
using System.IO;
using System.Runtime.InteropServices;

namespace IGSettings
{
	// This class was designed to read file version from a dll/exe
	// once for a product we had a bug in another dll with the same exact
	// name and we were getting its version instead of the one we really
	// wanted, so we had to get the product version instead.
	// This string should then be used to double check we selected the
	// correct dll for the .NET 3.5/4.0 versions (due to updates).
	internal static class DllInformation
	{
		#region native methods

		[DllImport("version.dll", EntryPoint = "GetFileVersionInfoSizeW", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
		private static extern int _GetFileVersionInfoSize([MarshalAs(UnmanagedType.LPWStr)] string sFileName, out int handle);

		[DllImport("version.dll", EntryPoint = "GetFileVersionInfoW", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
		private static extern bool _GetFileVersionInfo(
			[MarshalAs(UnmanagedType.LPWStr)] string sFileName, int handle, int size, byte[] infoBuffer);

		[DllImport("version.dll", EntryPoint = "VerQueryValueW", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
		private static extern bool _VerQueryValue(
			byte[] pBlock,
			[MarshalAs(UnmanagedType.LPWStr)] string pSubBlock,
			out IntPtr pValue,
			out uint len);

		private static int GetFileVersionInfoSize(string sFileName, out int handle)
		{
			return _GetFileVersionInfoSize(sFileName, out handle);
		}

		private static bool GetFileVersionInfo(
			string sFileName, int handle, int size, byte[] infoBuffer)
		{
			return _GetFileVersionInfo(sFileName, handle, size, infoBuffer);
		}

		private static bool VerQueryValue(
			byte[] pBlock, string pSubBlock, out IntPtr pValue, out uint len)
		{
			return _VerQueryValue(pBlock, pSubBlock, out pValue, out len);
		}

		#endregion

		// Returns an empty string if inExecutable is any flavor of invalid
		public static string GetProductVersion(string inExecutable)
		{
			// Make sure file exist
			if (false == File.Exists(inExecutable))
			{
				return "";
			}
            // Read version info
            var dwHandle = 0;
            var dwLen = GetFileVersionInfoSize(inExecutable, out dwHandle);
			// A size of zero means the file has no version resource or could not be read; this is
			// treated like a missing file.
			if (0 == dwLen)
			{
				return "";
			}

			// The buffer is sized exactly as the size query reported, and the same handle and size
			// are passed back to the read call.
			var info = new byte[dwLen];
			if (!GetFileVersionInfo(inExecutable, dwHandle, dwLen, info))
			{
				return "";
			}

			// Get the first language/code page translation
			if (!VerQueryValue(info, "\\VarFileInfo\\Translation", out var pVersion, out var uLen))
			{
				return "";
			}

			// The translation entry holds a 16-bit language id followed by a 16-bit code page;
			// both are formatted as four hex digits to build the string-table key, e.g. language
			// 0x0409 and code page 0x04B0 give "\StringFileInfo\040904B0\ProductVersion".
			var ver = 
				@"\StringFileInfo\" + 
				Marshal.ReadInt16(pVersion).ToString("X4") + 
				Marshal.ReadInt16(pVersion, 2).ToString("X4") + 
				@"\ProductVersion";

			// pVersion points into info, so the buffer must stay alive until the string is copied
			// out below.
			if (!VerQueryValue(info, ver, out pVersion, out uLen))
			{
				return "";
			}

			// The value is a wide string because the W entry points are used; only the first
			// translation's product version is returned, even when the file has several.
			return Marshal.PtrToStringUni(pVersion);
		}
	}
}
