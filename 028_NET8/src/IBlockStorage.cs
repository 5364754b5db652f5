/*
 * Declares a COM interface that adds rectangle-based block access to a view-object interface.
 * Seven members marked new come first. After them come five of its own, which read, count, compare
 * and query blocks by unsigned index.
 */
using System.Runtime.InteropServices;

/// <summary>
/// COM import; the GUID and the method order define the vtable and must not change. Interop lays
/// out only the methods an interface declares itself, so the inherited ones are declared again
/// first, in their vtable order.
/// </summary>
[ComImport]
[ComConversionLoss]
[Guid("3AF24292-0C96-11CE-A0CF-00AA00600AB8")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
internal interface IBlockStorage : IComViewObject, IComDrawTarget
{
	/// <summary>
	/// The callback crosses to native code as a function pointer, so the delegate must stay alive
	/// for as long as native code can still call it.
	/// </summary>
	new void Draw(uint aspect, int index, nint aspectData, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0, SizeConst = 1)] BoundsRecord[] records, nint targetDevice, nint drawContext, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0, SizeConst = 1)] ScreenRect[] bounds, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0, SizeConst = 1)] ScreenRect[] windowBounds, [MarshalAs(UnmanagedType.FunctionPtr)] cby callback, nint callbackData);

	new int Query(uint aspect, int index, nint aspectData, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0, SizeConst = 1)] BoundsRecord[] records, nint targetDevice, out nint result);

	new int GetCount(uint aspect, int index, nint aspectData, out uint count);

	new void Unadvise(uint cookie);

	new void Advise(uint aspects, uint flags, System.Runtime.InteropServices.ComTypes.IAdviseSink sink);

	new void EnumAdvise(out uint aspects, out uint flags, out System.Runtime.InteropServices.ComTypes.IAdviseSink sink);

	new void ReadBatch(uint aspect, int index, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0, SizeConst = 1)] BoundsRecord[] records, out IntPair size);

	void GetBlockRect(uint index, out ScreenRect rect);

	/// <summary>
	/// This has the same name as the re-declared GetCount but a different signature, so each one
	/// takes its own vtable slot.
	/// </summary>
	void GetCount(out uint count);

	void ReadBlock(uint index, [In] ref ScreenRect rect, IntSize size, int flags, out uint result);

	void CompareBlock(uint index, [In] ref ScreenRect first, [In] ref ScreenRect second, int flags, out uint result);

	/// <summary>
	/// Here SizeParamIndex 0 names count, so the marshaller reads count to size the pairs array it
	/// builds on return.
	/// </summary>
	void QueryBlock(
		uint count,
		int flags,
		[MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0, SizeConst = 1)] BoundsRecord[] records,
		nint handle,
		[In] ref QueryRect query,
		[MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0, SizeConst = 1)] out IntPair[] pairs);
}
