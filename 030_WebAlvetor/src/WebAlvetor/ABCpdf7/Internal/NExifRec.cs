/*
 * Wraps three native functions in ImageGlueCE7.dll that read an Exif record handle. They return an
 * integer property, a string property or a raw data block. As in NExifInfo, each public wrapper
 * asserts unmanaged-code permission before calling its import.
 */
#pragma warning disable 1591

namespace WebAlvetor.ABCpdf7.Internal {
using System;
using System.Runtime.InteropServices;
using System.Security.Permissions;

internal static class NExifRec {
	[DllImport("ImageGlueCE7.dll", EntryPoint="NExifRec_get_PropInt", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
	private static extern int _get_PropInt(IntPtr inRec, int inProp);
	[DllImport("ImageGlueCE7.dll", EntryPoint="NExifRec_get_PropString", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
	[return: MarshalAs(UnmanagedType.BStr)]
	private static extern string _get_PropString(IntPtr inRec, int inProp);
	[DllImport("ImageGlueCE7.dll", EntryPoint="NExifRec_GetData", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
	private static extern void _GetData(IntPtr inRec, out IntPtr outData, out int outLen);

	[SecurityPermission(SecurityAction.Assert, Flags=SecurityPermissionFlag.UnmanagedCode)]
	public static int get_PropInt(IntPtr inRec, int inProp) {
		return _get_PropInt(inRec, inProp);
	}
	[SecurityPermission(SecurityAction.Assert, Flags=SecurityPermissionFlag.UnmanagedCode)]
	public static string get_PropString(IntPtr inRec, int inProp) {
		return _get_PropString(inRec, inProp);
	}
	[SecurityPermission(SecurityAction.Assert, Flags=SecurityPermissionFlag.UnmanagedCode)]
	public static void GetData(IntPtr inRec, out IntPtr outData, out int outLen) {
		_GetData(inRec, out outData, out outLen);
	}

	/// <summary>
	/// Like NExifInfo, this class reads NSettings.InitCoreEngine during its own type
	/// initialization.
	/// </summary>
	private static readonly bool _dummyInitCoreEngine = NSettings.InitCoreEngine;
}
}
