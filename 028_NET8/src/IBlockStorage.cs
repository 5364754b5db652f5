using System.Runtime.InteropServices;

/// <summary>
/// COM import; the GUID and the method order define the vtable and must not change.
/// </summary>
[ComImport]
[ComConversionLoss]
[Guid("3AF24292-0C96-11CE-A0CF-00AA00600AB8")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
internal interface IBlockStorage : IComViewObject, IComDrawTarget
{
	void GetBlockRect(uint index, out ScreenRect rect);

	void GetCount(out uint count);

	void ReadBlock(uint index, [In] ref ScreenRect rect, IntSize size, int flags, out uint result);

	void CompareBlock(uint index, [In] ref ScreenRect first, [In] ref ScreenRect second, int flags, out uint result);

	void QueryBlock(
		uint count,
		int flags,
		[MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0, SizeConst = 1)] BoundsRecord[] records,
		nint handle,
		[In] ref QueryRect query,
		[MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0, SizeConst = 1)] out IntPair[] pairs);
}
