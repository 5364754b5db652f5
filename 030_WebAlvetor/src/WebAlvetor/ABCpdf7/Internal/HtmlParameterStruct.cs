/*
 * Reads one record out of an unmanaged array of fixed-size records. Each record is a pointer to a
 * UTF-16 name, then a pointer to a UTF-16 value, then a 32-bit integer.
 */
#pragma warning disable 1591

namespace WebAlvetor.ABCpdf7.Internal {
using System;
using System.Runtime.InteropServices;

internal struct HtmlParameterStruct {
	public int State;
	public int Index;
	[MarshalAs(UnmanagedType.LPWStr)]
	public string Name;
	[MarshalAs(UnmanagedType.LPWStr)]
	public string Value;
	public int Conversion;

	/// <summary>
	/// The caller's size decides how many fields are read, and any field that does not fit keeps
	/// its default. For example, with 8-byte pointers, a size of 20 reads all three fields, while a
	/// size of 16 stops before Conversion because 16 &lt; 16 + 4. The record starts at index *
	/// size, so index 2 with size 24 begins at byte 48.
	/// </summary>
	public static HtmlParameterStruct FromSourcePtr(int size, IntPtr p, int index) {
		HtmlParameterStruct z = new HtmlParameterStruct();
		int b = 0;
		z.State = 0;
		z.Index = index;
		int pSize = Marshal.SizeOf(typeof(IntPtr));
		if (size < b + pSize) return z;
		int prev = index * size;
		z.Name = Marshal.PtrToStringUni(Marshal.ReadIntPtr(p, prev + b));
		b += pSize;
		if (size < b + pSize) return z;
		z.Value = Marshal.PtrToStringUni(Marshal.ReadIntPtr(p, prev + b));
		b += pSize;
		int sSize = Marshal.SizeOf(typeof(Int32));
		if (size < b + sSize) return z;
		z.Conversion = Marshal.ReadInt32(p, prev + b);
		return z;
	}
}
}
