/*
 * Declares the platform-invoke bindings for a native document object and a few helpers that work
 * from a host pointer alone. Every entry point is bound twice, once to the 32-bit library and
 * once, under a name ending in 64, to the 64-bit one, so each call site has to pick the set that
 * matches the process. A document handle comes from New, is passed as the doc argument to most
 * other members, and is released with Delete; in between, getters, setters and Add, Read, Save and
 * Render calls act on it. All bindings use Cdecl, marshal strings as UTF-16 and capture the native
 * last-error value. Many calls report failure through an out string marshalled as a BSTR rather
 * than by throwing.
 */
using System;
using System.Text;
using System.Text.Json;
using System.Drawing.Imaging;
using WebAlvetor.IG;
using WebAlvetor.IG.Internal.Gecko;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;

// ReSharper disable InconsistentNaming
#pragma warning disable CS1591, CS1573, CS1712, SYSLIB1054, SYSLIB1074

internal partial struct NativeHandle5 : IStateCommittable, IValidatable
{
  [System.Security.SuppressUnmanagedCodeSecurity()]
  static partial class NativeMethods
  {
    /// <summary>
    /// Hands a NativeHandle4 value and an opaque context pointer to the native generic callback
    /// entry and returns its pointer-sized result unchanged. The context travels as a plain IntPtr,
    /// so whatever it points at must stay valid for the whole call. Because SetLastError is true,
    /// Marshal.GetLastWin32Error right after the call reads the native error value before other
    /// interop can overwrite it.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_GenericCallback", SetLastError = true )]
    public static extern IntPtr GenericCallback(NativeHandle4 callback, IntPtr context);
    /// <summary>
    /// 64-bit binding of the same entry point. Choose between the two forms by IntPtr.Size, which
    /// is 4 or 8. DllImport loads the library only on the first call, so only the library that
    /// matches the process has to load; calling the other form fails with BadImageFormatException
    /// or DllNotFoundException.
    /// </summary>
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_GenericCallback", SetLastError = true )]
    public static extern IntPtr GenericCallback64(NativeHandle4 callback, IntPtr context);

    /// <summary>
    /// Unlike GenericCallback, the callback here is a raw IntPtr, so no delegate marshalling takes
    /// place and the pointer goes through as given. Each string is marshalled as a UTF-16 buffer
    /// that lives only for the duration of the call, so the native side cannot keep either pointer.
    /// Each string comes with its own length; a length taken from string.Length counts UTF-16 code
    /// units, not bytes.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_GenericStrCallback", SetLastError = true )]
    public static extern IntPtr GenericStrCallback(IntPtr callback, int code, IntPtr context, string text1, int length1, string text2, int length2);
    /// <summary>
    /// 64-bit binding of the string callback entry, with the same two string/length pairs and the
    /// same limit on how long the marshalled text lives.
    /// </summary>
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_GenericStrCallback", SetLastError = true )]
    public static extern IntPtr GenericStrCallback64(IntPtr callback, int code, IntPtr context, string text1, int length1, string text2, int length2);

    /// <summary>
    /// Passes the whole byte array and lets offset and length pick the slice. For example, offset
    /// 16 with length 100 covers bytes 16 to 115. The marshaller does not check that offset plus
    /// length fits in data.Length, so the caller must keep the slice inside the array.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_GenericDataCallback", SetLastError = true )]
    public static extern IntPtr GenericDataCallback(IntPtr callback, IntPtr context, byte[] data, int offset, int length);
    /// <summary>
    /// 64-bit binding of the data callback; the rules for the offset and length slice apply
    /// unchanged.
    /// </summary>
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_GenericDataCallback", SetLastError = true )]
    public static extern IntPtr GenericDataCallback64(IntPtr callback, IntPtr context, byte[] data, int offset, int length);

    /// <summary>
    /// Passes the image geometry as plain ints next to two raw pointers. The marshaller does no
    /// size check, so the buffers behind data and bitmap have to match width, height and bitDepth
    /// as the native side reads them.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_BitmapCallback", SetLastError = true )]
    public static extern IntPtr BitmapCallback(IntPtr data, int width, int height, int bitDepth, int flags, IntPtr bitmap);
    /// <summary>
    /// 64-bit binding of the bitmap callback, with the same pointer and geometry arguments.
    /// </summary>
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_BitmapCallback", SetLastError = true )]
    public static extern IntPtr BitmapCallback64(IntPtr data, int width, int height, int bitDepth, int flags, IntPtr bitmap);

    /// <summary>
    /// Looks up a character class using only the host pointer, with no document. The argument is a
    /// full code point, so a character above U+FFFF has to be joined from its surrogate pair first,
    /// for example with char.ConvertToUtf32, before it is passed. CharClass comes back as its
    /// underlying integer value, and no range check is applied to it.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_GetUnicodeBidiClass", SetLastError = true )]
    public static extern CharClass GetUnicodeBidiClass(IntPtr host, uint codePoint);
    /// <summary>
    /// 64-bit binding of the class lookup.
    /// </summary>
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_GetUnicodeBidiClass", SetLastError = true )]
    public static extern CharClass GetUnicodeBidiClass64(IntPtr host, uint codePoint);

    /// <summary>
    /// Returns nothing, so the call gives no sign of whether the pointer was released. The data
    /// pointer is passed together with the host it is paired with.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_RenderFreeData", SetLastError = true )]
    public static extern void RenderFreeData(IntPtr host, IntPtr data);
    /// <summary>
    /// 64-bit binding of the host-level release call.
    /// </summary>
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_RenderFreeData", SetLastError = true )]
    public static extern void RenderFreeData64(IntPtr host, IntPtr data);

    /// <summary>
    /// Decompresses a slice of data chosen by offset and count. expectedSize is passed as given.
    /// The result comes back as a raw unmanaged pointer plus an int length, so the bytes must be
    /// copied out, for example with Marshal.Copy(result, buffer, 0, resultLength), before that
    /// memory is released by whatever rule the native side sets. The int return value is the only
    /// status the signature offers.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_DecompressFlate", SetLastError = true )]
    public static extern int DecompressFlate(IntPtr host, byte[] data, int offset, int count, int expectedSize, out IntPtr result, out int resultLength);
    /// <summary>
    /// 64-bit binding of the decompressor; the out pointer and length are pointer-sized and int
    /// respectively, as in the 32-bit form.
    /// </summary>
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_DecompressFlate", SetLastError = true )]
    public static extern int DecompressFlate64(IntPtr host, byte[] data, int offset, int count, int expectedSize, out IntPtr result, out int resultLength);

    /// <summary>
    /// Creates the native document for a host and returns its handle. That handle is the doc
    /// argument for most other members in this class. IntPtr has no finalizer, so the object stays
    /// alive until Delete is called with the same value.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_New", SetLastError = true )]
    public static extern IntPtr New(IntPtr host);
    /// <summary>
    /// 64-bit binding of New; a handle from one library must only be passed to members bound to
    /// that same library.
    /// </summary>
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_New", SetLastError = true )]
    public static extern IntPtr New64(IntPtr host);

    /// <summary>
    /// Destroys the document behind the handle. Any IntPtr copies kept after this call point at
    /// released memory, so stored copies should be cleared at the same time.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_Delete", SetLastError = true )]
    public static extern void Delete(IntPtr doc);
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_Delete", SetLastError = true )]
    public static extern void Delete64(IntPtr doc);

