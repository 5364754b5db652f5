/*
 * Declares a COM interface, identified by its GUID, for looking up, invoking, deleting and
 * enumerating members of a dynamic dispatch object by name or id. Because it is marked
 * IDispatch-based, each call is routed through the DispId on its method and not through a vtable
 * slot, so those DispId values must stay as they are.
 */
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace ShockwaveFlashObjects
{
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibType((short)0x1000)]
    [Guid("A6EF9860-C720-11D0-9337-00A0C90DCAA9")]
    internal interface IDispatchEx
    {
        [DispId(0x60020000)]
        void GetDispID([MarshalAs(UnmanagedType.BStr)] string bstrName, uint grfdex, out int pid);
        /// <summary>
        /// Reference arguments are passed as a count, then the first element of an index array and
        /// the first element of a value array, both by ref.
        /// </summary>
        [DispId(0x60020001)]
        void RemoteInvokeEx(int id, uint lcid, uint dwFlags, [In] ref System.Runtime.InteropServices.ComTypes.DISPPARAMS pdp, out object pvarRes, out System.Runtime.InteropServices.ComTypes.EXCEPINFO pei, IServiceProvider pspCaller, uint cvarRefArg, [In] ref uint rgiRefArg, [In, Out] ref object rgvarRefArg);
        [DispId(0x60020002)]
        void DeleteMemberByName([MarshalAs(UnmanagedType.BStr)] string bstrName, uint grfdex);
        [DispId(0x60020003)]
        void DeleteMemberByDispID(int id);
        [DispId(0x60020004)]
        void GetMemberProperties(int id, uint grfdexFetch, out uint pgrfdex);
        [DispId(0x60020005)]
        void GetMemberName(int id, [MarshalAs(UnmanagedType.BStr)] out string pbstrName);
        [DispId(0x60020006)]
        void GetNextDispID(uint grfdex, int id, out int pid);
        [DispId(0x60020007)]
        void GetNameSpaceParent([MarshalAs(UnmanagedType.IUnknown)] out object ppunk);
    }
}
