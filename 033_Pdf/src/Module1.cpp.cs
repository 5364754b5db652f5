/*
 * Declares fixed-size value types and a set of small static helpers in Module1. Each struct has
 * one private field but gets its full byte count from StructLayout Size, so it can be handled
 * through pointers as a block of that many bytes without exposing any members. The Module1 helpers
 * cast typed pointers to void* and forward them to L_MemorySet, L_MemoryCopy or L_MemoryCompare,
 * or they pass strings to strcpy_s with a fixed capacity for each buffer type. A few forward to
 * Win32 file calls or to ceilf. None of the helpers keep state, so they can be called in any
 * order.
 */
using System.Runtime.InteropServices;
using Microsoft.VisualC;
using System.Runtime.CompilerServices;

/// <summary>
/// Size = 32 pads this struct to 32 bytes even though its single long field covers only 8. The
/// blocks that follow, sized 33 to 38, use the same pattern one byte apart.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 32)]
[UnsafeValueType]
[NativeCppClass]
[MiscellaneousBits(65)]
[DebugInfoInPDB]
internal struct OpaqueBlock32
{
    private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 33)]
[UnsafeValueType]
[NativeCppClass]
[MiscellaneousBits(65)]
[DebugInfoInPDB]
internal struct OpaqueBlock33
{
    private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 34)]
[UnsafeValueType]
[NativeCppClass]
[MiscellaneousBits(65)]
[DebugInfoInPDB]
internal struct OpaqueBlock34
{
    private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 35)]
[UnsafeValueType]
[NativeCppClass]
[MiscellaneousBits(65)]
[DebugInfoInPDB]
internal struct OpaqueBlock35
{
    private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 36)]
[UnsafeValueType]
[NativeCppClass]
[MiscellaneousBits(65)]
[DebugInfoInPDB]
internal struct OpaqueBlock36
{
    private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 37)]
[UnsafeValueType]
[NativeCppClass]
[MiscellaneousBits(65)]
[DebugInfoInPDB]
internal struct OpaqueBlock37
{
    private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 38)]
[UnsafeValueType]
[NativeCppClass]
[MiscellaneousBits(65)]
[DebugInfoInPDB]
internal struct OpaqueBlock38
{
    private long data;
}

/// <summary>
/// The blocks sized 20, 28 and 12 hold an int instead of a long, so the field fills 4 bytes and the
/// rest of each Size is padding.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 20)]
[NativeCppClass]
[MiscellaneousBits(65)]
[DebugInfoInPDB]
internal struct OpaqueBlock20
{
    private int data;
}

[StructLayout(LayoutKind.Sequential, Size = 28)]
[NativeCppClass]
[MiscellaneousBits(65)]
[DebugInfoInPDB]
internal struct OpaqueBlock28
{
    private int data;
}

[StructLayout(LayoutKind.Sequential, Size = 12)]
[NativeCppClass]
[MiscellaneousBits(65)]
[DebugInfoInPDB]
internal struct OpaqueBlock12
{
    private int data;
}

/// <summary>
/// Every struct from here on follows the same layout pattern. sizeof reports the declared Size,
/// which is 56 here, not the 8 bytes of the field, so any allocation or copy has to use the
/// struct's size.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 56)]
[UnsafeValueType]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal struct ASCII85Encoder
{
    private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 72)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal struct ASCII85Stream
{
    private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 32)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal struct ASCIIHexStream
{
    private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 112)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal struct CCITTFaxStream
{
    private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 72)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal struct Catalog
{
    private long data;
}

/// <summary>
/// The short field gives this struct 2-byte alignment, while the block as a whole spans 342 bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 342)]
[UnsafeValueType]
[NativeCppClass]
[MiscellaneousBits(65)]
[DebugInfoInPDB]
internal struct DCTHuffTable
{
    private short data;
}

/// <summary>
/// At 4248 bytes, a local of this type reserves that whole block as a value, so pointers are the
/// cheaper way to pass it around.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 4248)]
[UnsafeValueType]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal struct DCTStream
{
    private long data;
}

/// <summary>
/// This is an 18-byte block with a short field. As with DCTHuffTable, its size is even, which
/// matches the 2-byte field alignment.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 18)]
[NativeCppClass]
[MiscellaneousBits(65)]
[DebugInfoInPDB]
internal struct DLGTEMPLATE
{
    private short data;
}

/// <summary>
/// An int field with a declared Size of 284 bytes, so the struct has 4-byte alignment and the field
/// covers only the first 4 bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 284)]
[UnsafeValueType]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal struct Decrypt
{
    private int data;
}

