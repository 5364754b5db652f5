/*
 * Binds the gestalt exports of ImageGlue6CE.dll. New returns an opaque IntPtr, the property stubs
 * take it as inGe with an integer property code, and Delete takes it back. Each getter and setter
 * carries an out outErr string that the caller has to read.
 */
using System;
using System.Runtime.InteropServices;

namespace WebAlvetor.ImageGlue6.Internal {
  internal sealed class NGestalt {
    [DllImport("ImageGlue6CE.dll", EntryPoint="NGestalt_New", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
    public static extern IntPtr New();
    [DllImport("ImageGlue6CE.dll", EntryPoint="NGestalt_Delete", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
    public static extern IntPtr Delete(IntPtr inGe);

    /// <summary>
    /// An int result of 0 is only meaningful once outErr has been checked.
    /// </summary>
    [DllImport("ImageGlue6CE.dll", EntryPoint="NGestalt_get_PropInt", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
    public static extern int get_PropInt(IntPtr inGe, int inProp, [MarshalAs(UnmanagedType.BStr)] out string outErr);
    /// <summary>
    /// The returned BSTR is copied into a managed string and freed by the marshaler.
    /// </summary>
    [DllImport("ImageGlue6CE.dll", EntryPoint="NGestalt_get_PropString", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
    [return: MarshalAs(UnmanagedType.BStr)]
    public static extern string get_PropString(IntPtr inGe, int inProp, [MarshalAs(UnmanagedType.BStr)] out string outErr);
    /// <summary>
    /// Overloaded with the string setter below. The type of val picks between the
    /// NGestalt_set_PropInt and NGestalt_set_PropString exports.
    /// </summary>
    [DllImport("ImageGlue6CE.dll", EntryPoint="NGestalt_set_PropInt", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
    public static extern void set_Prop(IntPtr inGe, int inProp, int val, [MarshalAs(UnmanagedType.BStr)] out string outErr);
    /// <summary>
    /// val has no MarshalAs, so it is passed as a UTF-16 pointer because of CharSet.Unicode.
    /// </summary>
    [DllImport("ImageGlue6CE.dll", EntryPoint="NGestalt_set_PropString", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
    public static extern void set_Prop(IntPtr inGe, int inProp, string val, [MarshalAs(UnmanagedType.BStr)] out string outErr);
  }
}
