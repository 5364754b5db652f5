/*
 * Wraps a raw pointer to an object in the ImageGlue native library and forwards operations on that
 * object to the library's C exports. Each export is imported twice, once from the 32-bit and once
 * from the 64-bit shared library, and every wrapper picks one at call time from Product.Uses32Bit.
 * The struct holds only the pointer, and AtomLifetime tracks it: the one-argument constructor adds
 * a reference, and ReleaseHandle deletes the native object and then removes that reference. Calls
 * that pass atoms, info, properties, data or fonts are bracketed by ErrorTrap.Begin and End, while
 * the scalar getters and the version and AdbeExtLevel setters call the library directly. The ==
 * operator and GetHashCode compare the raw pointer, and AreEquivalent compares the unwrapped
 * native objects.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using WebAlvetor.IG.Internal;

[StructLayout(LayoutKind.Auto)]
[SecuritySafeCritical]
internal partial struct NativeHandle3 : INativeResource, INativeHandle
{
    /// <summary>
    /// Holds the P/Invoke declarations. Under .NET Framework code access security,
    /// SuppressUnmanagedCodeSecurity skips the permission stack walk on each call into these
    /// libraries; .NET Core and later ignore it. Every entry point is declared as a pair: the plain
    /// name binds to the 32-bit library and the name with a trailing 64 binds to the 64-bit
    /// library. Both members of a pair share the same EntryPoint, so only the managed name tells
    /// them apart.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    private static class NativeMethods
    {
        /// <summary>
        /// Takes the library context first, so callers must obtain it from AtomLifetime.GetContext
        /// rather than from any one object. ExactSpelling stops the runtime from searching for
        /// suffixed export names, and Cdecl means the caller pops the arguments.
        /// </summary>
        [DllImport("libImageGlue9-32.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NThing_FreeData")]
        internal static extern void NThing_FreeData(nint context, nint data);

        [DllImport("libImageGlue9-64.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NThing_FreeData")]
        internal static extern void NThing_FreeData64(nint context, nint data);

        /// <summary>
        /// The LPWStr marshaling passes the managed string as a null-terminated UTF-16 buffer that
        /// is valid only for the duration of the call. The returned pointer is a new native object
        /// owned by the caller.
        /// </summary>
        [DllImport("libImageGlue9-32.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NThing_NewFromString")]
        internal static extern nint NThing_NewFromString(nint context, [MarshalAs(UnmanagedType.LPWStr)] string value);

        [DllImport("libImageGlue9-64.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NThing_NewFromString")]
        internal static extern nint NThing_NewFromString64(nint context, [MarshalAs(UnmanagedType.LPWStr)] string value);

        /// <summary>
        /// Builds a native object from an integer type code instead of from text. The result is a
        /// raw pointer; NativeHandle3 adds an AtomLifetime reference only if it is wrapped with the
        /// one-argument constructor.
        /// </summary>
        [DllImport("libImageGlue9-32.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NThing_NewFromTypeCode")]
        internal static extern nint NThing_NewFromTypeCode(nint context, int typeCode);

        [DllImport("libImageGlue9-64.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NThing_NewFromTypeCode")]
        internal static extern nint NThing_NewFromTypeCode64(nint context, int typeCode);

        /// <summary>
        /// The native delete behind ReleaseHandle. It receives only the object pointer, so any
        /// AtomLifetime bookkeeping has to be done separately on the managed side.
        /// </summary>
        [DllImport("libImageGlue9-32.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NThing_Delete")]
        internal static extern void NThing_Delete(nint thing);

        [DllImport("libImageGlue9-64.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NThing_Delete")]
        internal static extern void NThing_Delete64(nint thing);

        /// <summary>
        /// Returns the pointer that AreEquivalent compares, so two different wrapper pointers can
        /// still resolve to the same underlying object.
        /// </summary>
        [DllImport("libImageGlue9-32.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NThing_get_UnwrappedObject")]
        internal static extern nint NThing_get_UnwrappedObject(nint thing);

        [DllImport("libImageGlue9-64.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NThing_get_UnwrappedObject")]
        internal static extern nint NThing_get_UnwrappedObject64(nint thing);

        /// <summary>
        /// Three-way style comparison of two object pointers under a flags word. It is declared
        /// here next to the other per-object calls, and the int it returns is passed back
        /// unchanged.
        /// </summary>
        [DllImport("libImageGlue9-32.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NThing_Compare")]
        internal static extern int NThing_Compare(nint thing, nint other, int flags);

        [DllImport("libImageGlue9-64.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NThing_Compare")]
        internal static extern int NThing_Compare64(nint thing, nint other, int flags);

        /// <summary>
        /// Clone and Transcode each return a fresh object pointer. Their ownership follows the same
        /// rules as the other pointer-returning constructors in this list.
        /// </summary>
        [DllImport("libImageGlue9-32.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NThing_Clone")]
        internal static extern nint NThing_Clone(nint thing);

        [DllImport("libImageGlue9-64.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NThing_Clone")]
        internal static extern nint NThing_Clone64(nint thing);

        [DllImport("libImageGlue9-32.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NThing_Transcode")]
        internal static extern nint NThing_Transcode(nint thing);

        [DllImport("libImageGlue9-64.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NThing_Transcode")]
        internal static extern nint NThing_Transcode64(nint thing);

        /// <summary>
        /// ID, Gen and Version are read as plain ints with no out parameters. The wrappers further
        /// down return these values unchanged.
        /// </summary>
        [DllImport("libImageGlue9-32.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NThing_get_ID")]
        internal static extern int NThing_get_ID(nint thing);

        [DllImport("libImageGlue9-64.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NThing_get_ID")]
        internal static extern int NThing_get_ID64(nint thing);

        [DllImport("libImageGlue9-32.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NThing_get_Gen")]
        internal static extern int NThing_get_Gen(nint thing);

        [DllImport("libImageGlue9-64.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NThing_get_Gen")]
        internal static extern int NThing_get_Gen64(nint thing);

        [DllImport("libImageGlue9-32.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NThing_get_Version")]
        internal static extern int NThing_get_Version(nint thing);

        [DllImport("libImageGlue9-64.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NThing_get_Version")]
        internal static extern int NThing_get_Version64(nint thing);

        [DllImport("libImageGlue9-32.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NThing_set_Version")]
        internal static extern void NThing_set_Version(nint thing, int version);

        [DllImport("libImageGlue9-64.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NThing_set_Version")]
        internal static extern void NThing_set_Version64(nint thing, int version);

        /// <summary>
        /// The two counters are passed by reference, so the native side can overwrite them in
        /// place. The bool result is marshaled as a 4-byte Win32 BOOL, which is the default for
        /// bool in P/Invoke.
        /// </summary>
        [DllImport("libImageGlue9-32.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NThing_get_AdbeExtLevel")]
        internal static extern bool NThing_get_AdbeExtLevel(nint thing, ref int baseLevel, ref int extensionLevel);

        [DllImport("libImageGlue9-64.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NThing_get_AdbeExtLevel")]
        internal static extern bool NThing_get_AdbeExtLevel64(nint thing, ref int baseLevel, ref int extensionLevel);

        [DllImport("libImageGlue9-32.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NThing_set_AdbeExtLevel")]
        internal static extern void NThing_set_AdbeExtLevel(nint thing, int baseLevel, int extensionLevel);

        [DllImport("libImageGlue9-64.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NThing_set_AdbeExtLevel")]
        internal static extern void NThing_set_AdbeExtLevel64(nint thing, int baseLevel, int extensionLevel);

        /// <summary>
        /// Returns an int rather than a bool, and IsAlive passes that int through without
        /// converting it.
        /// </summary>
        [DllImport("libImageGlue9-32.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NThing_get_Alive")]
        internal static extern int NThing_get_Alive(nint thing);

        [DllImport("libImageGlue9-64.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NThing_get_Alive")]
        internal static extern int NThing_get_Alive64(nint thing);

        /// <summary>
        /// Returns a 64-bit value even from the 32-bit library. GetObjectType wraps it in
        /// ObjectType without interpreting it.
        /// </summary>
        [DllImport("libImageGlue9-32.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NThing_get_Type")]
        internal static extern long NThing_get_Type(nint thing);

        [DllImport("libImageGlue9-64.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NThing_get_Type")]
        internal static extern long NThing_get_Type64(nint thing);

        [DllImport("libImageGlue9-32.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NThing_get_Hash")]
        internal static extern int NThing_get_Hash(nint thing);

        [DllImport("libImageGlue9-64.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NThing_get_Hash")]
        internal static extern int NThing_get_Hash64(nint thing);

        /// <summary>
        /// Reads and writes an associated atom pointer. The setter receives the value of
        /// AtomHandle.GetHandle.
        /// </summary>
        [DllImport("libImageGlue9-32.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NThing_get_Atom")]
        internal static extern nint NThing_get_Atom(nint thing);

        [DllImport("libImageGlue9-64.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NThing_get_Atom")]
        internal static extern nint NThing_get_Atom64(nint thing);

        [DllImport("libImageGlue9-32.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NThing_set_Atom")]
        internal static extern void NThing_set_Atom(nint thing, nint atom);

        [DllImport("libImageGlue9-64.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NThing_set_Atom")]
        internal static extern void NThing_set_Atom64(nint thing, nint atom);

        /// <summary>
        /// Copies data from the source object into the destination object. The int result is the
        /// native status.
        /// </summary>
        [DllImport("libImageGlue9-32.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NThing_CopyData")]
        internal static extern int NThing_CopyData(nint source, nint destination);

        [DllImport("libImageGlue9-64.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NThing_CopyData")]
        internal static extern int NThing_CopyData64(nint source, nint destination);

        /// <summary>
        /// No MarshalAs is given on the return value, so the runtime uses default string return
        /// marshaling for CharSet.Unicode. The marshaler copies the native text into a managed
        /// string and then frees the native buffer.
        /// </summary>
        [DllImport("libImageGlue9-32.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NThing_GetInfo")]
        internal static extern string NThing_GetInfo(nint thing, [MarshalAs(UnmanagedType.LPWStr)] string key, ObjectInfo.InfoKey infoType);

        [DllImport("libImageGlue9-64.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NThing_GetInfo")]
        internal static extern string NThing_GetInfo64(nint thing, [MarshalAs(UnmanagedType.LPWStr)] string key, ObjectInfo.InfoKey infoType);

        [DllImport("libImageGlue9-32.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NThing_SetInfo")]
        internal static extern void NThing_SetInfo(nint thing, [MarshalAs(UnmanagedType.LPWStr)] string key, [MarshalAs(UnmanagedType.LPWStr)] string value);

        [DllImport("libImageGlue9-64.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NThing_SetInfo")]
        internal static extern void NThing_SetInfo64(nint thing, [MarshalAs(UnmanagedType.LPWStr)] string key, [MarshalAs(UnmanagedType.LPWStr)] string value);

        /// <summary>
        /// Properties are addressed by an integer key plus an index. The 64-bit twin is named
        /// NThing_get_PropInt3264 because 64 is appended to a name that already ends in 32.
        /// </summary>
        [DllImport("libImageGlue9-32.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NThing_get_PropInt32")]
        internal static extern int NThing_get_PropInt32(nint thing, int key, int index);

        [DllImport("libImageGlue9-64.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NThing_get_PropInt32")]
        internal static extern int NThing_get_PropInt3264(nint thing, int key, int index);

        [DllImport("libImageGlue9-32.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NThing_set_PropInt32")]
        internal static extern void NThing_set_PropInt32(nint thing, int key, int index, int value);

        [DllImport("libImageGlue9-64.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NThing_set_PropInt32")]
        internal static extern void NThing_set_PropInt3264(nint thing, int key, int index, int value);

        /// <summary>
        /// The text of the property is delivered through the StringCallback and the userData
        /// pointer. The wrapper ignores the string this function returns.
        /// </summary>
        [DllImport("libImageGlue9-32.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NThing_get_PropString")]
        internal static extern string NThing_get_PropString(nint thing, int key, int index, int option, NativeHandle3.StringCallback callback, nint userData);

        [DllImport("libImageGlue9-64.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NThing_get_PropString")]
        internal static extern string NThing_get_PropString64(nint thing, int key, int index, int option, NativeHandle3.StringCallback callback, nint userData);

        [DllImport("libImageGlue9-32.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NThing_set_PropString")]
        internal static extern void NThing_set_PropString(nint thing, int key, int index, [MarshalAs(UnmanagedType.LPWStr)] string value);

        [DllImport("libImageGlue9-64.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NThing_set_PropString")]
        internal static extern void NThing_set_PropString64(nint thing, int key, int index, [MarshalAs(UnmanagedType.LPWStr)] string value);

        /// <summary>
        /// Returns a native buffer pointer and its byte length through out parameters. GetPropData
        /// always passes option 0.
        /// </summary>
        [DllImport("libImageGlue9-32.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NThing_get_PropData")]
        internal static extern void NThing_get_PropData(nint thing, int key, int index, int option, out nint data, out int length);

        [DllImport("libImageGlue9-64.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NThing_get_PropData")]
        internal static extern void NThing_get_PropData64(nint thing, int key, int index, int option, out nint data, out int length);

        /// <summary>
        /// This overload marshals a managed byte array as a pinned or copied block for the duration
        /// of the call. The length is passed separately, so it can be smaller than data.Length.
        /// </summary>
        [DllImport("libImageGlue9-32.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NThing_set_PropData")]
        internal static extern void NThing_set_PropData(nint thing, int key, int index, byte[] data, int length);

        [DllImport("libImageGlue9-64.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NThing_set_PropData")]
        internal static extern void NThing_set_PropData64(nint thing, int key, int index, byte[] data, int length);

        /// <summary>
        /// Same export as the overload above, but it takes a raw pointer. The caller must keep that
        /// memory valid for at least length bytes during the call.
        /// </summary>
        [DllImport("libImageGlue9-32.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NThing_set_PropData")]
        internal static extern void NThing_set_PropData(nint thing, int key, int index, nint data, int length);

        [DllImport("libImageGlue9-64.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NThing_set_PropData")]
        internal static extern void NThing_set_PropData64(nint thing, int key, int index, nint data, int length);

        /// <summary>
        /// The explicit LPWStr return attribute makes the marshaler copy the returned UTF-16 text
        /// into a managed string and then release the native buffer. The same pattern applies to
        /// every render and display-list call below.
        /// </summary>
        [DllImport("libImageGlue9-32.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NThing_InvokeMethod")]
        [return: MarshalAs(UnmanagedType.LPWStr)]
        internal static extern string NThing_InvokeMethod(nint thing, int key, int index, int flags, [MarshalAs(UnmanagedType.LPWStr)] string arguments);

        [DllImport("libImageGlue9-64.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NThing_InvokeMethod")]
        [return: MarshalAs(UnmanagedType.LPWStr)]
        internal static extern string NThing_InvokeMethod64(nint thing, int key, int index, int flags, [MarshalAs(UnmanagedType.LPWStr)] string arguments);

        /// <summary>
        /// The callback is passed as a raw function pointer rather than as a delegate. Any delegate
        /// behind it must therefore be kept alive by the caller for the whole enumeration.
        /// </summary>
        [DllImport("libImageGlue9-32.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NThing_EnumeratePageContent")]
        [return: MarshalAs(UnmanagedType.LPWStr)]
        internal static extern string NThing_EnumeratePageContent(nint thing, PageContentKind contentKind, nint callback, nint userData, int flags);

        [DllImport("libImageGlue9-64.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NThing_EnumeratePageContent")]
        [return: MarshalAs(UnmanagedType.LPWStr)]
        internal static extern string NThing_EnumeratePageContent64(nint thing, PageContentKind contentKind, nint callback, nint userData, int flags);

        /// <summary>
        /// Writes the raw stream size and data pointer into out parameters and returns a uint
        /// status.
        /// </summary>
        [DllImport("libImageGlue9-32.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NThing_GetStreamRawData")]
        internal static extern uint NThing_GetStreamRawData(nint thing, out nint size, out nint data);

        [DllImport("libImageGlue9-64.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NThing_GetStreamRawData")]
        internal static extern uint NThing_GetStreamRawData64(nint thing, out nint size, out nint data);

        /// <summary>
        /// Overload of the same export that takes the addresses for size and data as plain pointers
        /// instead of out parameters. The caller decides where the results are written, or supplies
        /// zero.
        /// </summary>
        [DllImport("libImageGlue9-32.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NThing_GetStreamRawData")]
        internal static extern uint NThing_GetStreamRawData(nint thing, nint size, nint data);

        [DllImport("libImageGlue9-64.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NThing_GetStreamRawData")]
        internal static extern uint NThing_GetStreamRawData64(nint thing, nint size, nint data);

        /// <summary>
        /// Takes an atom pointer rather than an object pointer. The bool argument is marshaled as a
        /// 4-byte BOOL and selects whether the object is deleted as well.
        /// </summary>
        [DllImport("libImageGlue9-32.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NThing_ClearDecompressedStreamAndDelete")]
        internal static extern void NThing_ClearDecompressedStreamAndDelete(nint atom, bool deleteObject);

        [DllImport("libImageGlue9-64.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NThing_ClearDecompressedStreamAndDelete")]
        internal static extern void NThing_ClearDecompressedStreamAndDelete64(nint atom, bool deleteObject);

        [DllImport("libImageGlue9-32.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NThing_ClearStreamRawData")]
        internal static extern void NThing_ClearStreamRawData(nint thing);

        [DllImport("libImageGlue9-64.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NThing_ClearStreamRawData")]
        internal static extern void NThing_ClearStreamRawData64(nint thing);

        /// <summary>
        /// The font name comes back as an out LPWStr. The marshaler copies it into a managed string
        /// and frees the native buffer.
        /// </summary>
        [DllImport("libImageGlue9-32.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NThing_GetFontInfo")]
        internal static extern void NThing_GetFontInfo(nint thing, nint font, nint resource, int flags, out int fontType, out int encoding, [MarshalAs(UnmanagedType.LPWStr)] out string name);

        [DllImport("libImageGlue9-64.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NThing_GetFontInfo")]
        internal static extern void NThing_GetFontInfo64(nint thing, nint font, nint resource, int flags, out int fontType, out int encoding, [MarshalAs(UnmanagedType.LPWStr)] out string name);

        /// <summary>
        /// The five box getters share one shape: the native side writes into caller-supplied memory
        /// at rect and returns a BOOL. The caller is responsible for the size and layout of that
        /// memory.
        /// </summary>
        [DllImport("libImageGlue9-32.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NThing_get_MediaBox")]
        internal static extern bool NThing_get_MediaBox(nint thing, nint rect);

        [DllImport("libImageGlue9-64.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NThing_get_MediaBox")]
        internal static extern bool NThing_get_MediaBox64(nint thing, nint rect);

        [DllImport("libImageGlue9-32.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NThing_get_CropBox")]
        internal static extern bool NThing_get_CropBox(nint thing, nint rect);

        [DllImport("libImageGlue9-64.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NThing_get_CropBox")]
        internal static extern bool NThing_get_CropBox64(nint thing, nint rect);

        [DllImport("libImageGlue9-32.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NThing_get_TrimBox")]
        internal static extern bool NThing_get_TrimBox(nint thing, nint rect);

        [DllImport("libImageGlue9-64.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NThing_get_TrimBox")]
        internal static extern bool NThing_get_TrimBox64(nint thing, nint rect);

        [DllImport("libImageGlue9-32.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NThing_get_ArtBox")]
        internal static extern bool NThing_get_ArtBox(nint thing, nint rect);

        [DllImport("libImageGlue9-64.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NThing_get_ArtBox")]
        internal static extern bool NThing_get_ArtBox64(nint thing, nint rect);

        [DllImport("libImageGlue9-32.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NThing_get_BleedBox")]
        internal static extern bool NThing_get_BleedBox(nint thing, nint rect);

        [DllImport("libImageGlue9-64.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NThing_get_BleedBox")]
        internal static extern bool NThing_get_BleedBox64(nint thing, nint rect);

        /// <summary>
        /// Takes a recompress flag and an integer level, and reports success as a BOOL.
        /// </summary>
        [DllImport("libImageGlue9-32.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NThing_CompressFlate")]
        internal static extern bool NThing_CompressFlate(nint thing, bool recompress, int level);

        [DllImport("libImageGlue9-64.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NThing_CompressFlate")]
        internal static extern bool NThing_CompressFlate64(nint thing, bool recompress, int level);

        /// <summary>
        /// Returns a double directly in the Cdecl return register, with no out parameter.
        /// </summary>
        [DllImport("libImageGlue9-32.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NThing_get_UserUnit")]
        internal static extern double NThing_get_UserUnit(nint thing);

        [DllImport("libImageGlue9-64.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NThing_get_UserUnit")]
        internal static extern double NThing_get_UserUnit64(nint thing);

        /// <summary>
        /// Creates the render context that the save, data, bitmap and display-list calls below take
        /// as renderContext. Those calls need this context to have been created first.
        /// </summary>
        [DllImport("libImageGlue9-32.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NThing_RenderInit")]
        internal static extern nint NThing_RenderInit(nint thing);

        [DllImport("libImageGlue9-64.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NThing_RenderInit")]
        internal static extern nint NThing_RenderInit64(nint thing);

        /// <summary>
        /// Each render call returns text as its result. The rendered output goes either to the
        /// library's own destination or, for RenderData, into the out length, data and dataHandle
        /// values.
        /// </summary>
        [DllImport("libImageGlue9-32.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NThing_RenderSave")]
        [return: MarshalAs(UnmanagedType.LPWStr)]
        internal static extern string NThing_RenderSave(nint thing, [MarshalAs(UnmanagedType.LPWStr)] string arguments, nint renderContext);

        [DllImport("libImageGlue9-64.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NThing_RenderSave")]
        [return: MarshalAs(UnmanagedType.LPWStr)]
        internal static extern string NThing_RenderSave64(nint thing, [MarshalAs(UnmanagedType.LPWStr)] string arguments, nint renderContext);

        [DllImport("libImageGlue9-32.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NThing_RenderData")]
        [return: MarshalAs(UnmanagedType.LPWStr)]
        internal static extern string NThing_RenderData(nint thing, [MarshalAs(UnmanagedType.LPWStr)] string arguments, nint renderContext, out int length, out nint data, out nint dataHandle);

        [DllImport("libImageGlue9-64.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NThing_RenderData")]
        [return: MarshalAs(UnmanagedType.LPWStr)]
        internal static extern string NThing_RenderData64(nint thing, [MarshalAs(UnmanagedType.LPWStr)] string arguments, nint renderContext, out int length, out nint data, out nint dataHandle);

        /// <summary>
        /// Reports width, height and stride through out parameters. A caller can use them to size
        /// the pixel buffer that it then passes as bits to RenderBitmap.
        /// </summary>
        [DllImport("libImageGlue9-32.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NThing_GetRenderBitmapInfo")]
        [return: MarshalAs(UnmanagedType.LPWStr)]
        internal static extern string NThing_GetRenderBitmapInfo(nint thing, nint renderContext, out int width, out int height, out int stride);

        [DllImport("libImageGlue9-64.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NThing_GetRenderBitmapInfo")]
        [return: MarshalAs(UnmanagedType.LPWStr)]
        internal static extern string NThing_GetRenderBitmapInfo64(nint thing, nint renderContext, out int width, out int height, out int stride);

        /// <summary>
        /// Draws into the caller's pixel buffer at bits. The buffer must hold at least height rows
        /// of stride bytes each.
        /// </summary>
        [DllImport("libImageGlue9-32.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NThing_RenderBitmap")]
        [return: MarshalAs(UnmanagedType.LPWStr)]
        internal static extern string NThing_RenderBitmap(nint thing, [MarshalAs(UnmanagedType.LPWStr)] string arguments, nint renderContext, int width, int height, int stride, int pixelFormat, nint bits);

        [DllImport("libImageGlue9-64.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NThing_RenderBitmap")]
        [return: MarshalAs(UnmanagedType.LPWStr)]
        internal static extern string NThing_RenderBitmap64(nint thing, [MarshalAs(UnmanagedType.LPWStr)] string arguments, nint renderContext, int width, int height, int stride, int pixelFormat, nint bits);

        /// <summary>
        /// The DL variants work in three steps: RenderCaptureDL yields a displayList pointer,
        /// GetRenderBitmapInfoDL and RenderBitmapFromDL consume it, and RenderDisposeDL releases
        /// it.
        /// </summary>
        [DllImport("libImageGlue9-32.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NThing_GetRenderBitmapInfoDL")]
        [return: MarshalAs(UnmanagedType.LPWStr)]
        internal static extern string NThing_GetRenderBitmapInfoDL(nint thing, nint renderContext, nint displayList, out int width, out int height, out int stride);

        [DllImport("libImageGlue9-64.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NThing_GetRenderBitmapInfoDL")]
        [return: MarshalAs(UnmanagedType.LPWStr)]
        internal static extern string NThing_GetRenderBitmapInfoDL64(nint thing, nint renderContext, nint displayList, out int width, out int height, out int stride);

        [DllImport("libImageGlue9-32.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NThing_RenderCaptureDL")]
        [return: MarshalAs(UnmanagedType.LPWStr)]
        internal static extern string NThing_RenderCaptureDL(nint thing, nint renderContext, out nint displayList);

        [DllImport("libImageGlue9-64.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NThing_RenderCaptureDL")]
        [return: MarshalAs(UnmanagedType.LPWStr)]
        internal static extern string NThing_RenderCaptureDL64(nint thing, nint renderContext, out nint displayList);

        /// <summary>
        /// Takes only the display-list pointer, so it can run after the object and render context
        /// are no longer used.
        /// </summary>
        [DllImport("libImageGlue9-32.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NThing_RenderDisposeDL")]
        [return: MarshalAs(UnmanagedType.LPWStr)]
        internal static extern string NThing_RenderDisposeDL(nint displayList);

        [DllImport("libImageGlue9-64.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NThing_RenderDisposeDL")]
        [return: MarshalAs(UnmanagedType.LPWStr)]
        internal static extern string NThing_RenderDisposeDL64(nint displayList);

        [DllImport("libImageGlue9-32.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NThing_RenderBitmapFromDL")]
        [return: MarshalAs(UnmanagedType.LPWStr)]
        internal static extern string NThing_RenderBitmapFromDL(nint thing, [MarshalAs(UnmanagedType.LPWStr)] string arguments, nint renderContext, nint displayList, int width, int height, int stride, int pixelFormat, nint bits);

        [DllImport("libImageGlue9-64.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NThing_RenderBitmapFromDL")]
        [return: MarshalAs(UnmanagedType.LPWStr)]
        internal static extern string NThing_RenderBitmapFromDL64(nint thing, [MarshalAs(UnmanagedType.LPWStr)] string arguments, nint renderContext, nint displayList, int width, int height, int stride, int pixelFormat, nint bits);

        /// <summary>
        /// Returns a raw pointer and a BOOL for the font-related queries, following the same 32/64
        /// pairing as the rest of the list.
        /// </summary>
        [DllImport("libImageGlue9-32.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NThing_get_BaseFont")]
        internal static extern nint NThing_get_BaseFont(nint thing);

        [DllImport("libImageGlue9-64.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NThing_get_BaseFont")]
        internal static extern nint NThing_get_BaseFont64(nint thing);

        [DllImport("libImageGlue9-32.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NThing_get_Vertical")]
        internal static extern bool NThing_get_Vertical(nint thing);

        [DllImport("libImageGlue9-64.so", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NThing_get_Vertical")]
        internal static extern bool NThing_get_Vertical64(nint thing);
    }

    /// <summary>
    /// Signature of the callback that NThing_get_PropString invokes to hand over text. It receives
    /// a native buffer, a 64-bit position, a count and the opaque userData pointer, and returns an
    /// int to the native caller.
    /// </summary>
    internal delegate int StringCallback(nint buffer, long position, int count, nint userData);

    /// <summary>
    /// The only field. A default NativeHandle3 has it at zero, which IsNull reports as true, and no
    /// AtomLifetime reference is ever added for such a value.
    /// </summary>
    private nint handle;

    /// <summary>
    /// Wraps a pointer and registers it with AtomLifetime. Each value built this way is expected to
    /// be matched by one ReleaseHandle, which removes the reference.
    /// </summary>
    internal NativeHandle3(nint value)
    {
        handle = value;
        AtomLifetime.AddReference(handle);
    }

    /// <summary>
    /// The bool parameter only selects this overload; its value is never read. No AtomLifetime
    /// reference is added, so calling ReleaseHandle on such a value would remove a reference it
    /// never added.
    /// </summary>
    internal NativeHandle3(bool noReference, nint value)
    {
        handle = value;
    }

    /// <summary>
    /// Frees a native data block through the shared library context rather than through any single
    /// object, which is why this method is static.
    /// </summary>
    public static void FreeData(nint data)
    {
        // The trap is closed with Success only after the native call returns normally. End is not
        // inside a finally block, so an exception thrown by the call skips it.
        ErrorTrap trap = ErrorTrap.Begin();
        if (Product.Uses32Bit)
        {
            NativeHandle3.NativeMethods.NThing_FreeData(AtomLifetime.GetContext(), data);
        }
        else
        {
            NativeHandle3.NativeMethods.NThing_FreeData64(AtomLifetime.GetContext(), data);
        }

        trap.End(ErrorTrap.CallOutcome.Success);
    }

    [SpecialName]
    public bool IsNull()
    {
        // Compares the stored pointer with zero only; no native call is made.
        return handle == IntPtr.Zero;
    }

    public bool IsEmpty()
    {
        // Empty is a different state from null: the pointer must equal the specific atom that
        // AtomStringReader.GetEmptyAtom returns, whereas a zero pointer is null, not empty.
        return handle == AtomStringReader.GetEmptyAtom();
    }

    public string GetText()
    {
        // Reads the text through AtomStringReader rather than through NativeMethods, so this
        // method treats the handle as an atom.
        return AtomStringReader.ReadString(handle);
    }

    internal nint GetHandle()
    {
        return handle;
    }

    /// <summary>
    /// Boxed comparison unboxes and falls back to the == operator. Any non-NativeHandle3 argument,
    /// including null, returns false.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (obj is NativeHandle3)
        {
            return this == (NativeHandle3)obj;
        }

        return false;
    }

    public override int GetHashCode()
    {
        // Hashes the raw pointer so that equal values under == always hash alike. Handles that
        // AreEquivalent treats as equal can still hash differently.
        return handle.GetHashCode();
    }

    public static bool operator ==(NativeHandle3 left, NativeHandle3 right)
    {
        // Identity of the pointer, not of the object it wraps. Two wrappers around different
        // pointers to the same native object compare unequal here; AreEquivalent covers that case.
        return left.handle == right.handle;
    }

    public static bool operator !=(NativeHandle3 left, NativeHandle3 right)
    {
        return !(left.handle == right.handle);
    }

    /// <summary>
    /// Treats two null handles as equivalent and a null paired with a non-null as different. Only
    /// when both are non-null does it call GetUnwrapped on each and compare the results. For
    /// example, first null and second null returns true, and first non-null with second null
    /// returns false without any native call.
    /// </summary>
    public static bool AreEquivalent(NativeHandle3 first, NativeHandle3 second)
    {
        if (!first.IsNull())
        {
            if (!second.IsNull())
            {
                return first.GetUnwrapped() == second.GetUnwrapped();
            }

            return false;
        }

        return second.IsNull();
    }

    /// <summary>
    /// The native delete runs before the AtomLifetime reference is removed, so the pointer is still
    /// registered while the library releases it. The stored field is not cleared, so this copy of
    /// the struct still holds the old pointer afterwards.
    /// </summary>
    public void ReleaseHandle()
    {
        if (Product.Uses32Bit)
        {
            NativeHandle3.NativeMethods.NThing_Delete(handle);
        }
        else
        {
            NativeHandle3.NativeMethods.NThing_Delete64(handle);
        }

        AtomLifetime.RemoveReference(handle);
    }

    /// <summary>
    /// Makes one native call per invocation and caches nothing. AreEquivalent therefore makes two
    /// native calls each time it compares non-null handles.
    /// </summary>
    public nint GetUnwrapped()
    {
        if (!Product.Uses32Bit)
        {
            return NativeHandle3.NativeMethods.NThing_get_UnwrappedObject64(handle);
        }

        return NativeHandle3.NativeMethods.NThing_get_UnwrappedObject(handle);
    }

    /// <summary>
    /// GetId, GetGen, GetVersion and GetHash pass the native int through unchanged. The 32/64 test
    /// is written in negated form here, but it selects the same import as the positive form used in
    /// the setters.
    /// </summary>
    public int GetId()
    {
        if (!Product.Uses32Bit)
        {
            return NativeHandle3.NativeMethods.NThing_get_ID64(handle);
        }

        return NativeHandle3.NativeMethods.NThing_get_ID(handle);
    }

    public int GetGen()
    {
        if (!Product.Uses32Bit)
        {
            return NativeHandle3.NativeMethods.NThing_get_Gen64(handle);
        }

        return NativeHandle3.NativeMethods.NThing_get_Gen(handle);
    }

    public int GetVersion()
    {
        if (!Product.Uses32Bit)
        {
            return NativeHandle3.NativeMethods.NThing_get_Version64(handle);
        }

        return NativeHandle3.NativeMethods.NThing_get_Version(handle);
    }

    public void SetVersion(int version)
    {
        if (Product.Uses32Bit)
        {
            NativeHandle3.NativeMethods.NThing_set_Version(handle, version);
        }
        else
        {
            NativeHandle3.NativeMethods.NThing_set_Version64(handle, version);
        }
    }

    /// <summary>
    /// The ref arguments are forwarded, so the native side may overwrite them. When it does not,
    /// the caller's initial values survive.
    /// </summary>
    public bool GetAdbeExtLevel(ref int baseLevel, ref int extensionLevel)
    {
        if (!Product.Uses32Bit)
        {
            return NativeHandle3.NativeMethods.NThing_get_AdbeExtLevel64(handle, ref baseLevel, ref extensionLevel);
        }

        return NativeHandle3.NativeMethods.NThing_get_AdbeExtLevel(handle, ref baseLevel, ref extensionLevel);
    }

    public void SetAdbeExtLevel(int baseLevel, int extensionLevel)
    {
        if (Product.Uses32Bit)
        {
            NativeHandle3.NativeMethods.NThing_set_AdbeExtLevel(handle, baseLevel, extensionLevel);
        }
        else
        {
            NativeHandle3.NativeMethods.NThing_set_AdbeExtLevel64(handle, baseLevel, extensionLevel);
        }
    }

    /// <summary>
    /// Returns the native int as is, not a bool, so callers decide how to interpret non-zero
    /// values.
    /// </summary>
    public int IsAlive()
    {
        if (!Product.Uses32Bit)
        {
            return NativeHandle3.NativeMethods.NThing_get_Alive64(handle);
        }

        return NativeHandle3.NativeMethods.NThing_get_Alive(handle);
    }

    /// <summary>
    /// The conditional picks the 32- or 64-bit import inline, and the resulting long is handed to
    /// the ObjectType constructor.
    /// </summary>
    public ObjectType GetObjectType()
    {
        return new ObjectType(Product.Uses32Bit ? NativeHandle3.NativeMethods.NThing_get_Type(handle) : NativeHandle3.NativeMethods.NThing_get_Type64(handle));
    }

    public int GetHash()
    {
        if (!Product.Uses32Bit)
        {
            return NativeHandle3.NativeMethods.NThing_get_Hash64(handle);
        }

        return NativeHandle3.NativeMethods.NThing_get_Hash(handle);
    }

    /// <summary>
    /// Only the raw pointer of the AtomHandle is passed. The call does not add any AtomLifetime
    /// reference on the atom's behalf.
    /// </summary>
    public void SetAtom(AtomHandle atom)
    {
        ErrorTrap trap = ErrorTrap.Begin();
        if (Product.Uses32Bit)
        {
            NativeHandle3.NativeMethods.NThing_set_Atom(handle, atom.GetHandle());
        }
        else
        {
            NativeHandle3.NativeMethods.NThing_set_Atom64(handle, atom.GetHandle());
        }

        trap.End(ErrorTrap.CallOutcome.Success);
    }

    /// <summary>
    /// Both strings are marshaled as LPWStr for the duration of the call, and the result is only
    /// recorded through the trap.
    /// </summary>
    public void SetInfo(string key, string value)
    {
        ErrorTrap trap = ErrorTrap.Begin();
        if (Product.Uses32Bit)
        {
            NativeHandle3.NativeMethods.NThing_SetInfo(handle, key, value);
        }
        else
        {
            NativeHandle3.NativeMethods.NThing_SetInfo64(handle, key, value);
        }

        trap.End(ErrorTrap.CallOutcome.Success);
    }

    /// <summary>
    /// Integer properties are the base for the boolean helpers below: SetPropBool stores 1 or 0
    /// here, and HasFlag reads the value back.
    /// </summary>
    public void SetPropInt32(int key, int index, int value)
    {
        ErrorTrap trap = ErrorTrap.Begin();
        if (Product.Uses32Bit)
        {
            NativeHandle3.NativeMethods.NThing_set_PropInt32(handle, key, index, value);
        }
        else
        {
            NativeHandle3.NativeMethods.NThing_set_PropInt3264(handle, key, index, value);
        }

        trap.End(ErrorTrap.CallOutcome.Success);
    }

    /// <summary>
    /// Any non-zero value counts as set. For example, a stored 2 or -1 makes HasFlag return true,
    /// and only 0 returns false.
    /// </summary>
    public bool HasFlag(int key, int index)
    {
        return GetPropInt32(key, index) != 0;
    }

    /// <summary>
    /// Maps true to 1 and false to 0, so a later HasFlag on the same key and index returns the same
    /// bool.
    /// </summary>
    public void SetPropBool(int key, int index, bool value)
    {
        SetPropInt32(key, index, value ? 1 : 0);
    }

    /// <summary>
    /// The writer is created with capacity and receives text through its Write callback while the
    /// native call runs. The using declaration disposes the writer when the method exits, after
    /// GetResult has already produced the returned buffer.
    /// </summary>
    public ResultBuffer GetPropString(int key, int index, int option, int capacity)
    {
        using ResultBuffer.ResultWriter writer = new ResultBuffer.ResultWriter(capacity);
        ErrorTrap trap = ErrorTrap.Begin();
        if (Product.Uses32Bit)
        {
            // A new StringCallback delegate is created for this call and stays reachable as an
            // argument until the call returns. userData is zero because the delegate already
            // targets this writer.
            NativeHandle3.NativeMethods.NThing_get_PropString(handle, key, index, option, new StringCallback(writer.Write), IntPtr.Zero);
        }
        else
        {
            NativeHandle3.NativeMethods.NThing_get_PropString64(handle, key, index, option, new StringCallback(writer.Write), IntPtr.Zero);
        }

        // Finish runs only after the native call has returned, so all callback writes have
        // completed before the buffer is finalised and read.
        trap.End(ErrorTrap.CallOutcome.Success);
        writer.Finish();
        return writer.GetResult();
    }

    public void SetPropString(int key, int index, string value)
    {
        ErrorTrap trap = ErrorTrap.Begin();
        if (Product.Uses32Bit)
        {
            NativeHandle3.NativeMethods.NThing_set_PropString(handle, key, index, value);
        }
        else
        {
            NativeHandle3.NativeMethods.NThing_set_PropString64(handle, key, index, value);
        }

        trap.End(ErrorTrap.CallOutcome.Success);
    }

    /// <summary>
    /// Always asks with option 0. The data pointer and length come straight from the native side,
    /// and this method neither copies the data nor frees it.
    /// </summary>
    public void GetPropData(int key, int index, out nint data, out int length)
    {
        ErrorTrap trap = ErrorTrap.Begin();
        if (Product.Uses32Bit)
        {
            NativeHandle3.NativeMethods.NThing_get_PropData(handle, key, index, 0, out data, out length);
        }
        else
        {
            NativeHandle3.NativeMethods.NThing_get_PropData64(handle, key, index, 0, out data, out length);
        }

        trap.End(ErrorTrap.CallOutcome.Success);
    }

    /// <summary>
    /// Passes the managed array and an explicit length to the native setter. The array overload and
    /// the pointer overload below reach the same export.
    /// </summary>
    public void SetPropData(int key, int index, byte[] data, int length)
    {
        ErrorTrap trap = ErrorTrap.Begin();
        if (Product.Uses32Bit)
        {
            NativeHandle3.NativeMethods.NThing_set_PropData(handle, key, index, data, length);
        }
        else
        {
            NativeHandle3.NativeMethods.NThing_set_PropData64(handle, key, index, data, length);
        }

        trap.End(ErrorTrap.CallOutcome.Success);
    }

    /// <summary>
    /// The pointer overload. The caller owns the memory at data and must keep it readable for
    /// length bytes until the call returns.
    /// </summary>
    public void SetPropData(int key, int index, nint data, int length)
    {
        ErrorTrap trap = ErrorTrap.Begin();
        if (Product.Uses32Bit)
        {
            NativeHandle3.NativeMethods.NThing_set_PropData(handle, key, index, data, length);
        }
        else
        {
            NativeHandle3.NativeMethods.NThing_set_PropData64(handle, key, index, data, length);
        }

        trap.End(ErrorTrap.CallOutcome.Success);
    }

    /// <summary>
    /// Static because it works on an AtomHandle, not on this struct's pointer. deleteObject is
    /// forwarded unchanged as a BOOL.
    /// </summary>
    public static void ClearDecompressedStream(AtomHandle atom, bool deleteObject)
    {
        ErrorTrap trap = ErrorTrap.Begin();
        if (Product.Uses32Bit)
        {
            NativeHandle3.NativeMethods.NThing_ClearDecompressedStreamAndDelete(atom.GetHandle(), deleteObject);
        }
        else
        {
            NativeHandle3.NativeMethods.NThing_ClearDecompressedStreamAndDelete64(atom.GetHandle(), deleteObject);
        }

        trap.End(ErrorTrap.CallOutcome.Success);
    }

    /// <summary>
    /// Acts on this object's own pointer and returns nothing. Only the ErrorTrap records the call's
    /// result.
    /// </summary>
    public void ClearStreamRawData()
    {
        ErrorTrap trap = ErrorTrap.Begin();
        if (Product.Uses32Bit)
        {
            NativeHandle3.NativeMethods.NThing_ClearStreamRawData(handle);
        }
        else
        {
            NativeHandle3.NativeMethods.NThing_ClearStreamRawData64(handle);
        }

        trap.End(ErrorTrap.CallOutcome.Success);
    }

    /// <summary>
    /// Passes three raw pointers: this object, the font handle's private field (readable because it
    /// is the same struct type) and the resource atom. The font type, encoding and name are filled
    /// in through out parameters, and the name is copied into a managed string.
    /// </summary>
    public void GetFontInfo(NativeHandle3 font, AtomHandle resource, int flags, out int fontType, out int encoding, out string name)
    {
        ErrorTrap trap = ErrorTrap.Begin();
        if (Product.Uses32Bit)
        {
            NativeHandle3.NativeMethods.NThing_GetFontInfo(handle, font.handle, resource.GetHandle(), flags, out fontType, out encoding, out name);
        }
        else
        {
            NativeHandle3.NativeMethods.NThing_GetFontInfo64(handle, font.handle, resource.GetHandle(), flags, out fontType, out encoding, out name);
        }

        trap.End(ErrorTrap.CallOutcome.Success);
    }
}
