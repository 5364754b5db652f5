/*
 * Wraps native functions in ImageGlueCE7.dll that act on an Exif info object, which is held only
 * as an IntPtr handle. The handle comes from create and is filled from an image handle by
 * loadInfo. It is then queried for integer or string properties, for raw data blocks, or for a
 * record handle after setIter has been called. release takes the handle back.
 */
#pragma warning disable 1591

namespace WebAlvetor.ABCpdf7.Internal {
using System;
using System.Runtime.InteropServices;
using System.Security.Permissions;

internal static class NExifInfo {
	/// <summary>
	/// Every import uses Cdecl and sets SetLastError, so Marshal.GetLastWin32Error can be read
	/// right after a call.
	/// </summary>
	[DllImport("ImageGlueCE7.dll", EntryPoint="NExifInfo_create", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
	private static extern IntPtr _create();
	[DllImport("ImageGlueCE7.dll", EntryPoint="NExifInfo_release", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
	private static extern void _release(IntPtr inIPTC);
	[DllImport("ImageGlueCE7.dll", EntryPoint="NExifInfo_loadInfo", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
	private static extern void _loadInfo(IntPtr inIPTC, IntPtr inImg, [MarshalAs(UnmanagedType.BStr)] out string outErr);
	[DllImport("ImageGlueCE7.dll", EntryPoint="NExifInfo_get_PropInt", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
	private static extern int _get_PropInt(IntPtr inExif, int inProp);
	[DllImport("ImageGlueCE7.dll", EntryPoint="NExifInfo_setIter", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
	private static extern void _setIter(IntPtr inExif, int inProp);
	[DllImport("ImageGlueCE7.dll", EntryPoint="NExifInfo_GetRec", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
	private static extern IntPtr _get_ExifRec(IntPtr inExif);
	[DllImport("ImageGlueCE7.dll", EntryPoint="NExifInfo_GetData", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
	private static extern void _GetData(IntPtr inExif, int inWhich, out IntPtr outData, out int outLen);
	[DllImport("ImageGlueCE7.dll", EntryPoint="NExifInfo_get_PropString", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
	[return: MarshalAs(UnmanagedType.BStr)]
	private static extern string _get_PropString(IntPtr inExif, int inProp);

	/// <summary>
	/// The assert lets the unmanaged-code permission check stop at this method, so callers up the
	/// stack are not checked for that permission.
	/// </summary>
	[SecurityPermission(SecurityAction.Assert, Flags=SecurityPermissionFlag.UnmanagedCode)]
	public static IntPtr create() {
		return _create();
	}
	[SecurityPermission(SecurityAction.Assert, Flags=SecurityPermissionFlag.UnmanagedCode)]
	public static void release(IntPtr inIPTC) {
		_release(inIPTC);
	}
	[SecurityPermission(SecurityAction.Assert, Flags=SecurityPermissionFlag.UnmanagedCode)]
	public static void loadInfo(IntPtr inIPTC, IntPtr inImg, out string outErr) {
		_loadInfo(inIPTC, inImg, out outErr);
	}
	[SecurityPermission(SecurityAction.Assert, Flags=SecurityPermissionFlag.UnmanagedCode)]
	public static int get_PropInt(IntPtr inExif, int inProp) {
		return _get_PropInt(inExif, inProp);
	}
	[SecurityPermission(SecurityAction.Assert, Flags=SecurityPermissionFlag.UnmanagedCode)]
	public static void setIter(IntPtr inExif, int inProp) {
		_setIter(inExif, inProp);
	}
	[SecurityPermission(SecurityAction.Assert, Flags=SecurityPermissionFlag.UnmanagedCode)]
	public static IntPtr get_ExifRec(IntPtr inExif) {
		return _get_ExifRec(inExif);
	}
	[SecurityPermission(SecurityAction.Assert, Flags=SecurityPermissionFlag.UnmanagedCode)]
	public static void GetData(IntPtr inExif, int inWhich, out IntPtr outData, out int outLen) {
		_GetData(inExif, inWhich, out outData, out outLen);
	}
	[SecurityPermission(SecurityAction.Assert, Flags=SecurityPermissionFlag.UnmanagedCode)]
	public static string get_PropString(IntPtr inExif, int inProp) {
		return _get_PropString(inExif, inProp);
	}

	/// <summary>
	/// Reading NSettings.InitCoreEngine here makes it part of this class's type initialization.
	/// </summary>
	private static readonly bool _dummyInitCoreEngine = NSettings.InitCoreEngine;
}
}
