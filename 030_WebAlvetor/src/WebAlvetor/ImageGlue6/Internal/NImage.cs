/*
 * Binds getters for image pointers from ImageGlue6CE.dll that read an integer property code as an
 * int, double or string, each with an out outErr. No New or Delete is declared, so the caller
 * supplies inImage and manages its lifetime.
 */
using System;
using System.Runtime.InteropServices;

namespace WebAlvetor.ImageGlue6.Internal {
  internal sealed class NImage {
    [DllImport("ImageGlue6CE.dll", EntryPoint="NGraphicImage_get_PropInt", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
    public static extern int get_PropInt(IntPtr inImage, int inProp, [MarshalAs(UnmanagedType.BStr)] out string outErr);
    /// <summary>
    /// The double return is blittable and comes back without conversion. A 0.0 result only means
    /// something once outErr has been checked.
    /// </summary>
    [DllImport("ImageGlue6CE.dll", EntryPoint="NGraphicImage_get_PropDouble", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
    public static extern double get_PropDouble(IntPtr inImage, int inProp, [MarshalAs(UnmanagedType.BStr)] out string outErr);
    [DllImport("ImageGlue6CE.dll", EntryPoint="NGraphicImage_get_PropString", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
    [return: MarshalAs(UnmanagedType.BStr)]
    public static extern string get_PropString(IntPtr inImage, int inProp, [MarshalAs(UnmanagedType.BStr)] out string outErr);
  }
}
