/*
 * Declares a native COM interface, found by its fixed interface ID, through which managed code
 * asks an object to draw itself into a target device and to set, clear or read an advise sink.
 */
using System.Runtime.InteropServices.ComTypes;
using System.Runtime.InteropServices;

#pragma warning disable 1591

/// <summary>
/// COM calls these methods by vtable slot in declaration order after IUnknown's three, so
/// reordering or inserting members changes which native method each call reaches.
/// </summary>
[ComImport]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[ComConversionLoss]
[Guid("0000010D-0000-0000-C000-000000000046")]
internal interface IComDrawTarget {
    /// <summary>
    /// The callback delegate is marshaled as a native function pointer, so it must stay reachable
    /// for as long as native code may call it.
    /// </summary>
    void Draw(
        uint aspect, 
        int index,
        nint aspectData, 
        [MarshalAs( UnmanagedType.LPArray, SizeParamIndex = 0, SizeConst = 1 )]
        BoundsRecord[] records, 
        nint targetDevice,
        nint drawContext,
        [MarshalAs( UnmanagedType.LPArray, SizeParamIndex = 0, SizeConst = 1 )]
        ScreenRect[] bounds,
        [MarshalAs( UnmanagedType.LPArray, SizeParamIndex = 0, SizeConst = 1 )]
        ScreenRect[] windowBounds,
        [MarshalAs( UnmanagedType.FunctionPtr )]
        cby callback,
        nint callbackData );
        
    int Query(
         uint aspect,
        int index,
        nint aspectData,
        [MarshalAs( UnmanagedType.LPArray, SizeParamIndex = 0, SizeConst = 1 )]
        BoundsRecord[] records, 
        nint targetDevice,
        out nint result);
        
    int GetCount(
        uint aspect,
        int index,
        nint aspectData,
        out uint count);
        
    void Unadvise(uint cookie);    
    
    void Advise(
        uint aspects, 
        uint flags,
        IAdviseSink sink);
        
    void EnumAdvise(
        out uint aspects,
        out uint flags,
        out IAdviseSink sink);
}
