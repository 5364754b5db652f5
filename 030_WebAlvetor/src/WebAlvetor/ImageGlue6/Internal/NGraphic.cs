/*
 * Binds the graphic exports of ImageGlue6CE.dll around an IntPtr from New. Every other stub takes
 * that pointer as inGr, and Delete takes it back. Content is loaded by path through SetFile or
 * from unmanaged memory through SetData, and images are fetched by index through GetImage. Unlike
 * the canvas and gestalt bindings, the property getters and the single setter have no outErr.
 */
using System;
using System.Runtime.InteropServices;

namespace WebAlvetor.ImageGlue6.Internal {
  internal sealed class NGraphic {
    [DllImport("ImageGlue6CE.dll", EntryPoint="NGraphic_New", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
    public static extern IntPtr New();
    [DllImport("ImageGlue6CE.dll", EntryPoint="NGraphic_Delete", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
    public static extern IntPtr Delete(IntPtr inGr);

    /// <summary>
    /// Has no outErr, so the int return is the whole answer, and a failure can't be told apart from
    /// a real value here.
    /// </summary>
    [DllImport("ImageGlue6CE.dll", EntryPoint="NGraphic_get_PropInt", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
    public static extern int get_PropInt(IntPtr inGr, int inProp);
    /// <summary>
    /// The returned BSTR is copied into a managed string. Like the int getter, it has no error
    /// output.
    /// </summary>
    [DllImport("ImageGlue6CE.dll", EntryPoint="NGraphic_get_PropString", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
    [return: MarshalAs(UnmanagedType.BStr)]
    public static extern string get_PropString(IntPtr inGr, int inProp);
    /// <summary>
    /// Only an int setter is declared, with no string overload, so string properties can't be set
    /// through this class.
    /// </summary>
    [DllImport("ImageGlue6CE.dll", EntryPoint="NGraphic_set_PropInt", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
    public static extern void set_PropInt(IntPtr inGr, int inProp, int val);

    /// <summary>
    /// Returns an unmanaged pointer for inIndex that the marshaler neither wraps nor frees.
    /// </summary>
    [DllImport("ImageGlue6CE.dll", EntryPoint="NGraphic_GetImage", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
    public static extern IntPtr GetImage(IntPtr inGr, int inIndex, [MarshalAs(UnmanagedType.BStr)] out string outErr);
    [DllImport("ImageGlue6CE.dll", EntryPoint="NGraphic_Clear", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
    public static extern void Clear(IntPtr inGr, [MarshalAs(UnmanagedType.BStr)] out string outErr);
    /// <summary>
    /// inFileName is passed as a UTF-16 pointer. outErr is the only result.
    /// </summary>
    [DllImport("ImageGlue6CE.dll", EntryPoint="NGraphic_SetFile", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
    public static extern void SetFile(IntPtr inGr, [MarshalAs(UnmanagedType.LPWStr)] string inFileName, [MarshalAs(UnmanagedType.BStr)] out string outErr);
    /// <summary>
    /// inData must stay valid and fixed for inLength units until return. inType travels as UTF-16
    /// beside it.
    /// </summary>
    [DllImport("ImageGlue6CE.dll", EntryPoint="NGraphic_SetData", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
    public static extern void SetData(IntPtr inGr, IntPtr inData, int inLength, [MarshalAs(UnmanagedType.LPWStr)] string inType, [MarshalAs(UnmanagedType.BStr)] out string outErr);
  }
}
