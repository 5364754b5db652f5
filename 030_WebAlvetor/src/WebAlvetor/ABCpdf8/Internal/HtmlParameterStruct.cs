/*
 * Copies record number index out of an unmanaged array of fixed-size records into a managed
 * struct. Each record holds a pointer to a UTF-16 name, then a pointer to a UTF-16 value, then an
 * int. When size is too small for the next field, reading stops there and later fields keep their
 * defaults.
 */
using System;
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf8.Internal {
	internal struct HtmlParameterStruct {

		public int State;
		public int Index;

		[MarshalAs(UnmanagedType.LPWStr)]
		public string Name;
		[MarshalAs(UnmanagedType.LPWStr)]
		public string Value;
		public int Conversion;

		public static HtmlParameterStruct FromSourcePtr(int size, IntPtr p, int index) {
			HtmlParameterStruct result = new HtmlParameterStruct(); result.State = 0; result.Index = index;
			int start = 0;
			int ptrSize = Marshal.SizeOf(typeof(IntPtr));
			if (size < start + ptrSize) return result;
			// Records lie size bytes apart, so index 2 with size 24 starts at byte 48.
			int offset = index * size;
			result.Name = Marshal.PtrToStringUni(Marshal.ReadIntPtr(p, offset + start));
			start += ptrSize;
			if (size < start + ptrSize) return result;
			result.Value = Marshal.PtrToStringUni(Marshal.ReadIntPtr(p, offset + start));
			start += ptrSize;
			int intSize = Marshal.SizeOf(typeof(int));
			if (size < start + intSize) return result;
			result.Conversion = Marshal.ReadInt32(p, offset + start);
			return result;
		}
	}

}