    /// <summary>
    /// The NotifyCallback delegate is turned into a native function pointer. If the native side
    /// keeps that pointer after the call returns, the managed side has to hold a reference to the
    /// delegate for as long as the document lives. Otherwise the garbage collector may collect it,
    /// and a later native call through the pointer would fail.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_SetHost", SetLastError = true )]
    public static extern void SetHost(IntPtr doc, NotifyCallback callback);
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_SetHost", SetLastError = true )]
    public static extern void SetHost64(IntPtr doc, NotifyCallback callback);
    /// <summary>
    /// The same lifetime rule applies to the OpenCallback delegate: a reference to it has to be
    /// held in managed code for as long as the native side may call it.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_SetHTMLEmbedCallback", SetLastError = true )]
    public static extern void SetHTMLEmbedCallback(IntPtr doc, OpenCallback callback);
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_SetHTMLEmbedCallback", SetLastError = true )]
    public static extern void SetHTMLEmbedCallback64(IntPtr doc, OpenCallback callback);

    /// <summary>
    /// Sends settings text, two arrays and an opaque context and userData in a single call.
    /// valueCount and itemCount travel apart from the arrays, so each count must not exceed its
    /// array's length. Each HtmlParameterJSON element is marshalled according to that type's own
    /// layout, which has to match what the native side expects.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_UpdateHtmlParams", SetLastError = true )]
    public static extern void UpdateHtmlParams(IntPtr doc, string settings, IntPtr context, int[] values, int valueCount, int flags, HtmlParameterJSON[] items, int itemCount, IntPtr userData);
    /// <summary>
    /// 64-bit binding of the parameter update, with the same count-to-array rules.
    /// </summary>
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_UpdateHtmlParams", SetLastError = true )]
    public static extern void UpdateHtmlParams64(IntPtr doc, string settings, IntPtr context, int[] values, int valueCount, int flags, HtmlParameterJSON[] items, int itemCount, IntPtr userData);

    /// <summary>
    /// get_ and put_ pairs follow the property accessor pattern used throughout this class: the
    /// getter takes only the handle, and the setter takes the handle and the new value. The current
    /// page is exchanged as an int.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_get_Page", SetLastError = true )]
    public static extern int get_Page(IntPtr doc);
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_get_Page", SetLastError = true )]
    public static extern int get_Page64(IntPtr doc);

    /// <summary>
    /// put_Page returns void, unlike put_PageNumber further down, which returns an int.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_put_Page", SetLastError = true )]
    public static extern void put_Page(IntPtr doc, int value);
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_put_Page", SetLastError = true )]
    public static extern void put_Page64(IntPtr doc, int value);

    /// <summary>
    /// The width is exchanged as a double, so fractional values pass through without rounding.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_get_Width", SetLastError = true )]
    public static extern double get_Width(IntPtr doc);
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_get_Width", SetLastError = true )]
    public static extern double get_Width64(IntPtr doc);

    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_put_Width", SetLastError = true )]
    public static extern void put_Width(IntPtr doc, double value);
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_put_Width", SetLastError = true )]
    public static extern void put_Width64(IntPtr doc, double value);

    /// <summary>
    /// The colour is exchanged as a pointer rather than a value. A read returns whatever the native
    /// side points at, and the managed code has to read or wrap it elsewhere.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_get_Color", SetLastError = true )]
    public static extern IntPtr get_Color(IntPtr doc);
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_get_Color", SetLastError = true )]
    public static extern IntPtr get_Color64(IntPtr doc);

    /// <summary>
    /// The colour setter takes a pointer of the same shape as the getter returns, so a pointer from
    /// get_Color can be passed straight back.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_put_Color", SetLastError = true )]
    public static extern void put_Color(IntPtr doc, IntPtr color);
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_put_Color", SetLastError = true )]
    public static extern void put_Color64(IntPtr doc, IntPtr color);

    /// <summary>
    /// The position getter returns a single pointer, while put_Pos below takes separate x and y
    /// pointers, so a read value cannot be passed straight back to the setter.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_get_Pos", SetLastError = true )]
    public static extern IntPtr get_Pos(IntPtr doc);
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_get_Pos", SetLastError = true )]
    public static extern IntPtr get_Pos64(IntPtr doc);

    /// <summary>
    /// The position setter takes x and y as two separate pointer-sized arguments.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_put_Pos", SetLastError = true )]
    public static extern void put_Pos(IntPtr doc, IntPtr x, IntPtr y);
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_put_Pos", SetLastError = true )]
    public static extern void put_Pos64(IntPtr doc, IntPtr x, IntPtr y);

    /// <summary>
    /// The rectangle getter and setter exchange one pointer each way. MediaBox and CropBox below
    /// use the same pattern.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_get_Rect", SetLastError = true )]
    public static extern IntPtr get_Rect(IntPtr doc);
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_get_Rect", SetLastError = true )]
    public static extern IntPtr get_Rect64(IntPtr doc);

    /// <summary>
    /// The rectangle setter takes a single pointer, matching what get_Rect returns.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_put_Rect", SetLastError = true )]
    public static extern void put_Rect(IntPtr doc, IntPtr rect);
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_put_Rect", SetLastError = true )]
    public static extern void put_Rect64(IntPtr doc, IntPtr rect);

    /// <summary>
    /// The media box follows the same pointer-in, pointer-out pattern as Rect.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_get_MediaBox", SetLastError = true )]
    public static extern IntPtr get_MediaBox(IntPtr doc);
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_get_MediaBox", SetLastError = true )]
    public static extern IntPtr get_MediaBox64(IntPtr doc);

    /// <summary>
    /// The media box setter takes a pointer of the same shape as the getter's result.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_put_MediaBox", SetLastError = true )]
    public static extern void put_MediaBox(IntPtr doc, IntPtr rect);
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_put_MediaBox", SetLastError = true )]
    public static extern void put_MediaBox64(IntPtr doc, IntPtr rect);

    /// <summary>
    /// The crop box is exchanged as a pointer, like Rect and MediaBox.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_get_CropBox", SetLastError = true )]
    public static extern IntPtr get_CropBox(IntPtr doc);
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_get_CropBox", SetLastError = true )]
    public static extern IntPtr get_CropBox64(IntPtr doc);

    /// <summary>
    /// The crop box setter completes the third pointer-based box pair in this class.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_put_CropBox", SetLastError = true )]
    public static extern void put_CropBox(IntPtr doc, IntPtr rect);
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_put_CropBox", SetLastError = true )]
    public static extern void put_CropBox64(IntPtr doc, IntPtr rect);

    /// <summary>
    /// RenderOpts and TextStyle have getters only. The pointer they return is the only way to reach
    /// those settings through this class.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_get_RenderOpts", SetLastError = true )]
    public static extern IntPtr get_RenderOpts(IntPtr doc);
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_get_RenderOpts", SetLastError = true )]
    public static extern IntPtr get_RenderOpts64(IntPtr doc);

    /// <summary>
    /// The text style getter returns a pointer, and there is no put_ counterpart.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_get_TextStyle", SetLastError = true )]
    public static extern IntPtr get_TextStyle(IntPtr doc);
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_get_TextStyle", SetLastError = true )]
    public static extern IntPtr get_TextStyle64(IntPtr doc);

