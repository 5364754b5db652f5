using System.Runtime.InteropServices;
using Microsoft.VisualC;
using System.Runtime.CompilerServices;

// Native types the wrappers in Module1.cpp.cs take pointers to. The text buffers and the Win32 bitmap header have
// the sizes their names and the copy limits give; the others, used only through pointers, hold one field.

[StructLayout(LayoutKind.Sequential, Size = 256)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal struct TextBuffer256
{
    private sbyte data;
}

[StructLayout(LayoutKind.Sequential, Size = 257)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal struct TextBuffer257
{
    private sbyte data;
}

[StructLayout(LayoutKind.Sequential, Size = 528)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal struct TextBuffer528
{
    private sbyte data;
}

[StructLayout(LayoutKind.Sequential, Size = 1056)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal struct TextBuffer1056
{
    private sbyte data;
}

[StructLayout(LayoutKind.Sequential, Size = 1326)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal struct TextBuffer1326
{
    private sbyte data;
}

[StructLayout(LayoutKind.Sequential, Size = 40)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal struct tagBITMAPINFOHEADER
{
    private int data;
}

[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal struct _RASTERIZEDOCOPTIONS
{
    private int data;
}

[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal struct _FILEJBIG2OPTIONS
{
    private int data;
}

[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal struct _DOCUMENT
{
    private long data;
}

[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal struct page
{
    private long data;
}

[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal struct _XREFENTRY
{
    private long data;
}

[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal struct _CONVERSION_PARAMS
{
    private long data;
}