[StructLayout(LayoutKind.Sequential, Size = 24)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal struct Dict
{
    private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 24)]
[NativeCppClass]
[MiscellaneousBits(65)]
[DebugInfoInPDB]
internal struct DictEntry
{
    private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 24)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal struct EOFStream
{
    private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 56)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal struct EmbedStream
{
    private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 24)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal struct FilterStream
{
    private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 32)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal struct FixedLengthEncoder
{
    private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
[MiscellaneousBits(65)]
[DebugInfoInPDB]
internal struct FlateDecode
{
    private int data;
}

[StructLayout(LayoutKind.Sequential, Size = 80)]
[NativeCppClass]
[MiscellaneousBits(65)]
[DebugInfoInPDB]
internal struct FlateHuffmanTab
{
    private long data;
}

/// <summary>
/// This is the largest block here at 36808 bytes. Declaring one as a local or a by-value parameter
/// copies all of those bytes, which is why it is handled through pointers.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 36808)]
[UnsafeValueType]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal struct FlateStream
{
    private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal struct GString
{
    private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 216)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal struct GsdllClass
{
    private long data;
}

/// <summary>
/// The 4-byte types from here through HWND__ each hold a single int, so each one is exactly the
/// size of its field with no padding.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
[MiscellaneousBits(65)]
[DebugInfoInPDB]
internal struct HBITMAP__
{
    private int data;
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
[MiscellaneousBits(65)]
[DebugInfoInPDB]
internal struct HBRUSH__
{
    private int data;
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
[MiscellaneousBits(65)]
[DebugInfoInPDB]
internal struct HDC__
{
    private int data;
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
[MiscellaneousBits(65)]
[DebugInfoInPDB]
internal struct HENHMETAFILE__
{
    private int data;
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
[MiscellaneousBits(65)]
[DebugInfoInPDB]
internal struct HFONT__
{
    private int data;
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
[MiscellaneousBits(65)]
[DebugInfoInPDB]
internal struct HINSTANCE__
{
    private int data;
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
[MiscellaneousBits(65)]
[DebugInfoInPDB]
internal struct HMENU__
{
    private int data;
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
[MiscellaneousBits(65)]
[DebugInfoInPDB]
internal struct HMETAFILE__
{
    private int data;
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
[MiscellaneousBits(65)]
[DebugInfoInPDB]
internal struct HPALETTE__
{
    private int data;
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
[MiscellaneousBits(65)]
[DebugInfoInPDB]
internal struct HPEN__
{
    private int data;
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
[MiscellaneousBits(65)]
[DebugInfoInPDB]
internal struct HRGN__
{
    private int data;
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
[MiscellaneousBits(65)]
[DebugInfoInPDB]
internal struct HWND__
{
    private int data;
}

/// <summary>
/// A 192-byte block, and FillImageStruct below takes a pointer to this type.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 192)]
[NativeCppClass]
[MiscellaneousBits(65)]
[DebugInfoInPDB]
internal struct IMAGE_S
{
    private long data;
}

/// <summary>
/// IMalloc and IUnknown are each exactly one long in size, 8 bytes with no padding.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
[MiscellaneousBits(65)]
[DebugInfoInPDB]
internal struct IMalloc
{
    private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
[MiscellaneousBits(65)]
[DebugInfoInPDB]
internal struct IUnknown
{
    private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 40)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal struct LAsciiHexEncoder
{
    private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 32)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal struct LDocObjArray
{
    private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 48)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal struct LDocStream
{
    private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 88)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal struct LHex85Encoder
{
    private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 80)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal struct LMemoryAsciiHexEncoder
{
    private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 128)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal struct LMemoryHex85Encoder
{
    private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 1360)]
[UnsafeValueType]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal struct LRasPdfWriter
{
    private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 48)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal struct LXrefReader
{
    private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 344)]
[UnsafeValueType]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal struct LZWStream
{
    private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 168)]
[UnsafeValueType]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal struct Lexer
{
    private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 56)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal struct Link
{
    private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal struct LinkAction
{
    private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 72)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal struct LinkDest
{
    private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 24)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal struct LinkGoTo
{
    private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 32)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal struct LinkGoToR
{
    private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 24)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal struct LinkLaunch
{
    private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal struct LinkURI
{
    private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal struct LinkUnknown
{
    private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal struct Links
{
    private long data;
}

/// <summary>
/// An int field inside a 104-byte block, so the struct has 4-byte alignment and the remaining 100
/// bytes are padding.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 104)]
[UnsafeValueType]
[NativeCppClass]
[MiscellaneousBits(65)]
[DebugInfoInPDB]
internal struct MD5_CTX
{
    private int data;
}

[StructLayout(LayoutKind.Sequential, Size = 56)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal struct PDFDoc
{
    private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 56)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal struct Page
{
    private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 88)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal struct PageAttrs
{
    private long data;
}

internal partial class Module1
{
    /// <summary>
    /// The typed pointer is cast to void* before forwarding, so count reaches L_MemorySet exactly
    /// as given and is not scaled by the size of the pointee.
    /// </summary>
    internal static unsafe void FillBitmapInfoHeader(tagBITMAPINFOHEADER* dest, int value, ulong count)
    {
        Leadtools.Internal.LtSystemExports.L_MemorySet((void*)dest, value, count);
    }

    internal static unsafe void FillBytes(byte* dest, int value, ulong count)
    {
        Leadtools.Internal.LtSystemExports.L_MemorySet((void*)dest, value, count);
    }

    /// <summary>
    /// Arguments keep the order destination, source, count, which is the same order L_MemoryCopy
    /// receives, so swapping dest and src would copy in the opposite direction.
    /// </summary>
    internal static unsafe void CopyBytes(byte* dest, byte* src, ulong count)
    {
        Leadtools.Internal.LtSystemExports.L_MemoryCopy((void*)dest, (void*)src, count);
    }

    internal static unsafe void FillImageStruct(IMAGE_S* dest, int value, ulong count)
    {
        Leadtools.Internal.LtSystemExports.L_MemorySet((void*)dest, value, count);
    }

    /// <summary>
    /// dest points to an array of pointers. Count is still passed through as given rather than
    /// multiplied by the pointer size, which is 4 or 8 bytes depending on the process.
    /// </summary>
    internal static unsafe void FillPointerArray(void** dest, int value, ulong count)
    {
        Leadtools.Internal.LtSystemExports.L_MemorySet((void*)dest, value, count);
    }

    /// <summary>
    /// Thin pass-through to FindSubstring with the same argument order. The name keeps call sites that use
    /// the C spelling working.
    /// </summary>
    internal static unsafe sbyte* strstr(sbyte* str, sbyte* subStr)
    {
        return FindSubstring(str, subStr);
    }

    /// <summary>
    /// Same pattern as the other fill helpers, specialised to the rasterize options structure.
    /// </summary>
    internal static unsafe void FillRasterizeOptions(_RASTERIZEDOCOPTIONS* dest, int value, ulong count)
    {
        Leadtools.Internal.LtSystemExports.L_MemorySet((void*)dest, value, count);
    }

    /// <summary>
    /// Copies the options in the order destination, then source, with count forwarded unchanged.
    /// Passing the same pointer for both sides is left to L_MemoryCopy to handle.
    /// </summary>
    internal static unsafe void CopyRasterizeOptions(_RASTERIZEDOCOPTIONS* dest, _RASTERIZEDOCOPTIONS* src, ulong count)
    {
        Leadtools.Internal.LtSystemExports.L_MemoryCopy((void*)dest, (void*)src, count);
    }

    internal static unsafe void FillSignedBytes(sbyte* dest, int value, ulong count)
    {
        Leadtools.Internal.LtSystemExports.L_MemorySet((void*)dest, value, count);
    }

    /// <summary>
    /// Passes 528 as the destination capacity to strcpy_s, so the source plus its terminating zero
    /// must fit in 528 bytes, meaning at most 527 characters. The strcpy_s status, which is 0 on
    /// success, is returned unchanged.
    /// </summary>
    internal static unsafe int CopyToTextBuffer528(TextBuffer528* dest, sbyte* source)
    {
        return strcpy_s((sbyte*)dest, 528ul, source);
    }

    internal static unsafe void FillChars(char* dest, int value, ulong count)
    {
        Leadtools.Internal.LtSystemExports.L_MemorySet((void*)dest, value, count);
    }

    /// <summary>
    /// Like the other fill helpers, count is not multiplied by sizeof(int). For example,
    /// FillInts(p, 0, 3) passes 3 to L_MemorySet, not 12.
    /// </summary>
    internal static unsafe void FillInts(int* dest, int value, ulong count)
    {
        Leadtools.Internal.LtSystemExports.L_MemorySet((void*)dest, value, count);
    }

    /// <summary>
    /// Same pattern as CopyToTextBuffer528, but with a capacity of 1326 bytes, which allows up to
    /// 1325 characters before the terminator.
    /// </summary>
    internal static unsafe int CopyToTextBuffer1326(TextBuffer1326* dest, sbyte* source)
    {
        return strcpy_s((sbyte*)dest, 1326ul, source);
    }

    /// <summary>
    /// The char pointers are 2-byte UTF-16 units, but count goes to L_MemoryCopy unchanged, so
    /// copying 5 characters passes 5, not 10.
    /// </summary>
    internal static unsafe void CopyChars(char* dest, char* src, ulong count)
    {
        Leadtools.Internal.LtSystemExports.L_MemoryCopy((void*)dest, (void*)src, count);
    }

    internal static unsafe void FillDocument(_DOCUMENT* dest, int value, ulong count)
    {
        Leadtools.Internal.LtSystemExports.L_MemorySet((void*)dest, value, count);
    }

    internal static unsafe void FillPage(page* dest, int value, ulong count)
    {
        Leadtools.Internal.LtSystemExports.L_MemorySet((void*)dest, value, count);
    }

    /// <summary>
    /// A capacity of 257 bytes allows 256 characters plus the terminator. CopyToTextBuffer256
    /// further down allows one fewer.
    /// </summary>
    internal static unsafe int CopyToTextBuffer257(TextBuffer257* dest, sbyte* source)
    {
        return strcpy_s((sbyte*)dest, 257ul, source);
    }

    /// <summary>
    /// src is already typed as void*, so only dest needs a cast before the call.
    /// </summary>
    internal static unsafe void CopySignedBytesFrom(sbyte* dest, void* src, ulong count)
    {
        Leadtools.Internal.LtSystemExports.L_MemoryCopy((void*)dest, src, count);
    }

    /// <summary>
    /// Count is forwarded without being multiplied by the size of _XREFENTRY. A call meant to copy
    /// two entries passes whatever value the caller computed, not 2 times the entry size.
    /// </summary>
    internal static unsafe void CopyXrefEntries(_XREFENTRY* dest, _XREFENTRY* src, ulong count)
    {
        Leadtools.Internal.LtSystemExports.L_MemoryCopy((void*)dest, (void*)src, count);
    }

    /// <summary>
    /// Same strcpy_s pattern with a capacity of 1056 bytes, which allows up to 1055 characters.
    /// </summary>
    internal static unsafe int CopyToTextBuffer1056(TextBuffer1056* dest, sbyte* source)
    {
        return strcpy_s((sbyte*)dest, 1056ul, source);
    }

    internal static unsafe void FillConversionParams(_CONVERSION_PARAMS* dest, int value, ulong count)
    {
        Leadtools.Internal.LtSystemExports.L_MemorySet((void*)dest, value, count);
    }

    /// <summary>
    /// A capacity of 256 bytes allows at most 255 characters plus the terminator, one fewer than
    /// CopyToTextBuffer257.
    /// </summary>
    internal static unsafe int CopyToTextBuffer256(TextBuffer256* dest, sbyte* source)
    {
        return strcpy_s((sbyte*)dest, 256ul, source);
    }

    internal static unsafe void FillJbig2Options(_FILEJBIG2OPTIONS* dest, int value, ulong count)
    {
        Leadtools.Internal.LtSystemExports.L_MemorySet((void*)dest, value, count);
    }

    internal static unsafe void CopyBytesFromSigned(byte* dest, sbyte* src, ulong count)
    {
        Leadtools.Internal.LtSystemExports.L_MemoryCopy((void*)dest, (void*)src, count);
    }

    /// <summary>
    /// Forwards to the wide-character DeleteFileW. The Win32 result, which is nonzero on success
    /// and zero on failure, is returned as is.
    /// </summary>
    internal static unsafe int DeleteFile(char* fileName)
    {
        return DeleteFileW(fileName);
    }

    /// <summary>
    /// Wraps GetTempFileNameW and returns its result unchanged. When unique is 0, Win32 picks the
    /// number and creates the file. When unique is nonzero, it only builds the name from that
    /// value, and zero signals failure.
    /// </summary>
    internal static unsafe uint GetTempFileName(char* pathName, char* prefixString, uint unique, char* tempFileName)
    {
        return GetTempFileNameW(pathName, prefixString, unique, tempFileName);
    }

    /// <summary>
    /// A float ceiling through ceilf: 2.1f gives 3f, -2.1f gives -2f, and 4f stays 4f.
    /// </summary>
    internal static float ceil(float x)
    {
        return ceilf(x);
    }

    /// <summary>
    /// Returns L_MemoryCompare's result unchanged, with first and second kept in the same order, so
    /// swapping them changes which side the result favours.
    /// </summary>
    internal static unsafe int CompareBytes(byte* first, byte* second, ulong count)
    {
        return Leadtools.Internal.LtSystemExports.L_MemoryCompare((void*)first, (void*)second, count);
    }
}