    /// <summary>
    /// Unlike RenderOpts and TextStyle, the transform has both a getter and a setter,
    /// put_Transform, declared next.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_get_Transform", SetLastError = true )]
    public static extern IntPtr get_Transform(IntPtr doc);
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_get_Transform", SetLastError = true )]
    public static extern IntPtr get_Transform64(IntPtr doc);

    /// <summary>
    /// The transform setter takes a pointer of the same shape that get_Transform returns.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_put_Transform", SetLastError = true )]
    public static extern void put_Transform(IntPtr doc, IntPtr transform);
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_put_Transform", SetLastError = true )]
    public static extern void put_Transform64(IntPtr doc, IntPtr transform);

    /// <summary>
    /// The return value is a BSTR. The marshaller copies it into a managed string and frees the
    /// native BSTR, so no release call is needed; a null BSTR becomes a null string.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_get_License", SetLastError = true )]
    [return: MarshalAs(UnmanagedType.BStr)]
    public static extern string get_License(IntPtr doc);
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_get_License", SetLastError = true )]
    [return: MarshalAs(UnmanagedType.BStr)]
    public static extern string get_License64(IntPtr doc);

    /// <summary>
    /// The root is returned as an int rather than a pointer, like the other item identifiers in
    /// this class.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_get_Root", SetLastError = true )]
    public static extern int get_Root(IntPtr doc);
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_get_Root", SetLastError = true )]
    public static extern int get_Root64(IntPtr doc);

    /// <summary>
    /// The outline is also returned as an int identifier.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_get_Outline", SetLastError = true )]
    public static extern int get_Outline(IntPtr doc);
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_get_Outline", SetLastError = true )]
    public static extern int get_Outline64(IntPtr doc);

    /// <summary>
    /// The layer get/put pair exchanges ints; get_LayerCount gives the count to compare a value
    /// against.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_get_Layer", SetLastError = true )]
    public static extern int get_Layer(IntPtr doc);
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_get_Layer", SetLastError = true )]
    public static extern int get_Layer64(IntPtr doc);

    /// <summary>
    /// The layer setter passes the int through as given; the marshaller applies no range check
    /// against the layer count.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_put_Layer", SetLastError = true )]
    public static extern void put_Layer(IntPtr doc, int value);
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_put_Layer", SetLastError = true )]
    public static extern void put_Layer64(IntPtr doc, int value);

    /// <summary>
    /// The layer count is returned as an int from the handle alone.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_get_LayerCount", SetLastError = true )]
    public static extern int get_LayerCount(IntPtr doc);
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_get_LayerCount", SetLastError = true )]
    public static extern int get_LayerCount64(IntPtr doc);

    /// <summary>
    /// The page index goes in and an int comes back.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_AddPage", SetLastError = true )]
    public static extern int AddPage(IntPtr doc, int pageIndex);
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_AddPage", SetLastError = true )]
    public static extern int AddPage64(IntPtr doc, int pageIndex);

    /// <summary>
    /// The font is passed as a pointer together with UTF-16 name and language strings. The bool
    /// uses default marshalling as a 4-byte Win32 BOOL, so true goes out as nonzero. The int return
    /// value is the only result.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_AddFont", SetLastError = true )]
    public static extern int AddFont(IntPtr doc, IntPtr font, string name, string language, bool vertical);
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_AddFont", SetLastError = true )]
    public static extern int AddFont64(IntPtr doc, IntPtr font, string name, string language, bool vertical);

    /// <summary>
    /// The text goes with an explicit length, and the int return value is the only result the
    /// caller receives.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_AddText", SetLastError = true )]
    public static extern int AddText(IntPtr doc, string text, int length);
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_AddText", SetLastError = true )]
    public static extern int AddText64(IntPtr doc, string text, int length);

    /// <summary>
    /// Has the same text and length pair as AddText plus a chainId int; the int return value is the
    /// only result.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_AddHtml", SetLastError = true )]
    public static extern int AddHtml(IntPtr doc, string text, int length, int chainId);
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_AddHtml", SetLastError = true )]
    public static extern int AddHtml64(IntPtr doc, string text, int length, int chainId);

    /// <summary>
    /// Takes the host instead of a document, so measurement needs no document. startIndex and
    /// endIndex choose the range to measure. fitCount is passed by ref, so the caller's value goes
    /// in and the native value is written back into the same variable. The reader delegate only has
    /// to stay alive for the duration of this call, unless the native side keeps it.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_MeasureText", SetLastError = true )]
    public static extern double MeasureText(IntPtr host, IntPtr font, string text, int length, double size, double charSpacing, double wordSpacing, bool kerning, bool bold, double maxWidth, bool wrap, int startIndex, int endIndex, int flags, ref int fitCount, AtomHandle.StreamReadCallback reader);
    /// <summary>
    /// 64-bit binding of the measurement call; the fitCount variable passed by ref is written back
    /// in the same way.
    /// </summary>
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_MeasureText", SetLastError = true )]
    public static extern double MeasureText64(IntPtr host, IntPtr font, string text, int length, double size, double charSpacing, double wordSpacing, bool kerning, bool bold, double maxWidth, bool wrap, int startIndex, int endIndex, int flags, ref int fitCount, AtomHandle.StreamReadCallback reader);

    /// <summary>
    /// Takes only text and length, with no font or size arguments, unlike MeasureText; FitHtml
    /// below has the same shape.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_FitText", SetLastError = true )]
    public static extern int FitText(IntPtr doc, string text, int length);
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_FitText", SetLastError = true )]
    public static extern int FitText64(IntPtr doc, string text, int length);

    /// <summary>
    /// Has the same signature as FitText but is bound to the HTML entry point.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_FitHtml", SetLastError = true )]
    public static extern int FitHtml(IntPtr doc, string text, int length);
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_FitHtml", SetLastError = true )]
    public static extern int FitHtml64(IntPtr doc, string text, int length);

    /// <summary>
    /// Takes twenty arguments. The rectangle is given as the four doubles x1, y1, x2, y2, and two
    /// callbacks each come with their own context pointer. Both delegates are kept alive by the
    /// marshaller only until the call returns. The five bools each go out as a 4-byte BOOL.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_FormatString", SetLastError = true )]
    public static extern int FormatString(IntPtr doc, string text, int length, IntPtr font, string language, bool html, bool subset, bool vertical, bool unicode, IntPtr style, double fontSize, int options, double x1, double y1, double x2, double y2, NativeThingHandle.dje_zPDCBHR9W8J8PXPA_ejd measureCallback, IntPtr measureContext, EventCallback eventCallback, IntPtr eventContext);
    /// <summary>
    /// 64-bit binding of FormatString, with the same argument order, which has to match the native
    /// entry exactly since Cdecl passes arguments by position.
    /// </summary>
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_FormatString", SetLastError = true )]
    public static extern int FormatString64(IntPtr doc, string text, int length, IntPtr font, string language, bool html, bool subset, bool vertical, bool unicode, IntPtr style, double fontSize, int options, double x1, double y1, double x2, double y2, NativeThingHandle.dje_zPDCBHR9W8J8PXPA_ejd measureCallback, IntPtr measureContext, EventCallback eventCallback, IntPtr eventContext);

