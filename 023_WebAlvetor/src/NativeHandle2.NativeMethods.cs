/*
 * Binds, through P/Invoke, the exported NDoc_ functions of a native imaging library that ships as
 * two Linux builds, one for 32-bit and one for 64-bit processes. Each export is therefore declared
 * twice, with the same signature but a 32 or 64 suffix on the managed name. Most bindings take a
 * native pointer named doc as their first argument. Results come back as int or IntPtr returns,
 * out buffers, ref values, and out error strings that the marshaller turns into managed strings.
 * NativeMethods is private, so only members of NativeHandle2 can call these bindings, and the
 * choice between the two suffixes has to be made inside NativeHandle2.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Security;
using Microsoft.Win32.SafeHandles;
using WebAlvetor.IG.Internal.Gecko;

internal partial struct NativeHandle2 : INativeResource, INativeHandle {
    /// <summary>
    /// On .NET Framework this attribute skips the runtime stack walk for unmanaged-code permission
    /// on every call through the nested class. On .NET Core and later the runtime ignores it, so
    /// nothing here depends on it there. Being a private nested static class, NativeMethods holds
    /// no state and can only be reached from NativeHandle2.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    private static class NativeMethods {
        /// <summary>
        /// Every declaration below uses the same attribute shape. Cdecl means the caller cleans up
        /// the arguments. ExactSpelling makes the runtime look up the EntryPoint text verbatim,
        /// without trying A or W suffixes. SetLastError makes the runtime capture the native error
        /// value (errno on Unix) right after the call, so Marshal.GetLastWin32Error can read it.
        /// CharSet.Unicode sends string parameters as UTF-16. If one half of a pair is edited and
        /// the other is not, the 32-bit and 64-bit paths stop behaving alike.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_GenericCallback", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern IntPtr GenericCallback32(GenericCallbackHandle method, IntPtr obj);
        /// <summary>
        /// The runtime loads a DllImport library and resolves its symbol lazily, on the first call.
        /// A process that only calls the 64 variants therefore never needs libImageGlue9-32.so.
        /// Calling the variant whose library cannot be loaded in the current process raises
        /// DllNotFoundException or BadImageFormatException at that call, not at type load.
        /// </summary>
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_GenericCallback", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern IntPtr GenericCallback64(GenericCallbackHandle method, IntPtr obj);
        /// <summary>
        /// Unlike GenericCallback, the method argument here is a raw IntPtr plus an int methodId.
        /// Each string travels with its own int length. The marshaller passes each string as a
        /// pointer to a temporary null-terminated UTF-16 copy that exists only for the duration of
        /// the call. string.Length counts UTF-16 code units, so "a😀" has Length 3, not 2.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_GenericStrCallback", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern IntPtr GenericStrCallback32(IntPtr method, int methodId, IntPtr obj, string strA, int lenA, string strB, int lenB);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_GenericStrCallback", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern IntPtr GenericStrCallback64(IntPtr method, int methodId, IntPtr obj, string strA, int lenA, string strB, int lenB);
        /// <summary>
        /// A byte[] of a blittable element type is pinned and passed as a pointer to its first
        /// element, with no length attached. So len must not exceed data.Length, and native code
        /// must not keep the pointer after returning, because the GC may move the array once the
        /// call ends. resultLen is passed by value, so nothing comes back through it; only the
        /// IntPtr return carries a result.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_GenericDataCallback", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern IntPtr GenericDataCallback32(IntPtr method, IntPtr obj, byte[] data, int len, int resultLen);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_GenericDataCallback", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern IntPtr GenericDataCallback64(IntPtr method, IntPtr obj, byte[] data, int len, int resultLen);
        /// <summary>
        /// buffer and state are raw addresses, so the memory they point to must stay allocated for
        /// the whole call. stride is passed separately from width and bits, so the byte distance
        /// between rows does not have to equal width multiplied by bytes per pixel.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_BitmapCallback", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern IntPtr BitmapCallback32(IntPtr buffer, int stride, int width, int height, int bits, IntPtr state);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_BitmapCallback", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern IntPtr BitmapCallback64(IntPtr buffer, int stride, int width, int height, int bits, IntPtr state);
        /// <summary>
        /// The return is the UnicodeBidiClass enum, which the marshaller reads as its underlying
        /// integer type; that type must match the width of the native return. The character is
        /// passed as a uint, so a code point above the Basic Multilingual Plane goes as one
        /// combined value, for example from char.ConvertToUtf32, rather than as two surrogate
        /// chars.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_GetUnicodeBidiClass", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern UnicodeBidiClass GetUnicodeBidiClass32(IntPtr obj, uint c);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_GetUnicodeBidiClass", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern UnicodeBidiClass GetUnicodeBidiClass64(IntPtr obj, uint c);
        /// <summary>
        /// Both IntPtr arguments are copied by value, so this call cannot reset the caller's own
        /// variables. A pointer the caller still holds afterwards keeps its old address, whatever
        /// the native side did with that memory.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_RenderFreeData", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern void RenderFreeData32(IntPtr renderer, IntPtr buffer);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_RenderFreeData", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern void RenderFreeData64(IntPtr renderer, IntPtr buffer);
        /// <summary>
        /// Only a pointer to srcBuffer crosses, so srcLen must not exceed srcBuffer.Length. dstLen
        /// and flags are inputs passed by value. buffer and size are written by native code; the
        /// marshaller never frees memory behind an out IntPtr, so the caller owns what buffer
        /// points to. The caller should read only size bytes from it, for example
        /// Marshal.Copy(buffer, target, 0, size). Besides the captured last error, the int return
        /// is the only status.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_DecompressFlate", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int DecompressFlate32(IntPtr obj, byte[] srcBuffer, int srcLen, int dstLen, int flags, out IntPtr buffer, out int size);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_DecompressFlate", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int DecompressFlate64(IntPtr obj, byte[] srcBuffer, int srcLen, int dstLen, int flags, out IntPtr buffer, out int size);
        /// <summary>
        /// IntPtr is 4 bytes in a 32-bit process and 8 in a 64-bit one. This is one reason each
        /// export is bound once per library build, with pointer arguments and results sized for
        /// that process.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_New", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern IntPtr New32(IntPtr obj);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_New", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern IntPtr New64(IntPtr obj);
        /// <summary>
        /// Delete returns nothing and cannot clear the caller's doc variable. After this call, any
        /// later binding given the same value would receive an address that no longer refers to a
        /// live object, so the caller should reset its own copy.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_Delete", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern void Delete32(IntPtr doc);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_Delete", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern void Delete64(IntPtr doc);
        /// <summary>
        /// HostCallback is a nested type of NativeHandle2. When a delegate is passed to native
        /// code, the marshaller hands over a function pointer that stays valid only while the
        /// delegate object is reachable from managed code. The caller must therefore keep its own
        /// reference for as long as native code may call back, not only for the duration of this
        /// call.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_SetHost", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern void SetHost32(IntPtr doc, NativeHandle2.HostCallback method);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_SetHost", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern void SetHost64(IntPtr doc, NativeHandle2.HostCallback method);
        /// <summary>
        /// This registers a second callback on the same doc pointer. As with SetHost, the
        /// HtmlEmbedCallback object passed here needs a managed reference that outlives every
        /// native call back into it, and that reference is separate from the one kept for the host
        /// callback.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_SetHTMLEmbedCallback", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern void SetHtmlEmbedCallback32(IntPtr doc, NativeHandle2.HtmlEmbedCallback method);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_SetHTMLEmbedCallback", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern void SetHtmlEmbedCallback64(IntPtr doc, NativeHandle2.HtmlEmbedCallback method);
        /// <summary>
        /// toc and idMap cross as pointers, with tocCount and idMapCount giving how many elements
        /// to read, so each count must not exceed its array's length. A null array is sent as a
        /// null pointer, so a count of 0 belongs with it. SG_HTMLID_PAIR elements are laid out by
        /// that struct's declaration. Arrays are In by default, so native writes into a
        /// non-blittable array are not copied back. baseUri is a raw pointer, not a marshalled
        /// string.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_UpdateHtmlParams", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern void UpdateHtmlParams32(IntPtr doc, string html, IntPtr obj, int[] toc, int tocCount, int tocLevelMax, SG_HTMLID_PAIR[] idMap, int idMapCount, IntPtr baseUri);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_UpdateHtmlParams", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern void UpdateHtmlParams64(IntPtr doc, string html, IntPtr obj, int[] toc, int tocCount, int tocLevelMax, SG_HTMLID_PAIR[] idMap, int idMapCount, IntPtr baseUri);
        /// <summary>
        /// get_ and put_ exports are bound as separate Get and Put methods, and the managed side
        /// caches nothing. Each read calls into native code again, so a value set with PutPage32 is
        /// seen by the next GetPage32 only if native code stores it.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_get_Page", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int GetPage32(IntPtr doc);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_get_Page", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int GetPage64(IntPtr doc);
        /// <summary>
        /// The value is a plain int, passed by value; no validation happens on the managed side
        /// before it reaches native code, so any range check belongs to the caller or the native
        /// export.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_put_Page", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern void PutPage32(IntPtr doc, int value);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_put_Page", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern void PutPage64(IntPtr doc, int value);
        /// <summary>
        /// Width is the only get/put pair here exchanged as a double by value. The double return
        /// comes back in the floating-point return register under Cdecl, so the declared double
        /// must match the native return type exactly.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_get_Width", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern double GetWidth32(IntPtr doc);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_get_Width", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern double GetWidth64(IntPtr doc);
        /// <summary>
        /// PutWidth passes the double directly. A NaN or infinity goes through unchanged, because
        /// the marshaller applies no checks to primitive values.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_put_Width", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern void PutWidth32(IntPtr doc, double value);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_put_Width", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern void PutWidth64(IntPtr doc, double value);
        /// <summary>
        /// Color, Pos, Rect, MediaBox, CropBox and Transform are all read and written as IntPtr, so
        /// these signatures bind no managed structure to them. Reading or writing what they point
        /// to needs Marshal calls or a struct whose layout matches the native one.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_get_Color", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern IntPtr GetColor32(IntPtr doc);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_get_Color", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern IntPtr GetColor64(IntPtr doc);
        /// <summary>
        /// PutColor sends only an address. The memory it points to must be valid when the call is
        /// made; once the call returns, the binding gives no sign of whether native code copied the
        /// data or kept the pointer.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_put_Color", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern void PutColor32(IntPtr doc, IntPtr value);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_put_Color", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern void PutColor64(IntPtr doc, IntPtr value);
        /// <summary>
        /// The returned IntPtr is just an address; the marshaller neither copies nor frees what it
        /// points to.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_get_Pos", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern IntPtr GetPos32(IntPtr doc);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_get_Pos", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern IntPtr GetPos64(IntPtr doc);
        /// <summary>
        /// Unlike the other put bindings, PutPos takes a second pointer, specF, after value. Both
        /// are raw addresses, and each must point to memory that stays valid for the whole call.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_put_Pos", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern void PutPos32(IntPtr doc, IntPtr value, IntPtr specF);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_put_Pos", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern void PutPos64(IntPtr doc, IntPtr value, IntPtr specF);
        /// <summary>
        /// The marshaller does not free the returned pointer. Copying the values out right after
        /// the call avoids depending on how long native code keeps that memory unchanged.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_get_Rect", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern IntPtr GetRect32(IntPtr doc);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_get_Rect", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern IntPtr GetRect64(IntPtr doc);
        /// <summary>
        /// Like PutColor, PutRect passes the address of caller-prepared memory, so the caller
        /// chooses the allocation and is responsible for releasing it.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_put_Rect", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern void PutRect32(IntPtr doc, IntPtr value);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_put_Rect", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern void PutRect64(IntPtr doc, IntPtr value);
        /// <summary>
        /// MediaBox uses the same IntPtr get/put shape as Rect, so the same practice of copying the
        /// returned values out promptly applies here.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_get_MediaBox", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern IntPtr GetMediaBox32(IntPtr doc);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_get_MediaBox", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern IntPtr GetMediaBox64(IntPtr doc);
        /// <summary>
        /// The value is passed as an address, laid out the same way a GetMediaBox32 result would be
        /// read back.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_put_MediaBox", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern void PutMediaBox32(IntPtr doc, IntPtr value);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_put_MediaBox", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern void PutMediaBox64(IntPtr doc, IntPtr value);
        /// <summary>
        /// CropBox mirrors MediaBox exactly in shape: a pointer-returning getter and a
        /// pointer-taking setter, with no managed struct in between.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_get_CropBox", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern IntPtr GetCropBox32(IntPtr doc);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_get_CropBox", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern IntPtr GetCropBox64(IntPtr doc);
        /// <summary>
        /// Like every put binding in this block, PutCropBox returns void, so a rejected value can
        /// only show up through the captured last error or a later read.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_put_CropBox", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern void PutCropBox32(IntPtr doc, IntPtr value);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_put_CropBox", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern void PutCropBox64(IntPtr doc, IntPtr value);
        /// <summary>
        /// RenderOpts, TextStyle, Encryption and Soup have getters only, each returning IntPtr.
        /// With no put counterpart, the only way to change them through these bindings is via
        /// whatever the returned pointer refers to.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_get_RenderOpts", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern IntPtr GetRenderOpts32(IntPtr doc);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_get_RenderOpts", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern IntPtr GetRenderOpts64(IntPtr doc);
        /// <summary>
        /// TextStyle comes back as a bare address. Its validity across later calls on the same doc
        /// is decided by native code, not by anything in these declarations.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_get_TextStyle", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern IntPtr GetTextStyle32(IntPtr doc);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_get_TextStyle", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern IntPtr GetTextStyle64(IntPtr doc);
        /// <summary>
        /// Transform, unlike RenderOpts and TextStyle, has both a getter and a setter, each using
        /// IntPtr.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_get_Transform", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern IntPtr GetTransform32(IntPtr doc);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_get_Transform", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern IntPtr GetTransform64(IntPtr doc);
        /// <summary>
        /// As with the other pointer setters, the memory at value belongs to the caller before and
        /// after the call.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_put_Transform", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern void PutTransform32(IntPtr doc, IntPtr value);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_put_Transform", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern void PutTransform64(IntPtr doc, IntPtr value);
        /// <summary>
        /// With LPWStr on the return, the marshaller builds a managed string from the returned
        /// UTF-16 pointer and then frees that pointer with CoTaskMemFree, which maps to free on
        /// Unix. The native side must therefore return memory from a compatible allocator, not
        /// static or borrowed storage. A null return becomes a null string.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_get_License", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.LPWStr)]
        public static extern string GetLicense32(IntPtr doc);
        /// <summary>
        /// The 64-bit binding has the same ownership rule: after the managed string is built, the
        /// native buffer belongs to the marshaller and is released, so no caller may free it again.
        /// </summary>
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_get_License", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.LPWStr)]
        public static extern string GetLicense64(IntPtr doc);
        /// <summary>
        /// Root, Outline and Layer come back as ints rather than pointers, so callers can store and
        /// compare them directly. Of the three, only Layer has a put counterpart.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_get_Root", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int GetRoot32(IntPtr doc);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_get_Root", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int GetRoot64(IntPtr doc);
        /// <summary>
        /// Outline is read-only here; it has no put binding, and its int is returned by value each
        /// time.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_get_Outline", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int GetOutline32(IntPtr doc);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_get_Outline", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int GetOutline64(IntPtr doc);
        /// <summary>
        /// GetLayer and PutLayer form a get/put pair on a plain int, the same shape as Page.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_get_Layer", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int GetLayer32(IntPtr doc);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_get_Layer", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int GetLayer64(IntPtr doc);
        /// <summary>
        /// PutLayer sends the int unchanged. Any link to GetLayerCount, such as an upper bound, is
        /// not enforced by these bindings.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_put_Layer", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern void PutLayer32(IntPtr doc, int value);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_put_Layer", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern void PutLayer64(IntPtr doc, int value);
        /// <summary>
        /// This is an int count read fresh on every call. Nothing here caches it, so a loop that
        /// calls it each iteration makes one native call per pass.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_get_LayerCount", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int GetLayerCount32(IntPtr doc);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_get_LayerCount", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int GetLayerCount64(IntPtr doc);
        /// <summary>
        /// AddPage returns an int rather than a pointer, as most other Add* bindings do. Their
        /// results can be kept in managed code and later passed back through int parameters such as
        /// id, layerID or pageID.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_AddPage", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int AddPage32(IntPtr doc, int layerID);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_AddPage", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int AddPage64(IntPtr doc, int layerID);
        /// <summary>
        /// pfd is a raw pointer. familyName and style go across as temporary UTF-16 copies. By
        /// default a bool parameter is marshalled as a 4-byte Win32-style BOOL, so the native
        /// parameter for embeddable must be 32 bits wide, not a one-byte C bool.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_AddFont", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int AddFont32(IntPtr doc, IntPtr pfd, string familyName, string style, bool embeddable);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_AddFont", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int AddFont64(IntPtr doc, IntPtr pfd, string familyName, string style, bool embeddable);
        /// <summary>
        /// strText becomes a null-terminated UTF-16 copy, so native code that reads up to the
        /// terminator sees the text cut at any embedded '\0'. A null string is sent as a null
        /// pointer.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_AddText", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int AddText32(IntPtr doc, string strText, int layerID);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_AddText", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int AddText64(IntPtr doc, string strText, int layerID);
        /// <summary>
        /// AddHtml has the same shape as AddText plus an int flags argument passed by value. The
        /// HTML string is marshalled the same way, as one temporary UTF-16 copy.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_AddHtml", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int AddHtml32(IntPtr doc, string strHtml, int layerID, int flags);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_AddHtml", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int AddHtml64(IntPtr doc, string strHtml, int layerID, int flags);
        /// <summary>
        /// This binding has sixteen arguments, bound by position under Cdecl. Declaring any one
        /// with the wrong type or order sends every later value to the wrong slot without an error.
        /// Each of clip, shrinkToFit and setBBox crosses as a 4-byte BOOL. contentLength is ref:
        /// its value goes in and the native update comes back. callback must stay reachable while
        /// native code may invoke it.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_MeasureText", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern double MeasureText32(IntPtr obj, IntPtr pfd, string strText, int layerID, double rotation, double border, double autoSize, bool clip, bool shrinkToFit, double minScale, bool setBBox, int hAlign, int vAlign, int options, ref int contentLength, NativeAtomHandle.AtomVisitCallback callback);
        /// <summary>
        /// In a 64-bit process the pointer arguments obj and pfd are 8 bytes, and the marshaller
        /// converts string and delegate to pointers of that size, so this declaration needs no
        /// changes beyond the library name.
        /// </summary>
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_MeasureText", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern double MeasureText64(IntPtr obj, IntPtr pfd, string strText, int layerID, double rotation, double border, double autoSize, bool clip, bool shrinkToFit, double minScale, bool setBBox, int hAlign, int vAlign, int options, ref int contentLength, NativeAtomHandle.AtomVisitCallback callback);
        /// <summary>
        /// FitText and FitHtml share one shape: doc, a string and an int options, returning an int.
        /// Only the entry point name tells them apart.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_FitText", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int FitText32(IntPtr doc, string strText, int options);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_FitText", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int FitText64(IntPtr doc, string strText, int options);
        /// <summary>
        /// The HTML string is passed whole as a UTF-16 copy. Nothing on the managed side splits or
        /// limits it before the call.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_FitHtml", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int FitHtml32(IntPtr doc, string strHtml, int options);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_FitHtml", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int FitHtml64(IntPtr doc, string strHtml, int options);
        /// <summary>
        /// This binding has twenty arguments mixing pointers, 4-byte BOOLs and 8-byte doubles, so
        /// each position must match the native prototype exactly. linkState is a raw IntPtr passed
        /// next to the linkCallback delegate, and the marshaller does not change it. formatFlags is
        /// an enum sent as its underlying integer. cacheString is a raw pointer, not a marshalled
        /// string.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_FormatString", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int FormatString32(IntPtr doc, string strHtml, int options, IntPtr pfd, string inputEncoding, bool revertMode, bool cacheFonts, bool isXml, bool isAttribute, IntPtr layout, double border, int standardConformance, double umargin, double vmargin, double minWidth, double minHeight, NativeHandle3.StringCallback linkCallback, IntPtr linkState, NativeHandle2.FormatFlags formatFlags, IntPtr cacheString);
        /// <summary>
        /// In the 64-bit build, layout, linkState and cacheString widen to 8 bytes. The managed
        /// signature needs no change because IntPtr follows the process bitness.
        /// </summary>
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_FormatString", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int FormatString64(IntPtr doc, string strHtml, int options, IntPtr pfd, string inputEncoding, bool revertMode, bool cacheFonts, bool isXml, bool isAttribute, IntPtr layout, double border, int standardConformance, double umargin, double vmargin, double minWidth, double minHeight, NativeHandle3.StringCallback linkCallback, IntPtr linkState, NativeHandle2.FormatFlags formatFlags, IntPtr cacheString);
        /// <summary>
        /// The line's endpoints are passed as four doubles in x0, y0, x1, y1 order. Reordering
        /// these parameters would still compile and would silently send different coordinates.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_AddLine", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int AddLine32(IntPtr doc, double x0, double y0, double x1, double y1);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_AddLine", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int AddLine64(IntPtr doc, double x0, double y0, double x1, double y1);
        /// <summary>
        /// error is an out LPWStr. If native code writes a non-null pointer, the marshaller copies
        /// it into a managed string and frees the native buffer; a null pointer yields null. data
        /// and len follow the pointer-plus-length rule above, so len must not exceed data.Length.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_AddImageData", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int AddImageData32(IntPtr doc, byte[] data, int len, int layerID, bool gray, [MarshalAs(UnmanagedType.LPWStr)] out string error);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_AddImageData", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int AddImageData64(IntPtr doc, byte[] data, int len, int layerID, bool gray, [MarshalAs(UnmanagedType.LPWStr)] out string error);
        /// <summary>
        /// AddImagePath has the same shape as AddImageData, but the source is a UTF-16 path string
        /// rather than bytes in memory. The marshalled copy exists only for the call, so native
        /// code must copy it if it needs the path afterwards.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_AddImagePath", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int AddImagePath32(IntPtr doc, string path, int layerID, bool gray, [MarshalAs(UnmanagedType.LPWStr)] out string error);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_AddImagePath", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int AddImagePath64(IntPtr doc, string path, int layerID, bool gray, [MarshalAs(UnmanagedType.LPWStr)] out string error);
        /// <summary>
        /// AddImageFile matches AddImagePath argument for argument; the two differ only in entry
        /// point name, so the compiler cannot catch one being called in place of the other.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_AddImageFile", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int AddImageFile32(IntPtr doc, string file, int layerID, bool gray, [MarshalAs(UnmanagedType.LPWStr)] out string error);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_AddImageFile", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int AddImageFile64(IntPtr doc, string file, int layerID, bool gray, [MarshalAs(UnmanagedType.LPWStr)] out string error);
        /// <summary>
        /// This binding has ten arguments. reserved is an ordinary int passed by position, so a
        /// value must still be supplied to keep the later arguments aligned. infoKey and opKind are
        /// enums sent as their underlying integers. If requestHandler is a delegate, it must stay
        /// reachable while native code may call it.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_AddImageUrl", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int AddImageUrl32(IntPtr doc, string url, string baseUrl, int layerID, int reserved, int flags, NativeInfoHandle.InfoKey infoKey, HttpFetchJob.RequestHandler requestHandler, AtomOpKind opKind, [MarshalAs(UnmanagedType.LPWStr)] out string error);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_AddImageUrl", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int AddImageUrl64(IntPtr doc, string url, string baseUrl, int layerID, int reserved, int flags, NativeInfoHandle.InfoKey infoKey, HttpFetchJob.RequestHandler requestHandler, AtomOpKind opKind, [MarshalAs(UnmanagedType.LPWStr)] out string error);
        /// <summary>
        /// width and height are doubles placed before the content bytes. content and len follow the
        /// pointer-plus-length rule. contentKind is a PageContentKind enum sent as its underlying
        /// integer. baseUri is a raw pointer, as in UpdateHtmlParams.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_AddImageUrlGecko", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int AddImageUrlGecko32(IntPtr doc, double width, double height, byte[] content, int len, int layerID, PageContentKind contentKind, IntPtr baseUri, [MarshalAs(UnmanagedType.LPWStr)] out string error);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_AddImageUrlGecko", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int AddImageUrlGecko64(IntPtr doc, double width, double height, byte[] content, int len, int layerID, PageContentKind contentKind, IntPtr baseUri, [MarshalAs(UnmanagedType.LPWStr)] out string error);
        /// <summary>
        /// AddImageId, AddImageCopy and AddImageToChain all have the signature (doc, int id)
        /// returning int. Nothing in the types separates them, so only the entry point name decides
        /// which native function runs.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_AddImageID", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int AddImageId32(IntPtr doc, int id);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_AddImageID", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int AddImageId64(IntPtr doc, int id);
        /// <summary>
        /// This uses the same (doc, int id) shape as AddImageId. Both the id going in and the int
        /// coming out are plain values with no managed-side checks.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_AddImageCopy", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int AddImageCopy32(IntPtr doc, int id);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_AddImageCopy", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int AddImageCopy64(IntPtr doc, int id);
        /// <summary>
        /// This is the third binding with the (doc, int id) shape. Calling the wrong one of the
        /// three compiles cleanly.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_AddImageToChain", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int AddImageToChain32(IntPtr doc, int id);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_AddImageToChain", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int AddImageToChain64(IntPtr doc, int id);
        /// <summary>
        /// img is a raw pointer. alwaysClone, gray and gamma each cross as 4-byte BOOLs. The error
        /// string follows the same copy-and-free rule as in AddImageData.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_AddImageObj", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int AddImageObj32(IntPtr doc, IntPtr img, bool alwaysClone, bool gray, bool gamma, [MarshalAs(UnmanagedType.LPWStr)] out string error);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_AddImageObj", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int AddImageObj64(IntPtr doc, IntPtr img, bool alwaysClone, bool gray, bool gamma, [MarshalAs(UnmanagedType.LPWStr)] out string error);
        /// <summary>
        /// srcDoc and renderer are pointers in the same form as doc. userState has the same name
        /// and IntPtr type as the parameter taken by AddImageDocStateDestroy and
        /// AddImageDocStateGetMap, and AddImageDocStateCreate returns an IntPtr. tryBookmark is a
        /// 4-byte BOOL.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_AddImageDoc", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int AddImageDoc32(IntPtr doc, IntPtr srcDoc, int pageIndex, IntPtr renderer, bool tryBookmark, IntPtr userState);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_AddImageDoc", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int AddImageDoc64(IntPtr doc, IntPtr srcDoc, int pageIndex, IntPtr renderer, bool tryBookmark, IntPtr userState);
        /// <summary>
        /// AddImageDocStateCreate returns an IntPtr, not an int, which sets it apart from the Add*
        /// bindings that produce items.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_AddImageDocStateCreate", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern IntPtr AddImageDocStateCreate32(IntPtr doc);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_AddImageDocStateCreate", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern IntPtr AddImageDocStateCreate64(IntPtr doc);
        /// <summary>
        /// Both pointers go in by value. After this call, the caller's userState variable still
        /// holds its old address.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_AddImageDocStateDestroy", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern void AddImageDocStateDestroy32(IntPtr doc, IntPtr userState);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_AddImageDocStateDestroy", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern void AddImageDocStateDestroy64(IntPtr doc, IntPtr userState);
        /// <summary>
        /// map is passed by ref, so its current value goes in and the native value comes back. C#
        /// requires it to be definitely assigned before the call, for example to IntPtr.Zero. The
        /// int return is separate from what map carries.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_AddImageDocStateGetMap", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int AddImageDocStateGetMap32(IntPtr doc, IntPtr userState, ref IntPtr map);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_AddImageDocStateGetMap", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int AddImageDocStateGetMap64(IntPtr doc, IntPtr userState, ref IntPtr map);
        /// <summary>
        /// This string return has no MarshalAs, so it follows CharSet.Unicode and is read as
        /// UTF-16. As with the LPWStr returns, the marshaller frees the native pointer after
        /// copying it into a managed string.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_GetInfo", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern string GetInfo32(IntPtr doc, int id, string key, NativeInfoHandle.InfoKey infoType);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_GetInfo", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern string GetInfo64(IntPtr doc, int id, string key, NativeInfoHandle.InfoKey infoType);
        /// <summary>
        /// FrameRect takes width and thickness as doubles plus a closed flag sent as a 4-byte BOOL,
        /// and returns an int.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_FrameRect", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int FrameRect32(IntPtr doc, double width, double thickness, bool closed);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_FrameRect", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int FrameRect64(IntPtr doc, double width, double thickness, bool closed);
        /// <summary>
        /// FillRect matches FrameRect without the closed flag; its two doubles are passed in the
        /// same order.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_FillRect", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int FillRect32(IntPtr doc, double width, double thickness);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_FillRect", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int FillRect64(IntPtr doc, double width, double thickness);
        /// <summary>
        /// DeleteItem returns void, so an unknown or repeated id cannot show up in a return value,
        /// only in the captured last error or in later reads.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_DeleteItem", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern void DeleteItem32(IntPtr doc, int id);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_DeleteItem", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern void DeleteItem64(IntPtr doc, int id);
        /// <summary>
        /// scheme is an InfoKey enum sent as its underlying integer. The only output is the error
        /// out string, so a null error is the only success signal this binding gives.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_MakeConformant", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern void MakeConformant32(IntPtr doc, NativeInfoHandle.InfoKey scheme, [MarshalAs(UnmanagedType.LPWStr)] out string error);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_MakeConformant", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern void MakeConformant64(IntPtr doc, NativeInfoHandle.InfoKey scheme, [MarshalAs(UnmanagedType.LPWStr)] out string error);
        /// <summary>
        /// Each library gets two bindings of NDoc_Save. This one passes the stream as a raw IntPtr
        /// and declares a void return. The next passes a SafeFileHandle and reads a long. With the
        /// IntPtr overload, the caller must keep the stream open for the whole call.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_Save", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern void Save32(IntPtr doc, string path, IntPtr stream, NativeInfoHandle.InfoKey bitmapType, [MarshalAs(UnmanagedType.LPWStr)] out string error);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_Save", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern void Save64(IntPtr doc, string path, IntPtr stream, NativeInfoHandle.InfoKey bitmapType, [MarshalAs(UnmanagedType.LPWStr)] out string error);
        /// <summary>
        /// When a SafeFileHandle is passed, the runtime adds a reference to it for the duration of
        /// the call, so a Dispose on another thread cannot release the handle mid-call. The long
        /// return is read from the same export whose result the void overload ignores.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_Save", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern long Save32(IntPtr doc, string path, SafeFileHandle stream, NativeInfoHandle.InfoKey bitmapType, [MarshalAs(UnmanagedType.LPWStr)] out string error);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_Save", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern long Save64(IntPtr doc, string path, SafeFileHandle stream, NativeInfoHandle.InfoKey bitmapType, [MarshalAs(UnmanagedType.LPWStr)] out string error);
        /// <summary>
        /// parameters and paramCount are a pointer-plus-count pair. buffer and size come back as
        /// out values, and the marshaller does not free the buffer. size is a long, but
        /// Marshal.Copy takes an int length, so a size above int.MaxValue (2,147,483,647) has to be
        /// copied in several chunks.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_GetData", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern void GetData32(IntPtr doc, NativeInfoHandle.InfoKey bitmapType, int[] parameters, int paramCount, out IntPtr buffer, out long size, [MarshalAs(UnmanagedType.LPWStr)] out string error);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_GetData", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern void GetData64(IntPtr doc, NativeInfoHandle.InfoKey bitmapType, int[] parameters, int paramCount, out IntPtr buffer, out long size, [MarshalAs(UnmanagedType.LPWStr)] out string error);
        /// <summary>
        /// content is sent as a UTF-16 string. buffer and length come back as an out pointer and an
        /// int, and the memory behind buffer is not released by the marshaller. always, revert and
        /// isAttribute each cross as 4-byte BOOLs.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_ConvertTextToData", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern void ConvertTextToData32(IntPtr doc, int id, int style, string content, int options, bool always, bool revert, bool isAttribute, out IntPtr buffer, out int length, [MarshalAs(UnmanagedType.LPWStr)] out string error);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_ConvertTextToData", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern void ConvertTextToData64(IntPtr doc, int id, int style, string content, int options, bool always, bool revert, bool isAttribute, out IntPtr buffer, out int length, [MarshalAs(UnmanagedType.LPWStr)] out string error);
        /// <summary>
        /// This is the byte[] form of ConvertTextToData. Unlike every other byte[] binding in this
        /// class, no length argument travels with content, so native code receives only the address
        /// of the first byte.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_ConvertATextToData", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern void ConvertATextToData32(IntPtr doc, int id, int style, byte[] content, int options, bool always, bool revert, bool isAttribute, out IntPtr buffer, out int length, [MarshalAs(UnmanagedType.LPWStr)] out string error);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_ConvertATextToData", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern void ConvertATextToData64(IntPtr doc, int id, int style, byte[] content, int options, bool always, bool revert, bool isAttribute, out IntPtr buffer, out int length, [MarshalAs(UnmanagedType.LPWStr)] out string error);
        /// <summary>
        /// filename and userPassword become temporary UTF-16 copies. revision and maxRevision are
        /// plain ints, and errorOptions is an InfoKey enum. Problems are reported only through the
        /// error out string.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_ReadPath", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern void ReadPath32(IntPtr doc, string filename, string userPassword, int revision, int maxRevision, NativeInfoHandle.InfoKey errorOptions, [MarshalAs(UnmanagedType.LPWStr)] out string error);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_ReadPath", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern void ReadPath64(IntPtr doc, string filename, string userPassword, int revision, int maxRevision, NativeInfoHandle.InfoKey errorOptions, [MarshalAs(UnmanagedType.LPWStr)] out string error);
        /// <summary>
        /// size is a long while a byte[] length is an int, so in this overload size must not exceed
        /// data.Length. The array is pinned only for the duration of the call.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_ReadData", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern void ReadData32(IntPtr doc, byte[] data, long size, string userPassword, int revision, int maxRevision, NativeInfoHandle.InfoKey errorOptions, [MarshalAs(UnmanagedType.LPWStr)] out string error);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_ReadData", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern void ReadData64(IntPtr doc, byte[] data, long size, string userPassword, int revision, int maxRevision, NativeInfoHandle.InfoKey errorOptions, [MarshalAs(UnmanagedType.LPWStr)] out string error);
        /// <summary>
        /// In this overload of NDoc_ReadData the data is a raw pointer, so it can read unmanaged
        /// memory larger than any managed array. That memory stays owned by the caller and must
        /// remain valid until the call returns.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_ReadData", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern void ReadData32(IntPtr doc, IntPtr data, long size, string userPassword, int revision, int maxRevision, NativeInfoHandle.InfoKey errorOptions, [MarshalAs(UnmanagedType.LPWStr)] out string error);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_ReadData", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern void ReadData64(IntPtr doc, IntPtr data, long size, string userPassword, int revision, int maxRevision, NativeInfoHandle.InfoKey errorOptions, [MarshalAs(UnmanagedType.LPWStr)] out string error);
        /// <summary>
        /// data is a ref IntPtr with separate dataLen and capacity, so native code can overwrite
        /// the caller's pointer variable. The caller has to look at the value data holds after the
        /// call before deciding what, if anything, to release.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_ReadDataAdopt", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern void ReadDataAdopt32(IntPtr doc, ref IntPtr data, long dataLen, long capacity, string userPassword, int revision, int maxRevision, NativeInfoHandle.InfoKey errorOptions, [MarshalAs(UnmanagedType.LPWStr)] out string error);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_ReadDataAdopt", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern void ReadDataAdopt64(IntPtr doc, ref IntPtr data, long dataLen, long capacity, string userPassword, int revision, int maxRevision, NativeInfoHandle.InfoKey errorOptions, [MarshalAs(UnmanagedType.LPWStr)] out string error);
        /// <summary>
        /// EmbedFont has the same leading arguments as AddFont and then three bools,
        /// onlyUsedGlyphs, embedErrOK and maximalSubset, each sent as a 4-byte BOOL in that order.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_EmbedFont", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int EmbedFont32(IntPtr doc, IntPtr pfd, string familyName, string style, bool onlyUsedGlyphs, bool embedErrOK, bool maximalSubset);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_EmbedFont", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int EmbedFont64(IntPtr doc, IntPtr pfd, string familyName, string style, bool onlyUsedGlyphs, bool embedErrOK, bool maximalSubset);
        /// <summary>
        /// Three overloads per library bind NDoc_SetInfo, differing only in the type of value. A
        /// string goes as a temporary null-terminated UTF-16 copy. A null string is sent as a null
        /// pointer.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_SetInfo", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern void SetInfo32(IntPtr doc, int id, string key, string value, int flags);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_SetInfo", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern void SetInfo64(IntPtr doc, int id, string key, string value, int flags);
        /// <summary>
        /// Under CharSet.Unicode a char[] is blittable and is pinned, not copied, and no terminator
        /// is added. If native code reads value up to '\0', the array itself must end with one, for
        /// example new[] { 'a', 'b', '\0' }.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_SetInfo", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern void SetInfo32(IntPtr doc, int id, string key, char[] value, int flags);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_SetInfo", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern void SetInfo64(IntPtr doc, int id, string key, char[] value, int flags);
        /// <summary>
        /// A StringBuilder is passed as a native buffer sized to its Capacity and copied back after
        /// the call, so native writes into value show up in the builder, truncated at the first
        /// '\0'.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_SetInfo", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern void SetInfo32(IntPtr doc, int id, string key, StringBuilder value, int flags);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_SetInfo", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern void SetInfo64(IntPtr doc, int id, string key, StringBuilder value, int flags);
        /// <summary>
        /// The value is sent as an int, under the same id and key scheme as SetInfo.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_SetInfoInt", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern void SetInfoInt32(IntPtr doc, int id, string key, int value);
        /// <summary>
        /// In the 64-bit library, NDoc_SetInfoInt is bound as SetInfoInt64Bit and takes an int. The
        /// export NDoc_SetInfoInt64, which takes a long, is bound as SetInfoLong32 and
        /// SetInfoLong64 just below, so picking by name alone selects the wrong export.
        /// </summary>
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_SetInfoInt", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern void SetInfoInt64Bit(IntPtr doc, int id, string key, int value);
        /// <summary>
        /// The long value is always 8 bytes, whatever the process bitness, so these two bindings
        /// pass the same width from both libraries.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_SetInfoInt64", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern void SetInfoLong32(IntPtr doc, int id, string key, long value);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_SetInfoInt64", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern void SetInfoLong64(IntPtr doc, int id, string key, long value);
        /// <summary>
        /// The double value is passed by value, alongside the same id and key used by the other
        /// SetInfo variants.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_SetInfoDouble", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern void SetInfoDouble32(IntPtr doc, int id, string key, double value);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_SetInfoDouble", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern void SetInfoDouble64(IntPtr doc, int id, string key, double value);
        /// <summary>
        /// text is a UTF-16 copy and open is a 4-byte BOOL. The int return is the only result.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_AddBookmark", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int AddBookmark32(IntPtr doc, string text, bool open);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_AddBookmark", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int AddBookmark64(IntPtr doc, string text, bool open);
        /// <summary>
        /// name is the only input besides doc, and the call returns an int.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_AddObject", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int AddObject32(IntPtr doc, string name);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_AddObject", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int AddObject64(IntPtr doc, string name);
        /// <summary>
        /// flags is an int passed by value, and an int comes back.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_Flatten", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int Flatten32(IntPtr doc, int flags);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_Flatten", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int Flatten64(IntPtr doc, int flags);
        /// <summary>
        /// Clear takes only the doc pointer and returns void, so it reports nothing except through
        /// the captured last error.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_Clear", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern void Clear32(IntPtr doc);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_Clear", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern void Clear64(IntPtr doc);
        /// <summary>
        /// AddGrid takes only doc. Anything it depends on has to be set on the document beforehand
        /// through the put bindings.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_AddGrid", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int AddGrid32(IntPtr doc);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_AddGrid", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int AddGrid64(IntPtr doc);
        /// <summary>
        /// PageNumber uses int in both directions.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_get_PageNumber", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int GetPageNumber32(IntPtr doc);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_get_PageNumber", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int GetPageNumber64(IntPtr doc);
        /// <summary>
        /// PutPageNumber returns an int. Apart from PutFontStore, every other put binding here
        /// returns void.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_put_PageNumber", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int PutPageNumber32(IntPtr doc, int value);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_put_PageNumber", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int PutPageNumber64(IntPtr doc, int value);
        /// <summary>
        /// The page count is read fresh from native code on every call.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_get_PageCount", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int GetPageCount32(IntPtr doc);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_get_PageCount", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int GetPageCount64(IntPtr doc);
        /// <summary>
        /// GetPageByNumber and GetPageNumberById take parameters named pageNumber and pageID and
        /// both return int. Because the types are the same, the compiler cannot catch one kind of
        /// value passed where the other is expected.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_GetPageByNumber", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int GetPageByNumber32(IntPtr doc, int pageNumber);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_GetPageByNumber", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int GetPageByNumber64(IntPtr doc, int pageNumber);
        /// <summary>
        /// This binding goes in the opposite direction to GetPageByNumber. Both values are plain
        /// ints, with no managed-side range checks.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_GetPageNumberByID", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int GetPageNumberById32(IntPtr doc, int pageID);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_GetPageNumberByID", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int GetPageNumberById64(IntPtr doc, int pageID);
        /// <summary>
        /// Encryption is read-only here and comes back as an address that the marshaller neither
        /// copies nor frees.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_get_Encryption", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern IntPtr GetEncryption32(IntPtr doc);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_get_Encryption", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern IntPtr GetEncryption64(IntPtr doc);
        /// <summary>
        /// doc comes first and src second. Both are IntPtr, so swapping them compiles without
        /// complaint.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_Append", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern void Append32(IntPtr doc, IntPtr src);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_Append", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern void Append64(IntPtr doc, IntPtr src);
        /// <summary>
        /// AddArc takes six doubles, with the bounds first, then sweepAngle before startAngle, then
        /// x and y, followed by reverse as a 4-byte BOOL. Putting the angles in the wrong order
        /// still compiles.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_AddArc", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int AddArc32(IntPtr doc, double boundsWidth, double boundsHeight, double sweepAngle, double startAngle, double x, double y, bool reverse);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_AddArc", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int AddArc64(IntPtr doc, double boundsWidth, double boundsHeight, double sweepAngle, double startAngle, double x, double y, bool reverse);
        /// <summary>
        /// Options is read through an LPWStr return, so every read allocates a new managed string
        /// and the marshaller releases the native one.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_get_Options", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.LPWStr)]
        public static extern string GetOptions32(IntPtr doc);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_get_Options", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.LPWStr)]
        public static extern string GetOptions64(IntPtr doc);
        /// <summary>
        /// PutOptions sends a plain UTF-16 copy. A value read with GetOptions and sent back
        /// unchanged round-trips as the same text.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_put_Options", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern void PutOptions32(IntPtr doc, string value);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_put_Options", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern void PutOptions64(IntPtr doc, string value);
        /// <summary>
        /// Units uses the same string get/put pattern as Options, with the same allocation and free
        /// on each read.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_get_Units", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.LPWStr)]
        public static extern string GetUnits32(IntPtr doc);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_get_Units", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.LPWStr)]
        public static extern string GetUnits64(IntPtr doc);
        /// <summary>
        /// The string is sent as a temporary copy and the call returns void, so an unrecognised
        /// value is not reported through a return.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_put_Units", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern void PutUnits32(IntPtr doc, string value);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_put_Units", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern void PutUnits64(IntPtr doc, string value);
        /// <summary>
        /// The bool return is read as a 4-byte BOOL, so any nonzero native value becomes true.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_get_TopDown", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern bool GetTopDown32(IntPtr doc);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_get_TopDown", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern bool GetTopDown64(IntPtr doc);
        /// <summary>
        /// value is sent as a 4-byte BOOL: true as 1 and false as 0.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_put_TopDown", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern void PutTopDown32(IntPtr doc, bool value);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_put_TopDown", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern void PutTopDown64(IntPtr doc, bool value);
        /// <summary>
        /// Soup, like Encryption, has a getter only, returning an IntPtr.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_get_Soup", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern IntPtr GetSoup32(IntPtr doc);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_get_Soup", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern IntPtr GetSoup64(IntPtr doc);
        /// <summary>
        /// ColorSpace is an int on both the get and put sides, the same shape as Page and Layer.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_get_ColorSpace", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int GetColorSpace32(IntPtr doc);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_get_ColorSpace", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int GetColorSpace64(IntPtr doc);
        /// <summary>
        /// The int is sent unchanged; nothing here maps it to or from AddColorSpaceFile or
        /// AddColorSpaceSpot results.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_put_ColorSpace", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern void PutColorSpace32(IntPtr doc, int value);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_put_ColorSpace", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern void PutColorSpace64(IntPtr doc, int value);
        /// <summary>
        /// Two overloads per library bind NDoc_put_FontStore, and both return an IntPtr. This one
        /// passes fontStore and binder as plain pointers.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_put_FontStore", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern IntPtr PutFontStore32(IntPtr doc, IntPtr fontStore, IntPtr binder);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_put_FontStore", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern IntPtr PutFontStore64(IntPtr doc, IntPtr fontStore, IntPtr binder);
        /// <summary>
        /// This overload passes fontStore by ref, so native code can overwrite the caller's
        /// variable. The third argument is a GeckoWorker.SG_PFD_BINDER, and if it is a delegate it
        /// must stay reachable while native code may call it.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_put_FontStore", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern IntPtr PutFontStore32(IntPtr doc, ref IntPtr fontStore, GeckoWorker.SG_PFD_BINDER cb);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_put_FontStore", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern IntPtr PutFontStore64(IntPtr doc, ref IntPtr fontStore, GeckoWorker.SG_PFD_BINDER cb);
        /// <summary>
        /// filepath is a UTF-16 copy. The int return and the error out string are the two results,
        /// with the error following the copy-and-free rule.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_AddColorSpaceFile", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int AddColorSpaceFile32(IntPtr doc, string filepath, [MarshalAs(UnmanagedType.LPWStr)] out string error);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_AddColorSpaceFile", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int AddColorSpaceFile64(IntPtr doc, string filepath, [MarshalAs(UnmanagedType.LPWStr)] out string error);
        /// <summary>
        /// values is a string, not a numeric array, so any numbers have to be formatted into text
        /// first. Formatting depends on culture: 0.5 becomes "0,5" under a culture that uses a
        /// decimal comma.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_AddColorSpaceSpot", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int AddColorSpaceSpot32(IntPtr doc, string name, string values);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_AddColorSpaceSpot", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int AddColorSpaceSpot64(IntPtr doc, string name, string values);
        /// <summary>
        /// AddOval takes only a reverse flag, sent as a 4-byte BOOL.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_AddOval", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int AddOval32(IntPtr doc, bool reverse);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_AddOval", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int AddOval64(IntPtr doc, bool reverse);
        /// <summary>
        /// AddPie takes the bounds as two doubles, then the same reverse flag as AddOval.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_AddPie", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int AddPie32(IntPtr doc, double boundsWidth, double boundsHeight, bool reverse);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_AddPie", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int AddPie64(IntPtr doc, double boundsWidth, double boundsHeight, bool reverse);
        /// <summary>
        /// points crosses as a pinned pointer to its first double, with no count argument, so
        /// native code receives only the start address. type and flags are ints passed by value.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_AddPolyDoubleArray", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int AddPolyDoubleArray32(IntPtr doc, double[] points, int type, int flags, bool reverse);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_AddPolyDoubleArray", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int AddPolyDoubleArray64(IntPtr doc, double[] points, int type, int flags, bool reverse);
        /// <summary>
        /// remap is a pinned int array passed without a count, like points in AddPolyDoubleArray.
        /// restrict is a 4-byte BOOL.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_RemapPagesIntArray", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern void RemapPagesIntArray32(IntPtr doc, int[] remap, int type, int flags, bool restrict);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_RemapPagesIntArray", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern void RemapPagesIntArray64(IntPtr doc, int[] remap, int type, int flags, bool restrict);
        /// <summary>
        /// prefix is a UTF-16 copy and the call returns void, so only the captured last error could
        /// report a problem.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_MakeFieldsUnique", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern void MakeFieldsUnique32(IntPtr doc, string prefix);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_MakeFieldsUnique", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern void MakeFieldsUnique64(IntPtr doc, string prefix);
        /// <summary>
        /// Here bitmapType is a PageContentKind, while Save and GetData use
        /// NativeInfoHandle.InfoKey for a parameter with the same name. The enum type decides which
        /// named values apply, so a value from one enum should not be cast to the other. usesFCD is
        /// a 4-byte BOOL.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_RenderSave", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern void RenderSave32(IntPtr doc, string path, bool usesFCD, PageContentKind bitmapType, [MarshalAs(UnmanagedType.LPWStr)] out string error);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_RenderSave", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern void RenderSave64(IntPtr doc, string path, bool usesFCD, PageContentKind bitmapType, [MarshalAs(UnmanagedType.LPWStr)] out string error);
        /// <summary>
        /// tag and tagLength are a pointer-plus-length pair. buffer, size and bitmap are all out
        /// values, and the marshaller frees neither the buffer nor the bitmap pointer, so both
        /// belong to the caller.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_RenderGetData", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern void RenderGetData32(IntPtr doc, string path, bool usesFCD, byte[] tag, int tagLength, out IntPtr buffer, out int size, out IntPtr bitmap, [MarshalAs(UnmanagedType.LPWStr)] out string error);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_RenderGetData", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern void RenderGetData64(IntPtr doc, string path, bool usesFCD, byte[] tag, int tagLength, out IntPtr buffer, out int size, out IntPtr bitmap, [MarshalAs(UnmanagedType.LPWStr)] out string error);
        /// <summary>
        /// page, width, height and depth are ints. state is passed through as a raw pointer;
        /// BitmapCallback above also takes a pointer argument named state.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_RenderGetBitmap", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern void RenderGetBitmap32(IntPtr doc, int page, int width, int height, int depth, IntPtr state, [MarshalAs(UnmanagedType.LPWStr)] out string error);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_RenderGetBitmap", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern void RenderGetBitmap64(IntPtr doc, int page, int width, int height, int depth, IntPtr state, [MarshalAs(UnmanagedType.LPWStr)] out string error);
        /// <summary>
        /// size is an unsigned 64-bit value, so converting it to an int length for Marshal.Copy
        /// needs a range check. For example, 3,000,000,000 exceeds int.MaxValue (2,147,483,647),
        /// and an unchecked cast would turn it negative.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_GetUnderlyingStreamData", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern void GetUnderlyingStreamData32(IntPtr doc, out IntPtr buffer, out ulong size);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_GetUnderlyingStreamData", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern void GetUnderlyingStreamData64(IntPtr doc, out IntPtr buffer, out ulong size);
        /// <summary>
        /// InvokeMethod dispatches on an int method number with two int arguments and one string
        /// argument. Both the returned string and the error out string use LPWStr and are freed by
        /// the marshaller after copying.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_InvokeMethod", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.LPWStr)]
        public static extern string InvokeMethod32(IntPtr doc, int method, int i0, int i1, string s0, [MarshalAs(UnmanagedType.LPWStr)] out string error);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_InvokeMethod", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.LPWStr)]
        public static extern string InvokeMethod64(IntPtr doc, int method, int i0, int i1, string s0, [MarshalAs(UnmanagedType.LPWStr)] out string error);
        /// <summary>
        /// This has the same shape as InvokeMethod, except that the first argument is named obj
        /// rather than doc.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_InvokeStaticMethod", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.LPWStr)]
        public static extern string InvokeStaticMethod32(IntPtr obj, int method, int i0, int i1, string s0, [MarshalAs(UnmanagedType.LPWStr)] out string error);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_InvokeStaticMethod", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.LPWStr)]
        public static extern string InvokeStaticMethod64(IntPtr obj, int method, int i0, int i1, string s0, [MarshalAs(UnmanagedType.LPWStr)] out string error);
        /// <summary>
        /// The returned IntPtr and the error out string are the two results; the marshaller never
        /// frees what the IntPtr points to.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_CreatePageRender", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern IntPtr CreatePageRender32(IntPtr doc, [MarshalAs(UnmanagedType.LPWStr)] out string error);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_CreatePageRender", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern IntPtr CreatePageRender64(IntPtr doc, [MarshalAs(UnmanagedType.LPWStr)] out string error);
        /// <summary>
        /// xobj is a raw pointer. The int return and the error string follow the same pattern as
        /// AddColorSpaceFile.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_AddPattern", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int AddPattern32(IntPtr doc, IntPtr xobj, [MarshalAs(UnmanagedType.LPWStr)] out string error);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_AddPattern", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int AddPattern64(IntPtr doc, IntPtr xobj, [MarshalAs(UnmanagedType.LPWStr)] out string error);
        /// <summary>
        /// These exports are named NDoc_GetPatternID and NDoc_PutPatternID, not get_ and put_.
        /// Because of ExactSpelling, each EntryPoint string must match the export exactly,
        /// including the capitalised ID.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_GetPatternID", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int GetPatternId32(IntPtr doc);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_GetPatternID", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int GetPatternId64(IntPtr doc);
        /// <summary>
        /// PutPatternId sends the int and returns void, matching the other int setters.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_PutPatternID", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern void PutPatternId32(IntPtr doc, int id);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_PutPatternID", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern void PutPatternId64(IntPtr doc, int id);
        /// <summary>
        /// GetExporters returns void. Its only results are what reaches exp during the call and the
        /// error out string. exp must stay reachable for as long as native code may invoke it.
        /// </summary>
        [DllImport("libImageGlue9-32.so", EntryPoint = "NDoc_GetExporters", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern void GetExporters32(IntPtr obj, NativeAtomHandle.StringArrayCallback exp, [MarshalAs(UnmanagedType.LPWStr)] out string error);
        [DllImport("libImageGlue9-64.so", EntryPoint = "NDoc_GetExporters", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern void GetExporters64(IntPtr obj, NativeAtomHandle.StringArrayCallback exp, [MarshalAs(UnmanagedType.LPWStr)] out string error);
    }
}
