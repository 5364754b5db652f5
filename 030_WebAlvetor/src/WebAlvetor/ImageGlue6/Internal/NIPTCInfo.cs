/*
 * Binds the IPTC exports of ImageGlue6CE.dll, all named NGraphicIptc_ and all taking an IntPtr
 * inIPTC first. No New is declared, so the caller supplies the pointer. Items are reached by index
 * or by name, and fields are added, taken by name and read as strings. Embed takes either a path
 * or an in-memory buffer, and the buffer form returns a new block in outData/outLen that FreeData
 * takes back.
 */
using System;
using System.Runtime.InteropServices;

namespace WebAlvetor.ImageGlue6.Internal {
  internal sealed class NIPTCInfo {
    /// <summary>
    /// Has no outErr, so the int return is all that comes back.
    /// </summary>
    [DllImport("ImageGlue6CE.dll", EntryPoint="NGraphicIptc_get_PropInt", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
    public static extern int get_PropInt(IntPtr inIPTC, int inProp);
    /// <summary>
    /// Overloaded with the string form below. An int argument binds NGraphicIptc_get_IPTCItemInt,
    /// and a string binds NGraphicIptc_get_IPTCItemString. Both return unmanaged pointers.
    /// </summary>
    [DllImport("ImageGlue6CE.dll", EntryPoint="NGraphicIptc_get_IPTCItemInt", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
    public static extern IntPtr get_IPTCItem(IntPtr inIPTC, int inIndex, [MarshalAs(UnmanagedType.BStr)] out string outErr);
    [DllImport("ImageGlue6CE.dll", EntryPoint="NGraphicIptc_get_IPTCItemString", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
    public static extern IntPtr get_IPTCItem(IntPtr inIPTC, [MarshalAs(UnmanagedType.LPWStr)] string inName, [MarshalAs(UnmanagedType.BStr)] out string outErr);
    /// <summary>
    /// theReplace marshals by default as a 4-byte Win32 BOOL.
    /// </summary>
    [DllImport("ImageGlue6CE.dll", EntryPoint="NGraphicIptc_Add", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
    public static extern IntPtr Add(IntPtr inIPTC, [MarshalAs(UnmanagedType.LPWStr)] string theField, bool theReplace, [MarshalAs(UnmanagedType.BStr)] out string outErr);
    /// <summary>
    /// Takes a field name rather than an object pointer. It has no outErr, and its IntPtr result is
    /// given no meaning here.
    /// </summary>
    [DllImport("ImageGlue6CE.dll", EntryPoint="NGraphicIptc_Delete", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
    public static extern IntPtr Delete(IntPtr inIPTC, [MarshalAs(UnmanagedType.LPWStr)] string inField);
    /// <summary>
    /// Has no outErr. The BSTR result is copied into a managed string.
    /// </summary>
    [DllImport("ImageGlue6CE.dll", EntryPoint="NGraphicIptc_Value", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
    [return: MarshalAs(UnmanagedType.BStr)]
    public static extern string Value(IntPtr inIPTC, [MarshalAs(UnmanagedType.LPWStr)] string inField);
    /// <summary>
    /// Like Value, but with an extra inDelimiter string passed as UTF-16. The result is a single
    /// BSTR.
    /// </summary>
    [DllImport("ImageGlue6CE.dll", EntryPoint="NGraphicIptc_Values", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
    [return: MarshalAs(UnmanagedType.BStr)]
    public static extern string Values(IntPtr inIPTC, [MarshalAs(UnmanagedType.LPWStr)] string inField, [MarshalAs(UnmanagedType.LPWStr)] string inDelimiter);
    /// <summary>
    /// inImagePath goes in as UTF-16, and both the BSTR result and outErr are copied into managed
    /// strings.
    /// </summary>
    [DllImport("ImageGlue6CE.dll", EntryPoint="NGraphicIptc_EmbedString", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
    [return: MarshalAs(UnmanagedType.BStr)]
    public static extern string Embed(IntPtr inIPTC, [MarshalAs(UnmanagedType.LPWStr)] string inImagePath, [MarshalAs(UnmanagedType.BStr)] out string outErr);
    /// <summary>
    /// The marshaler neither copies nor frees outData. Copy outLen units out first, then pass
    /// outData to FreeData with the same inIPTC.
    /// </summary>
    [DllImport("ImageGlue6CE.dll", EntryPoint="NGraphicIptc_EmbedData", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
    public static extern void Embed(IntPtr inIPTC, IntPtr inData, int inLen, out IntPtr outData, out int outLen, [MarshalAs(UnmanagedType.BStr)] out string outErr);
    [DllImport("ImageGlue6CE.dll", EntryPoint="NGraphicIptc_FreeData", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
    public static extern void FreeData(IntPtr inIPTC, IntPtr dataToFree);
  }
}