    /// <summary>
    /// The two end points are given as four doubles, and an int comes back.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_AddLine", SetLastError = true )]
    public static extern int AddLine(IntPtr doc, double x1, double y1, double x2, double y2);
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_AddLine", SetLastError = true )]
    public static extern int AddLine64(IntPtr doc, double x1, double y1, double x2, double y2);

    /// <summary>
    /// The image bytes go with an explicit length, which must not exceed data.Length. The error
    /// text comes back as a BSTR that the marshaller converts and frees. Failure therefore shows up
    /// in error, not as an exception, so callers have to check it.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_AddImageData", SetLastError = true )]
    public static extern int AddImageData(IntPtr doc, byte[] data, int length, int frame, bool transparency, [MarshalAs(UnmanagedType.BStr)] out string error);
    /// <summary>
    /// 64-bit binding of AddImageData; the same out error string has to be checked after each call.
    /// </summary>
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_AddImageData", SetLastError = true )]
    public static extern int AddImageData64(IntPtr doc, byte[] data, int length, int frame, bool transparency, [MarshalAs(UnmanagedType.BStr)] out string error);

    /// <summary>
    /// AddImagePath and AddImageFile below have the same signature but are bound to different entry
    /// points, so swapping the two names changes which native routine runs.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_AddImagePath", SetLastError = true )]
    public static extern int AddImagePath(IntPtr doc, string path, int frame, bool transparency, [MarshalAs(UnmanagedType.BStr)] out string error);
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_AddImagePath", SetLastError = true )]
    public static extern int AddImagePath64(IntPtr doc, string path, int frame, bool transparency, [MarshalAs(UnmanagedType.BStr)] out string error);

    /// <summary>
    /// Has the same path, frame and transparency arguments as AddImagePath, bound to the file entry
    /// point.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_AddImageFile", SetLastError = true )]
    public static extern int AddImageFile(IntPtr doc, string path, int frame, bool transparency, [MarshalAs(UnmanagedType.BStr)] out string error);
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_AddImageFile", SetLastError = true )]
    public static extern int AddImageFile64(IntPtr doc, string path, int frame, bool transparency, [MarshalAs(UnmanagedType.BStr)] out string error);

    /// <summary>
    /// Passes two delegates and an ArrayOpKind value; the enum goes out as its underlying integer.
    /// The timeout and width are plain ints whose units are not defined here. The error string has
    /// to be checked after the call.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_AddImageUrl", SetLastError = true )]
    public static extern int AddImageUrl(IntPtr doc, string url, string settings, int timeout, int width, int flags, NativeCallDispatcher.DispatchCallback dispatch, ImageUrlLoader.ResponseCallback responseCallback, ArrayOpKind arrayOp, [MarshalAs(UnmanagedType.BStr)] out string error);
    /// <summary>
    /// 64-bit binding of the URL image call; both delegates have to stay alive at least until it
    /// returns.
    /// </summary>
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_AddImageUrl", SetLastError = true )]
    public static extern int AddImageUrl64(IntPtr doc, string url, string settings, int timeout, int width, int flags, NativeCallDispatcher.DispatchCallback dispatch, ImageUrlLoader.ResponseCallback responseCallback, ArrayOpKind arrayOp, [MarshalAs(UnmanagedType.BStr)] out string error);

    /// <summary>
    /// Takes a width and height as doubles plus an image byte array with its own length, a callback
    /// with a context pointer, and an out error string.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_AddImageUrlGecko", SetLastError = true )]
    public static extern int AddImageUrlGecko(IntPtr doc, double width, double height, byte[] image, int imageLength, int flags, NativeCallback callback, IntPtr context, [MarshalAs(UnmanagedType.BStr)] out string error);
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_AddImageUrlGecko", SetLastError = true )]
    public static extern int AddImageUrlGecko64(IntPtr doc, double width, double height, byte[] image, int imageLength, int flags, NativeCallback callback, IntPtr context, [MarshalAs(UnmanagedType.BStr)] out string error);

    /// <summary>
    /// AddImageID, AddImageCopy and AddImageToChain all take only the handle and an int id and
    /// return an int, but each is bound to its own entry point.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_AddImageID", SetLastError = true )]
    public static extern int AddImageID(IntPtr doc, int id);
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_AddImageID", SetLastError = true )]
    public static extern int AddImageID64(IntPtr doc, int id);

    /// <summary>
    /// Has the same shape as AddImageID but is bound to the copy entry point.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_AddImageCopy", SetLastError = true )]
    public static extern int AddImageCopy(IntPtr doc, int id);
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_AddImageCopy", SetLastError = true )]
    public static extern int AddImageCopy64(IntPtr doc, int id);

    /// <summary>
    /// The third of the single-id image calls.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_AddImageToChain", SetLastError = true )]
    public static extern int AddImageToChain(IntPtr doc, int id);
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_AddImageToChain", SetLastError = true )]
    public static extern int AddImageToChain64(IntPtr doc, int id);

    /// <summary>
    /// Passes an object pointer with three bools, each marshalled as a 4-byte BOOL, and returns an
    /// int together with an out error string.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_AddImageObj", SetLastError = true )]
    public static extern int AddImageObj(IntPtr doc, IntPtr obj, bool copy, bool transparency, bool keepProperties, [MarshalAs(UnmanagedType.BStr)] out string error);
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_AddImageObj", SetLastError = true )]
    public static extern int AddImageObj64(IntPtr doc, IntPtr obj, bool copy, bool transparency, bool keepProperties, [MarshalAs(UnmanagedType.BStr)] out string error);

    /// <summary>
    /// Reads a page of sourceDoc into doc. The rect and state pointers are passed unchanged.
    /// AddImageDocStateCreate returns a pointer of the same shape as state, and
    /// AddImageDocStateDestroy takes it back together with the same doc.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_AddImageDoc", SetLastError = true )]
    public static extern int AddImageDoc(IntPtr doc, IntPtr sourceDoc, int page, IntPtr rect, bool annotations, IntPtr state);
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_AddImageDoc", SetLastError = true )]
    public static extern int AddImageDoc64(IntPtr doc, IntPtr sourceDoc, int page, IntPtr rect, bool annotations, IntPtr state);

    /// <summary>
    /// Returns the state pointer that AddImageDoc and AddImageDocStateGetMap accept.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_AddImageDocStateCreate", SetLastError = true )]
    public static extern IntPtr AddImageDocStateCreate(IntPtr doc);
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_AddImageDocStateCreate", SetLastError = true )]
    public static extern IntPtr AddImageDocStateCreate64(IntPtr doc);

    /// <summary>
    /// Takes back a state pointer from AddImageDocStateCreate; the value is not valid after this
    /// call.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_AddImageDocStateDestroy", SetLastError = true )]
    public static extern void AddImageDocStateDestroy(IntPtr doc, IntPtr state);
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_AddImageDocStateDestroy", SetLastError = true )]
    public static extern void AddImageDocStateDestroy64(IntPtr doc, IntPtr state);

    /// <summary>
    /// The map is passed by ref, so whatever the caller puts in goes to the native side, and any
    /// pointer the native side writes comes back in the same variable.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_AddImageDocStateGetMap", SetLastError = true )]
    public static extern int AddImageDocStateGetMap(IntPtr doc, IntPtr state, ref IntPtr map);
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_AddImageDocStateGetMap", SetLastError = true )]
    public static extern int AddImageDocStateGetMap64(IntPtr doc, IntPtr state, ref IntPtr map);

