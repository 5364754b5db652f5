/*
 * Declares a COM interface that is bound by its GUID to an IUnknown-based interface and has one
 * call. The call takes a format value, an integer and an array of bounds, and returns a point.
 */
#pragma warning disable 1591
#region Using directives

using System;
using System.Runtime.InteropServices;

#endregion

[ComImport]
[Guid("00000127-0000-0000-C000-000000000046")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
internal interface IBufferWriter : IViewObjectAdvise
{
#region Methods

	/// <summary>
	/// SizeParamIndex = 0 makes the marshaller size the native array from dwFormat. Reordering the
	/// parameters would break that link and would also shift the vtable slot order.
	/// </summary>
	void WriteBuffer(UInt32 dwFormat, Int32 vertRes, [MarshalAs(UnmanagedType.LPArray, SizeConst = 1, SizeParamIndex = 0)]  PackedBounds[] lpLanguageCode, out IntPoint lpRow);

#endregion
}
