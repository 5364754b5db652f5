/*
 * Managed declaration of the OLE IViewObject COM interface, identified by its standard IID,
 * through which an object draws itself onto a device context.
 */
using System.Runtime.InteropServices;

/// <summary>
/// Based on IUnknown, so calls go through the vtable in declaration order; members must not be
/// reordered or removed.
/// </summary>
[ComImport]
[ComConversionLoss]
[Guid("0000010D-0000-0000-C000-000000000046")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
internal interface IViewObject
{
	/// <summary>
	/// HandlePredicate is passed as a native function pointer that drawing may call with
	/// continueArgument.
	/// </summary>
	void Draw(uint drawAspect, int index, nint aspect, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0, SizeConst = 1)] ComDataBlock[] targetDevice, nint targetDeviceContext, nint drawContext, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0, SizeConst = 1)] BoundingBox2[] bounds, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0, SizeConst = 1)] BoundingBox2[] windowBounds, [MarshalAs(UnmanagedType.FunctionPtr)] HandlePredicate continueCallback, nint continueArgument);
	int GetColorSet(uint drawAspect, int index, nint aspect, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0, SizeConst = 1)] ComDataBlock[] targetDevice, nint targetDeviceContext, out nint colorSet);
	/// <summary>
	/// Unfreeze takes the freezeKey returned here.
	/// </summary>
	int Freeze(uint drawAspect, int index, nint aspect, out uint freezeKey);
	void Unfreeze(uint freezeKey);
	void SetAdvise(uint aspects, uint flags, System.Runtime.InteropServices.ComTypes.IAdviseSink sink);
	void GetAdvise(out uint aspects, out uint flags, out System.Runtime.InteropServices.ComTypes.IAdviseSink sink);
}