    /// <summary>
    /// Reads a value for an id and key as a BSTR, which the marshaller converts and frees. The
    /// dispatch delegate only needs to stay alive until the call returns, unless the native side
    /// keeps it.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_GetInfo", SetLastError = true )]
    [return: MarshalAs(UnmanagedType.BStr)]
    public static extern string GetInfo(IntPtr doc, int id, string key, NativeCallDispatcher.DispatchCallback dispatch);
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_GetInfo", SetLastError = true )]
    [return: MarshalAs(UnmanagedType.BStr)]
    public static extern string GetInfo64(IntPtr doc, int id, string key, NativeCallDispatcher.DispatchCallback dispatch);

    /// <summary>
    /// FrameRect and FillRect both take x and y corner radii, but only FrameRect has a filled flag.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_FrameRect", SetLastError = true )]
    public static extern int FrameRect(IntPtr doc, double radiusX, double radiusY, bool filled);
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_FrameRect", SetLastError = true )]
    public static extern int FrameRect64(IntPtr doc, double radiusX, double radiusY, bool filled);

    /// <summary>
    /// Takes the same radii as FrameRect but no filled flag.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_FillRect", SetLastError = true )]
    public static extern int FillRect(IntPtr doc, double radiusX, double radiusY);
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_FillRect", SetLastError = true )]
    public static extern int FillRect64(IntPtr doc, double radiusX, double radiusY);

    /// <summary>
    /// Returns nothing, so removing an item gives no sign of success or failure.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_DeleteItem", SetLastError = true )]
    public static extern void DeleteItem(IntPtr doc, int id);
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_DeleteItem", SetLastError = true )]
    public static extern void DeleteItem64(IntPtr doc, int id);

    /// <summary>
    /// Reports failure only through the out error string; the progress delegate only has to stay
    /// alive until the call returns.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_MakeConformant", SetLastError = true )]
    public static extern void MakeConformant(IntPtr doc, NativeCallDispatcher.DispatchCallback progress, [MarshalAs(UnmanagedType.BStr)] out string error);
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_MakeConformant", SetLastError = true )]
    public static extern void MakeConformant64(IntPtr doc, NativeCallDispatcher.DispatchCallback progress, [MarshalAs(UnmanagedType.BStr)] out string error);

    /// <summary>
    /// The file is passed as a raw IntPtr and the native result is not read.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_Save", SetLastError = true )]
    public static extern void Save(IntPtr doc, string path, IntPtr file, NativeCallDispatcher.DispatchCallback progress, [MarshalAs(UnmanagedType.BStr)] out string error);
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_Save", SetLastError = true )]
    public static extern void Save64(IntPtr doc, string path, IntPtr file, NativeCallDispatcher.DispatchCallback progress, [MarshalAs(UnmanagedType.BStr)] out string error);

    /// <summary>
    /// Bound to the same NDoc_Save entry as the overload above, but this one passes a
    /// SafeFileHandle and reads the return value as a long. While the call runs, the marshaller
    /// holds a reference on the handle, so closing it on another thread cannot release it mid-call.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_Save", SetLastError = true )]
    public static extern long Save(IntPtr doc, string path, SafeFileHandle file, NativeCallDispatcher.DispatchCallback progress, [MarshalAs(UnmanagedType.BStr)] out string error);
    /// <summary>
    /// 64-bit binding of the SafeFileHandle overload, with the same reference held on the handle
    /// during the call.
    /// </summary>
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_Save", SetLastError = true )]
    public static extern long Save64(IntPtr doc, string path, SafeFileHandle file, NativeCallDispatcher.DispatchCallback progress, [MarshalAs(UnmanagedType.BStr)] out string error);

    /// <summary>
    /// pageIds and pageIdCount choose the pages. The output is a raw pointer with a 64-bit length.
    /// Marshal.Copy takes an int length, so output larger than int.MaxValue bytes has to be copied
    /// in chunks.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_GetData", SetLastError = true )]
    public static extern void GetData(IntPtr doc, NativeCallDispatcher.DispatchCallback progress, int[] pageIds, int pageIdCount, out IntPtr result, out long resultLength, [MarshalAs(UnmanagedType.BStr)] out string error);
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_GetData", SetLastError = true )]
    public static extern void GetData64(IntPtr doc, NativeCallDispatcher.DispatchCallback progress, int[] pageIds, int pageIdCount, out IntPtr result, out long resultLength, [MarshalAs(UnmanagedType.BStr)] out string error);

    /// <summary>
    /// Converts a UTF-16 string. ConvertATextToData below takes a byte array instead. Both return
    /// an unmanaged pointer with an int length that has to be copied out.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_ConvertTextToData", SetLastError = true )]
    public static extern void ConvertTextToData(IntPtr doc, int id, int format, string text, int length, bool compress, bool includeHeader, bool ascii, out IntPtr result, out int resultLength, [MarshalAs(UnmanagedType.BStr)] out string error);
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_ConvertTextToData", SetLastError = true )]
    public static extern void ConvertTextToData64(IntPtr doc, int id, int format, string text, int length, bool compress, bool includeHeader, bool ascii, out IntPtr result, out int resultLength, [MarshalAs(UnmanagedType.BStr)] out string error);

    /// <summary>
    /// Takes the text as bytes rather than a string, so the bytes go through without any UTF-16
    /// conversion.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_ConvertATextToData", SetLastError = true )]
    public static extern void ConvertATextToData(IntPtr doc, int id, int format, byte[] text, int length, bool compress, bool includeHeader, bool ascii, out IntPtr result, out int resultLength, [MarshalAs(UnmanagedType.BStr)] out string error);
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_ConvertATextToData", SetLastError = true )]
    public static extern void ConvertATextToData64(IntPtr doc, int id, int format, byte[] text, int length, bool compress, bool includeHeader, bool ascii, out IntPtr result, out int resultLength, [MarshalAs(UnmanagedType.BStr)] out string error);

    /// <summary>
    /// Opens from a path with a password, mode and options. The only error report is the out
    /// string.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_ReadPath", SetLastError = true )]
    public static extern void ReadPath(IntPtr doc, string path, string password, int mode, int openOptions, NativeCallDispatcher.DispatchCallback dispatch, [MarshalAs(UnmanagedType.BStr)] out string error);
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_ReadPath", SetLastError = true )]
    public static extern void ReadPath64(IntPtr doc, string path, string password, int mode, int openOptions, NativeCallDispatcher.DispatchCallback dispatch, [MarshalAs(UnmanagedType.BStr)] out string error);

    /// <summary>
    /// Takes the data from a managed array with a 64-bit length, which must not exceed data.Length.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_ReadData", SetLastError = true )]
    public static extern void ReadData(IntPtr doc, byte[] data, long length, string password, int mode, int openOptions, NativeCallDispatcher.DispatchCallback dispatch, [MarshalAs(UnmanagedType.BStr)] out string error);
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_ReadData", SetLastError = true )]
    public static extern void ReadData64(IntPtr doc, byte[] data, long length, string password, int mode, int openOptions, NativeCallDispatcher.DispatchCallback dispatch, [MarshalAs(UnmanagedType.BStr)] out string error);

