/*
 * Wraps native functions exported by ImageGlueCE7.dll that work on an object referred to by an
 * IntPtr handle: New returns the handle, and Delete, get_Count, get_Item, put_Item and Remove take
 * it as inTS. Each public method asserts unmanaged-code permission, then forwards its arguments to
 * a private P/Invoke stub and returns the native result unchanged.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Permissions;
namespace WebAlvetor.ABCpdf7.Internal
{
	internal static class NSoup
	{
		/// <summary>
		/// Cdecl must match the native export, ExactSpelling stops the runtime from trying A or W
		/// suffixed names, and SetLastError keeps the native error code for
		/// Marshal.GetLastWin32Error.
		/// </summary>
		[DllImport("ImageGlueCE7.dll", EntryPoint="NSoup_New", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		private static extern IntPtr _New();
		/// <summary>
		/// Under code access security the Assert ends the permission stack walk here, so callers
		/// need not hold UnmanagedCode themselves.
		/// </summary>
		[SecurityPermission(SecurityAction.Assert, UnmanagedCode=true)]
		public static IntPtr New()
		{
			return NSoup._New();
		}

		[DllImport("ImageGlueCE7.dll", EntryPoint="NSoup_Delete", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		private static extern IntPtr _Delete(IntPtr inTS);
		[SecurityPermission(SecurityAction.Assert, UnmanagedCode=true)]
		public static IntPtr Delete(IntPtr inTS)
		{
			return NSoup._Delete(inTS);
		}

		[DllImport("ImageGlueCE7.dll", EntryPoint="NSoup_get_Count", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		private static extern int _get_Count(IntPtr inTS);
		[SecurityPermission(SecurityAction.Assert, UnmanagedCode=true)]
		public static int get_Count(IntPtr inTS)
		{
			return NSoup._get_Count(inTS);
		}

		[DllImport("ImageGlueCE7.dll", EntryPoint="NSoup_get_Item", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		private static extern IntPtr _get_Item(IntPtr inTS, int inItem);
		/// <summary>
		/// Managed code does no range check on inItem; the native function gets it as given.
		/// </summary>
		[SecurityPermission(SecurityAction.Assert, UnmanagedCode=true)]
		public static IntPtr get_Item(IntPtr inTS, int inItem)
		{
			return NSoup._get_Item(inTS, inItem);
		}

		[DllImport("ImageGlueCE7.dll", EntryPoint="NSoup_put_Item", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		private static extern int _put_Item(IntPtr inTS, int inIndex, IntPtr inThing);
		[SecurityPermission(SecurityAction.Assert, UnmanagedCode=true)]
		public static int put_Item(IntPtr inTS, int inIndex, IntPtr inThing)
		{
			return NSoup._put_Item(inTS, inIndex, inThing);
		}

		[DllImport("ImageGlueCE7.dll", EntryPoint="NSoup_Remove", ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
		private static extern int _Remove(IntPtr inTS, int inItem);
		[SecurityPermission(SecurityAction.Assert, UnmanagedCode=true)]
		public static int Remove(IntPtr inTS, int inItem)
		{
			return NSoup._Remove(inTS, inItem);
		}

		/// <summary>
		/// The initializer reads NSettings.InitCoreEngine when this type is initialized.
		/// </summary>
		private static readonly bool _dummyInitCoreEngine = NSettings.InitCoreEngine;
	}
}
