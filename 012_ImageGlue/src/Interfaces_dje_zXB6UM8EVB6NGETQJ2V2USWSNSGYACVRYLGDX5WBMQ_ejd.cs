/*
 * Declares a COM interface, imported by its GUID, for counting, describing, enumerating,
 * transferring and querying items. It also declares a managed wrapper over a document writer that
 * exposes the wrapped object and tests ownership by id.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Security;
using System.Security.Authentication;
using System.Security.Principal;
using System.Security.Policy;
using System.Security.AccessControl;

/// <summary>
/// For an IUnknown-based imported interface, the declaration order of the methods is the vtable
/// order, so reordering or inserting a method would make calls land on the wrong native slot.
/// </summary>
[ComImport,
Guid("3AF24292-0C96-11CE-A0CF-00AA00600AB8"),
InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
ComConversionLoss()]
internal interface IComDataTransfer : IComStreamSource, IComConnectable
{
    void GetItemInfo(UInt32 index, out ComBinary info);
    void GetCount(out UInt32 count);
    void Enumerate(UInt32 index, [In]ref ComBinary key, ComParameter parameter, Int32 flags, out UInt32 fetched);
    void Transfer(UInt32 index, [In]ref ComBinary source, [In]ref ComBinary target, Int32 flags, out UInt32 written);
    /// <summary>
    /// SizeParamIndex = 0 makes both arrays marshal as C arrays whose length is taken from count.
    /// </summary>
    void Query(UInt32 count, Int32 flags, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0, SizeConst = 1)]ComVariant[] variants, IntPtr reserved, [In]ref ItemDescriptor descriptor, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0, SizeConst = 1)]out IntPoint[] points);
}

internal interface IWrapper2 : IDocumentWriter, IDisposable
{
    object GetWrapped();
    Boolean IsOwned(UInt32 id);
}