    /// <summary>
    /// Bound to the same NDoc_ReadData entry as the byte[] overload, but takes unmanaged memory.
    /// The memory behind data must stay valid for the whole call.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_ReadData", SetLastError = true )]
    public static extern void ReadData(IntPtr doc, IntPtr data, long length, string password, int mode, int openOptions, NativeCallDispatcher.DispatchCallback dispatch, [MarshalAs(UnmanagedType.BStr)] out string error);
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_ReadData", SetLastError = true )]
    public static extern void ReadData64(IntPtr doc, IntPtr data, long length, string password, int mode, int openOptions, NativeCallDispatcher.DispatchCallback dispatch, [MarshalAs(UnmanagedType.BStr)] out string error);

    /// <summary>
    /// data is passed by ref, so the native side may write a different pointer back into the
    /// caller's variable, and the caller should read it after the call. Capacity and length are
    /// separate values: for example, a 4096-byte buffer holding 3000 bytes passes capacity 4096 and
    /// length 3000.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_ReadDataAdopt", SetLastError = true )]
    public static extern void ReadDataAdopt(IntPtr doc, ref IntPtr data, long capacity, long length, string password, int mode, int openOptions, NativeCallDispatcher.DispatchCallback dispatch, [MarshalAs(UnmanagedType.BStr)] out string error);
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_ReadDataAdopt", SetLastError = true )]
    public static extern void ReadDataAdopt64(IntPtr doc, ref IntPtr data, long capacity, long length, string password, int mode, int openOptions, NativeCallDispatcher.DispatchCallback dispatch, [MarshalAs(UnmanagedType.BStr)] out string error);

    /// <summary>
    /// Has the same arguments as AddFont plus subset and unicode flags, all marshalled as 4-byte
    /// BOOLs.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_EmbedFont", SetLastError = true )]
    public static extern int EmbedFont(IntPtr doc, IntPtr font, string name, string language, bool vertical, bool subset, bool unicode);
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_EmbedFont", SetLastError = true )]
    public static extern int EmbedFont64(IntPtr doc, IntPtr font, string name, string language, bool vertical, bool subset, bool unicode);

    /// <summary>
    /// All three SetInfo overloads are bound to NDoc_SetInfo and differ only in how the value is
    /// passed. This form passes a string with its length.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_SetInfo", SetLastError = true )]
    public static extern void SetInfo(IntPtr doc, int id, string key, string value, int length);
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_SetInfo", SetLastError = true )]
    public static extern void SetInfo64(IntPtr doc, int id, string key, string value, int length);

    /// <summary>
    /// Passes the value from a char[] buffer without first building a string; length says how many
    /// characters to use.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_SetInfo", SetLastError = true )]
    public static extern void SetInfo(IntPtr doc, int id, string key, char[] value, int length);
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_SetInfo", SetLastError = true )]
    public static extern void SetInfo64(IntPtr doc, int id, string key, char[] value, int length);

    /// <summary>
    /// A StringBuilder is marshalled as a buffer sized to its capacity and copied back after the
    /// call, so the caller's builder reflects whatever the native side leaves in that buffer.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_SetInfo", SetLastError = true )]
    public static extern void SetInfo(IntPtr doc, int id, string key, StringBuilder value, int length);
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_SetInfo", SetLastError = true )]
    public static extern void SetInfo64(IntPtr doc, int id, string key, StringBuilder value, int length);

    /// <summary>
    /// Sets an int value under an id and key.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_SetInfoInt", SetLastError = true )]
    public static extern void SetInfoInt(IntPtr doc, int id, string key, int value);
    /// <summary>
    /// The 64-bit binding of NDoc_SetInfoInt is named SetInfoInt64Bit because the name SetInfoInt64
    /// is already taken by the 32-bit binding of NDoc_SetInfoInt64 below.
    /// </summary>
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_SetInfoInt", SetLastError = true )]
    public static extern void SetInfoInt64Bit(IntPtr doc, int id, string key, int value);

    /// <summary>
    /// Despite the naming pattern elsewhere in this class, this is the 32-bit binding, of the
    /// NDoc_SetInfoInt64 entry, which takes a long value.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_SetInfoInt64", SetLastError = true )]
    public static extern void SetInfoInt64(IntPtr doc, int id, string key, long value);
    /// <summary>
    /// The 64-bit binding of NDoc_SetInfoInt64 ends in 6464: the entry point's own suffix followed
    /// by the 64 suffix this class uses for 64-bit bindings.
    /// </summary>
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_SetInfoInt64", SetLastError = true )]
    public static extern void SetInfoInt6464(IntPtr doc, int id, string key, long value);

    /// <summary>
    /// Sets a double value under an id and key.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_SetInfoDouble", SetLastError = true )]
    public static extern void SetInfoDouble(IntPtr doc, int id, string key, double value);
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_SetInfoDouble", SetLastError = true )]
    public static extern void SetInfoDouble64(IntPtr doc, int id, string key, double value);

    /// <summary>
    /// Passes the bookmark path string and an open flag, which goes out as a 4-byte BOOL.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_AddBookmark", SetLastError = true )]
    public static extern int AddBookmark(IntPtr doc, string path, bool open);
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_AddBookmark", SetLastError = true )]
    public static extern int AddBookmark64(IntPtr doc, string path, bool open);

    /// <summary>
    /// Passes the content as a single UTF-16 string with no length argument, so the native side
    /// reads up to the string terminator.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_AddObject", SetLastError = true )]
    public static extern int AddObject(IntPtr doc, string content);
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_AddObject", SetLastError = true )]
    public static extern int AddObject64(IntPtr doc, string content);

    /// <summary>
    /// Takes an item id and returns an int.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_Flatten", SetLastError = true )]
    public static extern int Flatten(IntPtr doc, int id);
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_Flatten", SetLastError = true )]
    public static extern int Flatten64(IntPtr doc, int id);

    /// <summary>
    /// Returns nothing and takes only the handle.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_Clear", SetLastError = true )]
    public static extern void Clear(IntPtr doc);
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_Clear", SetLastError = true )]
    public static extern void Clear64(IntPtr doc);

    /// <summary>
    /// Takes only the handle and returns an int.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_AddGrid", SetLastError = true )]
    public static extern int AddGrid(IntPtr doc);
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_AddGrid", SetLastError = true )]
    public static extern int AddGrid64(IntPtr doc);

    /// <summary>
    /// Reads the page number as an int.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_get_PageNumber", SetLastError = true )]
    public static extern int get_PageNumber(IntPtr doc);
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_get_PageNumber", SetLastError = true )]
    public static extern int get_PageNumber64(IntPtr doc);

    /// <summary>
    /// Unlike put_Page, this setter returns an int, which a caller can read or discard.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_put_PageNumber", SetLastError = true )]
    public static extern int put_PageNumber(IntPtr doc, int value);
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_put_PageNumber", SetLastError = true )]
    public static extern int put_PageNumber64(IntPtr doc, int value);

    /// <summary>
    /// Returns the page count as an int from the handle alone.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_get_PageCount", SetLastError = true )]
    public static extern int get_PageCount(IntPtr doc);
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_get_PageCount", SetLastError = true )]
    public static extern int get_PageCount64(IntPtr doc);

    /// <summary>
    /// Converts an int page number into an int result; GetPageNumberByID below converts in the
    /// opposite direction.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_GetPageByNumber", SetLastError = true )]
    public static extern int GetPageByNumber(IntPtr doc, int pageNumber);
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_GetPageByNumber", SetLastError = true )]
    public static extern int GetPageByNumber64(IntPtr doc, int pageNumber);

    /// <summary>
    /// Takes a page id and returns an int page number, the reverse of GetPageByNumber.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_GetPageNumberByID", SetLastError = true )]
    public static extern int GetPageNumberByID(IntPtr doc, int pageId);
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_GetPageNumberByID", SetLastError = true )]
    public static extern int GetPageNumberByID64(IntPtr doc, int pageId);

    /// <summary>
    /// Returns a pointer with no put_ counterpart in this class.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_get_Encryption", SetLastError = true )]
    public static extern IntPtr get_Encryption(IntPtr doc);
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_get_Encryption", SetLastError = true )]
    public static extern IntPtr get_Encryption64(IntPtr doc);

    /// <summary>
    /// Takes a second handle as otherDoc. Both handles have to come from the same library binding,
    /// 32-bit or 64-bit.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_Append", SetLastError = true )]
    public static extern void Append(IntPtr doc, IntPtr otherDoc);
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_Append", SetLastError = true )]
    public static extern void Append64(IntPtr doc, IntPtr otherDoc);

    /// <summary>
    /// The angles, centre and radii go out as doubles, and the filled flag as a 4-byte BOOL.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_AddArc", SetLastError = true )]
    public static extern int AddArc(IntPtr doc, double startAngle, double endAngle, double centerX, double centerY, double radiusX, double radiusY, bool filled);
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_AddArc", SetLastError = true )]
    public static extern int AddArc64(IntPtr doc, double startAngle, double endAngle, double centerX, double centerY, double radiusX, double radiusY, bool filled);

    /// <summary>
    /// Options are read as a BSTR, which the marshaller converts and frees, and written back below
    /// as a plain UTF-16 string.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_get_Options", SetLastError = true )]
    [return: MarshalAs(UnmanagedType.BStr)]
    public static extern string get_Options(IntPtr doc);
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_get_Options", SetLastError = true )]
    [return: MarshalAs(UnmanagedType.BStr)]
    public static extern string get_Options64(IntPtr doc);

    /// <summary>
    /// Sets the options string; the text is marshalled only for the duration of the call.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_put_Options", SetLastError = true )]
    public static extern void put_Options(IntPtr doc, string value);
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_put_Options", SetLastError = true )]
    public static extern void put_Options64(IntPtr doc, string value);

    /// <summary>
    /// Units follow the same pattern as Options: a BSTR on read and a plain string on write.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_get_Units", SetLastError = true )]
    [return: MarshalAs(UnmanagedType.BStr)]
    public static extern string get_Units(IntPtr doc);
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_get_Units", SetLastError = true )]
    [return: MarshalAs(UnmanagedType.BStr)]
    public static extern string get_Units64(IntPtr doc);

    /// <summary>
    /// Sets the units string.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_put_Units", SetLastError = true )]
    public static extern void put_Units(IntPtr doc, string value);
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_put_Units", SetLastError = true )]
    public static extern void put_Units64(IntPtr doc, string value);

    /// <summary>
    /// The return value is marshalled as a 4-byte BOOL, where any nonzero value becomes true.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_get_TopDown", SetLastError = true )]
    public static extern bool get_TopDown(IntPtr doc);
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_get_TopDown", SetLastError = true )]
    public static extern bool get_TopDown64(IntPtr doc);

    /// <summary>
    /// The bool is sent as a 4-byte BOOL, so true goes out as a nonzero int.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_put_TopDown", SetLastError = true )]
    public static extern void put_TopDown(IntPtr doc, bool value);
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_put_TopDown", SetLastError = true )]
    public static extern void put_TopDown64(IntPtr doc, bool value);

    /// <summary>
    /// Returns a pointer from the handle alone, with no setter in this class.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_get_Soup", SetLastError = true )]
    public static extern IntPtr get_Soup(IntPtr doc);
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_get_Soup", SetLastError = true )]
    public static extern IntPtr get_Soup64(IntPtr doc);

    /// <summary>
    /// The colour space getter and setter exchange ints.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_get_ColorSpace", SetLastError = true )]
    public static extern int get_ColorSpace(IntPtr doc);
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_get_ColorSpace", SetLastError = true )]
    public static extern int get_ColorSpace64(IntPtr doc);

    /// <summary>
    /// Sets the colour space int.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_put_ColorSpace", SetLastError = true )]
    public static extern void put_ColorSpace(IntPtr doc, int value);
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_put_ColorSpace", SetLastError = true )]
    public static extern void put_ColorSpace64(IntPtr doc, int value);

    /// <summary>
    /// Passes the store and callback as raw pointers and returns a pointer.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_put_FontStore", SetLastError = true )]
    public static extern IntPtr put_FontStore(IntPtr doc, IntPtr store, IntPtr callback);
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_put_FontStore", SetLastError = true )]
    public static extern IntPtr put_FontStore64(IntPtr doc, IntPtr store, IntPtr callback);

    /// <summary>
    /// Bound to the same NDoc_put_FontStore entry as the overload above. Here store is passed by
    /// ref, so a pointer written by the native side comes back to the caller, and the callback is a
    /// typed delegate rather than a raw pointer.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_put_FontStore", SetLastError = true )]
    public static extern IntPtr put_FontStore(IntPtr doc, ref IntPtr store, GeckoWorker.StringCallback callback);
    /// <summary>
    /// 64-bit binding of the overload that passes store by ref and takes a delegate.
    /// </summary>
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_put_FontStore", SetLastError = true )]
    public static extern IntPtr put_FontStore64(IntPtr doc, ref IntPtr store, GeckoWorker.StringCallback callback);

    /// <summary>
    /// Loads from a path and returns an int, with errors reported in the out string.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_AddColorSpaceFile", SetLastError = true )]
    public static extern int AddColorSpaceFile(IntPtr doc, string path, [MarshalAs(UnmanagedType.BStr)] out string error);
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_AddColorSpaceFile", SetLastError = true )]
    public static extern int AddColorSpaceFile64(IntPtr doc, string path, [MarshalAs(UnmanagedType.BStr)] out string error);

    /// <summary>
    /// Passes a name and a colour, both as UTF-16 strings, and returns an int.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_AddColorSpaceSpot", SetLastError = true )]
    public static extern int AddColorSpaceSpot(IntPtr doc, string name, string color);
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_AddColorSpaceSpot", SetLastError = true )]
    public static extern int AddColorSpaceSpot64(IntPtr doc, string name, string color);

    /// <summary>
    /// Takes only a filled flag and returns an int.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_AddOval", SetLastError = true )]
    public static extern int AddOval(IntPtr doc, bool filled);
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_AddOval", SetLastError = true )]
    public static extern int AddOval64(IntPtr doc, bool filled);

    /// <summary>
    /// Takes start and end angles as doubles plus a filled flag.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_AddPie", SetLastError = true )]
    public static extern int AddPie(IntPtr doc, double startAngle, double endAngle, bool filled);
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_AddPie", SetLastError = true )]
    public static extern int AddPie64(IntPtr doc, double startAngle, double endAngle, bool filled);

    /// <summary>
    /// Passes the whole points array, with start and count choosing the slice. The marshaller does
    /// not check the slice, so start plus count must lie inside points.Length.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_AddPolyDoubleArray", SetLastError = true )]
    public static extern int AddPolyDoubleArray(IntPtr doc, double[] points, int start, int count, bool filled);
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_AddPolyDoubleArray", SetLastError = true )]
    public static extern int AddPolyDoubleArray64(IntPtr doc, double[] points, int start, int count, bool filled);

    /// <summary>
    /// Passes the whole pages array, with start and count choosing the slice. deleteUnused goes out
    /// as a 4-byte BOOL.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_RemapPagesIntArray", SetLastError = true )]
    public static extern void RemapPagesIntArray(IntPtr doc, int[] pages, int start, int count, bool deleteUnused);
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_RemapPagesIntArray", SetLastError = true )]
    public static extern void RemapPagesIntArray64(IntPtr doc, int[] pages, int start, int count, bool deleteUnused);

    /// <summary>
    /// Passes the prefix as a UTF-16 string; the call returns nothing.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_MakeFieldsUnique", SetLastError = true )]
    public static extern void MakeFieldsUnique(IntPtr doc, string prefix);
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_MakeFieldsUnique", SetLastError = true )]
    public static extern void MakeFieldsUnique64(IntPtr doc, string prefix);

    /// <summary>
    /// Writes to a path, with an append flag, a callback and an out error string; the callback only
    /// needs to stay alive until the call returns, unless the native side keeps it.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_RenderSave", SetLastError = true )]
    public static extern void RenderSave(IntPtr doc, string path, bool append, NativeCallback callback, [MarshalAs(UnmanagedType.BStr)] out string error);
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_RenderSave", SetLastError = true )]
    public static extern void RenderSave64(IntPtr doc, string path, bool append, NativeCallback callback, [MarshalAs(UnmanagedType.BStr)] out string error);

    /// <summary>
    /// Has three outs: a data pointer, an int length and a separate freeHandle pointer. The header
    /// array goes in with its own length, which must not exceed header.Length.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_RenderGetData", SetLastError = true )]
    public static extern void RenderGetData(IntPtr doc, string path, bool append, byte[] header, int headerLength, out IntPtr result, out int resultLength, out IntPtr freeHandle, [MarshalAs(UnmanagedType.BStr)] out string error);
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_RenderGetData", SetLastError = true )]
    public static extern void RenderGetData64(IntPtr doc, string path, bool append, byte[] header, int headerLength, out IntPtr result, out int resultLength, out IntPtr freeHandle, [MarshalAs(UnmanagedType.BStr)] out string error);

    /// <summary>
    /// The bitmap pointer is passed unchanged, and no size check against width, height or bitDepth
    /// happens in the marshaller.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_RenderGetBitmap", SetLastError = true )]
    public static extern void RenderGetBitmap(IntPtr doc, int format, int width, int height, int bitDepth, IntPtr bitmap, [MarshalAs(UnmanagedType.BStr)] out string error);
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_RenderGetBitmap", SetLastError = true )]
    public static extern void RenderGetBitmap64(IntPtr doc, int format, int width, int height, int bitDepth, IntPtr bitmap, [MarshalAs(UnmanagedType.BStr)] out string error);

    /// <summary>
    /// The length is an unsigned 64-bit value. It has to be checked against int.MaxValue before
    /// Marshal.Copy, which takes an int count.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_GetUnderlyingStreamData", SetLastError = true )]
    public static extern void GetUnderlyingStreamData(IntPtr doc, out IntPtr result, out ulong resultLength);
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_GetUnderlyingStreamData", SetLastError = true )]
    public static extern void GetUnderlyingStreamData64(IntPtr doc, out IntPtr result, out ulong resultLength);

    /// <summary>
    /// Calls a native method chosen by an int id, with two int arguments and a parameters string.
    /// The result and the error both come back as BSTRs that the marshaller converts and frees.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_InvokeMethod", SetLastError = true )]
    [return: MarshalAs(UnmanagedType.BStr)]
    public static extern string InvokeMethod(IntPtr doc, int methodId, int arg1, int arg2, string parameters, [MarshalAs(UnmanagedType.BStr)] out string error);
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_InvokeMethod", SetLastError = true )]
    [return: MarshalAs(UnmanagedType.BStr)]
    public static extern string InvokeMethod64(IntPtr doc, int methodId, int arg1, int arg2, string parameters, [MarshalAs(UnmanagedType.BStr)] out string error);

    /// <summary>
    /// The same dispatch pattern as InvokeMethod, but it takes the host instead of a document, so
    /// no document is needed.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_InvokeStaticMethod", SetLastError = true )]
    [return: MarshalAs(UnmanagedType.BStr)]
    public static extern string InvokeStaticMethod(IntPtr host, int methodId, int arg1, int arg2, string parameters, [MarshalAs(UnmanagedType.BStr)] out string error);
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_InvokeStaticMethod", SetLastError = true )]
    [return: MarshalAs(UnmanagedType.BStr)]
    public static extern string InvokeStaticMethod64(IntPtr host, int methodId, int arg1, int arg2, string parameters, [MarshalAs(UnmanagedType.BStr)] out string error);

    /// <summary>
    /// Returns a pointer, with failure text in the out error string.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_CreatePageRender", SetLastError = true )]
    public static extern IntPtr CreatePageRender(IntPtr doc, [MarshalAs(UnmanagedType.BStr)] out string error);
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_CreatePageRender", SetLastError = true )]
    public static extern IntPtr CreatePageRender64(IntPtr doc, [MarshalAs(UnmanagedType.BStr)] out string error);

    /// <summary>
    /// Passes an object pointer and returns an int, with errors reported in the out string.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_AddPattern", SetLastError = true )]
    public static extern int AddPattern(IntPtr doc, IntPtr obj, [MarshalAs(UnmanagedType.BStr)] out string error);
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_AddPattern", SetLastError = true )]
    public static extern int AddPattern64(IntPtr doc, IntPtr obj, [MarshalAs(UnmanagedType.BStr)] out string error);

    /// <summary>
    /// Reads the pattern id as an int. This pair uses the GetX/PutX naming style rather than the
    /// get_/put_ style used elsewhere in this class.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_GetPatternID", SetLastError = true )]
    public static extern int GetPatternID(IntPtr doc);
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_GetPatternID", SetLastError = true )]
    public static extern int GetPatternID64(IntPtr doc);

    /// <summary>
    /// Sets the pattern id int; the call returns nothing.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_PutPatternID", SetLastError = true )]
    public static extern void PutPatternID(IntPtr doc, int id);
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_PutPatternID", SetLastError = true )]
    public static extern void PutPatternID64(IntPtr doc, int id);

    /// <summary>
    /// Works from the host without a document. The fill delegate is handed to the native side for
    /// this call only, and failure is reported through the out string.
    /// </summary>
    [DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_GetExporters", SetLastError = true )]
    public static extern void GetExporters(IntPtr host, AtomHandle.StringArrayFillCallback fill, [MarshalAs(UnmanagedType.BStr)] out string error);
    [DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode,
       ExactSpelling = true, EntryPoint = "NDoc_GetExporters", SetLastError = true )]
    public static extern void GetExporters64(IntPtr host, AtomHandle.StringArrayFillCallback fill, [MarshalAs(UnmanagedType.BStr)] out string error);
  }
}
