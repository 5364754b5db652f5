/*
 * Wraps a native text-style object from ImageGlueCE7.dll as a flat set of static functions keyed
 * by an IntPtr handle. A caller gets a handle from New, passes it as inTS to get_ and put_ pairs
 * to read or set one style attribute at a time, and later hands it to Delete. Nothing here stores,
 * validates or counts handles, so their lifetime is managed by the caller. Each public method
 * asserts unmanaged-code permission and forwards to a private DllImport declaration of the same
 * shape. The only shared state is a static field whose initializer reads NSettings.InitCoreEngine
 * when the class is initialized.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;
using System.Runtime.CompilerServices;
using Microsoft.Win32;
using WebAlvetor.ImageGlue7;

namespace WebAlvetor.ABCpdf7.Internal {
   /// <summary>
   /// Every private extern below uses the Cdecl calling convention and SetLastError = true, so the
   /// native error code can be read with Marshal.GetLastWin32Error after a call, before another
   /// P/Invoke overwrites it. CharSet.Unicode sends string parameters as UTF-16 pointers. Doubles
   /// are marshaled as 8-byte R8 and integers as 4-byte I4. Booleans are marshaled as a 4-byte
   /// Win32 BOOL, and any nonzero value read back becomes true.
   /// </summary>
   internal static class NTextStyle {

      //NTextStyle_New
      [DllImport("ImageGlueCE7.dll", EntryPoint = "NTextStyle_New", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
      static private extern IntPtr _New();

      //NTextStyle_Delete
      [DllImport("ImageGlueCE7.dll", EntryPoint = "NTextStyle_Delete", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
      static private extern IntPtr _Delete(
         [In()] IntPtr inTS
      );

      //NTextStyle_get_String
      [DllImport("ImageGlueCE7.dll", EntryPoint = "NTextStyle_get_String", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
      [return: MarshalAs(UnmanagedType.BStr)]
      static private extern string _get_String(
         [In()] IntPtr inTS
      );

      //NTextStyle_put_String
      [DllImport("ImageGlueCE7.dll", EntryPoint = "NTextStyle_put_String", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
      static private extern void _put_String(
         [In()] IntPtr inTS,
         [In()] string val
      );

      //NTextStyle_get_Size
      [DllImport("ImageGlueCE7.dll", EntryPoint = "NTextStyle_get_Size", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
      static private extern double _get_Size(
         [In()] IntPtr inTS
      );

      //NTextStyle_put_Size
      [DllImport("ImageGlueCE7.dll", EntryPoint = "NTextStyle_put_Size", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
      static private extern void _put_Size(
         [In()] IntPtr inTS,
         [In()] [MarshalAs(UnmanagedType.R8)] double val
      );

      //NTextStyle_get_Indent
      [DllImport("ImageGlueCE7.dll", EntryPoint = "NTextStyle_get_Indent", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
      static private extern double _get_Indent(
         [In()] IntPtr inTS
      );

      //NTextStyle_put_Indent
      [DllImport("ImageGlueCE7.dll", EntryPoint = "NTextStyle_put_Indent", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
      static private extern void _put_Indent(
         [In()] IntPtr inTS,
         [In()] [MarshalAs(UnmanagedType.R8)] double val
      );

      //NTextStyle_get_CharSpacing
      [DllImport("ImageGlueCE7.dll", EntryPoint = "NTextStyle_get_CharSpacing", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
      static private extern double _get_CharSpacing(
         [In()] IntPtr inTS
      );

      //NTextStyle_put_CharSpacing
      [DllImport("ImageGlueCE7.dll", EntryPoint = "NTextStyle_put_CharSpacing", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
      static private extern void _put_CharSpacing(
         [In()] IntPtr inTS,
         [In()] [MarshalAs(UnmanagedType.R8)] double val
      );

      //NTextStyle_get_WordSpacing
      [DllImport("ImageGlueCE7.dll", EntryPoint = "NTextStyle_get_WordSpacing", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
      static private extern double _get_WordSpacing(
         [In()] IntPtr inTS
      );

      //NTextStyle_put_WordSpacing
      [DllImport("ImageGlueCE7.dll", EntryPoint = "NTextStyle_put_WordSpacing", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
      static private extern void _put_WordSpacing(
         [In()] IntPtr inTS,
         [In()] [MarshalAs(UnmanagedType.R8)] double val
      );

      //NTextStyle_get_LineSpacing
      [DllImport("ImageGlueCE7.dll", EntryPoint = "NTextStyle_get_LineSpacing", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
      static private extern double _get_LineSpacing(
         [In()] IntPtr inTS
      );

      //NTextStyle_put_LineSpacing
      [DllImport("ImageGlueCE7.dll", EntryPoint = "NTextStyle_put_LineSpacing", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
      static private extern void _put_LineSpacing(
         [In()] IntPtr inTS,
         [In()] [MarshalAs(UnmanagedType.R8)] double val
      );

      //NTextStyle_get_ParaSpacing
      [DllImport("ImageGlueCE7.dll", EntryPoint = "NTextStyle_get_ParaSpacing", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
      static private extern double _get_ParaSpacing(
         [In()] IntPtr inTS
      );

      //NTextStyle_put_ParaSpacing
      [DllImport("ImageGlueCE7.dll", EntryPoint = "NTextStyle_put_ParaSpacing", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
      static private extern void _put_ParaSpacing(
         [In()] IntPtr inTS,
         [In()] [MarshalAs(UnmanagedType.R8)] double val
      );

      //NTextStyle_get_Ascender
      [DllImport("ImageGlueCE7.dll", EntryPoint = "NTextStyle_get_Ascender", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
      static private extern int _get_Ascender(
         [In()] IntPtr inTS
      );

      //NTextStyle_put_Ascender
      [DllImport("ImageGlueCE7.dll", EntryPoint = "NTextStyle_put_Ascender", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
      static private extern void _put_Ascender(
         [In()] IntPtr inTS,
         [In()] [MarshalAs(UnmanagedType.I4)] int val
      );

      //NTextStyle_get_Justification
      [DllImport("ImageGlueCE7.dll", EntryPoint = "NTextStyle_get_Justification", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
      static private extern double _get_Justification(
         [In()] IntPtr inTS
      );

      //NTextStyle_put_Justification
      [DllImport("ImageGlueCE7.dll", EntryPoint = "NTextStyle_put_Justification", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
      static private extern void _put_Justification(
         [In()] IntPtr inTS,
         [In()] [MarshalAs(UnmanagedType.R8)] double val
      );

      //NTextStyle_get_Underline
      [DllImport("ImageGlueCE7.dll", EntryPoint = "NTextStyle_get_Underline", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
      static private extern bool _get_Underline(
         [In()] IntPtr inTS
      );

      //NTextStyle_put_Underline
      [DllImport("ImageGlueCE7.dll", EntryPoint = "NTextStyle_put_Underline", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
      static private extern void _put_Underline(
         [In()] IntPtr inTS,
         [In()] [MarshalAs(UnmanagedType.Bool)] bool val
      );

      //NTextStyle_get_Strike
      [DllImport("ImageGlueCE7.dll", EntryPoint = "NTextStyle_get_Strike", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
      static private extern bool _get_Strike(
         [In()] IntPtr inTS
      );

      //NTextStyle_put_Strike
      [DllImport("ImageGlueCE7.dll", EntryPoint = "NTextStyle_put_Strike", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
      static private extern void _put_Strike(
         [In()] IntPtr inTS,
         [In()] [MarshalAs(UnmanagedType.Bool)] bool val
      );

      //NTextStyle_get_Strike2
      [DllImport("ImageGlueCE7.dll", EntryPoint = "NTextStyle_get_Strike2", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
      static private extern bool _get_Strike2(
         [In()] IntPtr inTS
      );

      //NTextStyle_put_Strike2
      [DllImport("ImageGlueCE7.dll", EntryPoint = "NTextStyle_put_Strike2", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
      static private extern void _put_Strike2(
         [In()] IntPtr inTS,
         [In()] [MarshalAs(UnmanagedType.Bool)] bool val
      );

      //NTextStyle_get_Outline
      [DllImport("ImageGlueCE7.dll", EntryPoint = "NTextStyle_get_Outline", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
      static private extern double _get_Outline(
         [In()] IntPtr inTS
      );

      //NTextStyle_put_Outline
      [DllImport("ImageGlueCE7.dll", EntryPoint = "NTextStyle_put_Outline", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
      static private extern void _put_Outline(
         [In()] IntPtr inTS,
         [In()] [MarshalAs(UnmanagedType.R8)] double val
      );

      //NTextStyle_get_Italic
      [DllImport("ImageGlueCE7.dll", EntryPoint = "NTextStyle_get_Italic", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
      static private extern bool _get_Italic(
         [In()] IntPtr inTS
      );

      //NTextStyle_put_Italic
      [DllImport("ImageGlueCE7.dll", EntryPoint = "NTextStyle_put_Italic", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
      static private extern void _put_Italic(
         [In()] IntPtr inTS,
         [In()] [MarshalAs(UnmanagedType.Bool)] bool val
      );

      //NTextStyle_get_Bold
      [DllImport("ImageGlueCE7.dll", EntryPoint = "NTextStyle_get_Bold", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
      static private extern bool _get_Bold(
         [In()] IntPtr inTS
      );

      //NTextStyle_put_Bold
      [DllImport("ImageGlueCE7.dll", EntryPoint = "NTextStyle_put_Bold", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
      static private extern void _put_Bold(
         [In()] IntPtr inTS,
         [In()] [MarshalAs(UnmanagedType.Bool)] bool val
      );

      //NTextStyle_get_LeftMargin
      [DllImport("ImageGlueCE7.dll", EntryPoint = "NTextStyle_get_LeftMargin", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
      static private extern double _get_LeftMargin(
         [In()] IntPtr inTS
      );

      //NTextStyle_put_LeftMargin
      [DllImport("ImageGlueCE7.dll", EntryPoint = "NTextStyle_put_LeftMargin", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
      static private extern void _put_LeftMargin(
         [In()] IntPtr inTS,
         [In()] [MarshalAs(UnmanagedType.R8)] double val
      );

      /// <summary>
      /// The initializer reads NSettings.InitCoreEngine while this class's static fields are
      /// initialized, so any work done by that getter happens inside the type initializer. An
      /// exception thrown there would surface as a TypeInitializationException when this class is
      /// used.
      /// </summary>
      private readonly static bool _dummyInitCoreEngine = NSettings.InitCoreEngine;

      /// <summary>
      /// The Assert stops the Code Access Security stack walk for UnmanagedCode at this frame, so
      /// callers that lack that permission can still reach the native function through this
      /// wrapper. The attribute is repeated on each public method because an assertion applies only
      /// to the method it decorates.
      /// </summary>
      [SecurityPermission(SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
      static public IntPtr New() {
         // Returns the raw handle from NTextStyle_New unchanged. No IntPtr.Zero check is made
         // here, so whatever the native side returns, including zero, reaches the caller as is.
         return _New();
      }
      /// <summary>
      /// The wrapper keeps no record of handles passed to it. Passing the same handle here twice,
      /// or using it with another method afterwards, is not detected on the managed side.
      /// </summary>
      [SecurityPermission(SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
      static public IntPtr Delete(IntPtr inTS) {
         // The IntPtr result of NTextStyle_Delete is passed back as is; this class gives it no
         // meaning and does not inspect it.
         return _Delete(inTS);
      }
      /// <summary>
      /// The native function returns a BSTR. The BStr return marshaling copies it into a new
      /// managed string and frees the BSTR, so the caller gets an ordinary string and owns no
      /// native memory.
      /// </summary>
      [SecurityPermission(SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
      static public string get_String(IntPtr inTS) {
         return _get_String(inTS);
      }
      [SecurityPermission(SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
      static public void put_String(IntPtr inTS, string val) {
         // The managed string is marshaled as a null-terminated UTF-16 buffer that is valid only
         // for the duration of the call. A null string is passed as a null pointer, and that goes
         // to the native function unchanged.
         _put_String(inTS, val);
      }
      [SecurityPermission(SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
      static public double get_Size(IntPtr inTS) {
         // Size round-trips as a double with no range check. For example, put_Size(h, 12.5) passes
         // 12.5 unchanged, and negative, NaN or infinite values are forwarded the same way.
         return _get_Size(inTS);
      }
      [SecurityPermission(SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
      static public void put_Size(IntPtr inTS, double val) {
         _put_Size(inTS, val);
      }
      /// <summary>
      /// Each attribute is a get_ and put_ method pair rather than a property because every access
      /// needs the handle argument, and a static C# property cannot take a parameter.
      /// </summary>
      [SecurityPermission(SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
      static public double get_Indent(IntPtr inTS) {
         return _get_Indent(inTS);
      }
      [SecurityPermission(SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
      static public void put_Indent(IntPtr inTS, double val) {
         _put_Indent(inTS, val);
      }
      /// <summary>
      /// The handle is passed by value as a pointer-sized integer on every call. If it was already
      /// given to Delete, this call still forwards it unchanged.
      /// </summary>
      [SecurityPermission(SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
      static public double get_CharSpacing(IntPtr inTS) {
         return _get_CharSpacing(inTS);
      }
      [SecurityPermission(SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
      static public void put_CharSpacing(IntPtr inTS, double val) {
         _put_CharSpacing(inTS, val);
      }
      /// <summary>
      /// Each wrapper is a single forwarding statement, so marshaler exceptions propagate straight
      /// to the caller. Examples are DllNotFoundException or EntryPointNotFoundException on the
      /// first call when the DLL or the export cannot be found.
      /// </summary>
      [SecurityPermission(SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
      static public double get_WordSpacing(IntPtr inTS) {
         return _get_WordSpacing(inTS);
      }
      [SecurityPermission(SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
      static public void put_WordSpacing(IntPtr inTS, double val) {
         _put_WordSpacing(inTS, val);
      }
      /// <summary>
      /// The double is returned exactly as the native side produced it, and no managed default is
      /// substituted. A caller checking for a native error must call Marshal.GetLastWin32Error
      /// before making any other P/Invoke.
      /// </summary>
      [SecurityPermission(SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
      static public double get_LineSpacing(IntPtr inTS) {
         return _get_LineSpacing(inTS);
      }
      [SecurityPermission(SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
      static public void put_LineSpacing(IntPtr inTS, double val) {
         _put_LineSpacing(inTS, val);
      }
      /// <summary>
      /// get_ParaSpacing and put_ParaSpacing are separate native calls with no lock. Two threads
      /// using the same handle can therefore interleave reads and writes, and this class adds no
      /// synchronization.
      /// </summary>
      [SecurityPermission(SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
      static public double get_ParaSpacing(IntPtr inTS) {
         return _get_ParaSpacing(inTS);
      }
      [SecurityPermission(SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
      static public void put_ParaSpacing(IntPtr inTS, double val) {
         _put_ParaSpacing(inTS, val);
      }
      [SecurityPermission(SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
      static public int get_Ascender(IntPtr inTS) {
         return _get_Ascender(inTS);
      }
      [SecurityPermission(SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
      static public void put_Ascender(IntPtr inTS, int val) {
         _put_Ascender(inTS, val);
      }
      [SecurityPermission(SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
      static public double get_Justification(IntPtr inTS) {
         return _get_Justification(inTS);
      }
      [SecurityPermission(SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
      static public void put_Justification(IntPtr inTS, double val) {
         _put_Justification(inTS, val);
      }
      [SecurityPermission(SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
      static public bool get_Underline(IntPtr inTS) {
         // The native BOOL comes back as 4 bytes. 0 becomes false, and any other value, such as 1
         // or -1, becomes true.
         return _get_Underline(inTS);
      }
      [SecurityPermission(SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
      static public void put_Underline(IntPtr inTS, bool val) {
         // Because of the explicit UnmanagedType.Bool, true is sent to the native side as 1 and
         // false as 0.
         _put_Underline(inTS, val);
      }
      [SecurityPermission(SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
      static public bool get_Strike(IntPtr inTS) {
         // Strike and Strike2 use separate native entry points. Setting one through its put_
         // method never calls the other's function from this class.
         return _get_Strike(inTS);
      }
      [SecurityPermission(SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
      static public void put_Strike(IntPtr inTS, bool val) {
         _put_Strike(inTS, val);
      }
      [SecurityPermission(SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
      static public bool get_Strike2(IntPtr inTS) {
         return _get_Strike2(inTS);
      }
      [SecurityPermission(SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
      static public void put_Strike2(IntPtr inTS, bool val) {
         _put_Strike2(inTS, val);
      }
      [SecurityPermission(SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
      static public double get_Outline(IntPtr inTS) {
         // Outline is a double, not a bool like the decoration flags around it, so the setter
         // passes any number, including 0 or a fraction, unchanged.
         return _get_Outline(inTS);
      }
      [SecurityPermission(SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
      static public void put_Outline(IntPtr inTS, double val) {
         _put_Outline(inTS, val);
      }
      [SecurityPermission(SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
      static public bool get_Italic(IntPtr inTS) {
         // Every read is one native call because nothing is cached here. A caller reading several
         // attributes pays one P/Invoke transition per value.
         return _get_Italic(inTS);
      }
      [SecurityPermission(SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
      static public void put_Italic(IntPtr inTS, bool val) {
         _put_Italic(inTS, val);
      }
      [SecurityPermission(SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
      static public bool get_Bold(IntPtr inTS) {
         // get_Bold uses the same 4-byte BOOL conversion as the other flag getters, so the caller
         // only ever sees true or false.
         return _get_Bold(inTS);
      }
      [SecurityPermission(SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
      static public void put_Bold(IntPtr inTS, bool val) {
         _put_Bold(inTS, val);
      }
      [SecurityPermission(SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
      static public double get_LeftMargin(IntPtr inTS) {
         // put_LeftMargin forwards the double without clamping. For example, -10 passes through
         // unchanged, so any limit would have to come from the native function.
         return _get_LeftMargin(inTS);
      }
      [SecurityPermission(SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
      static public void put_LeftMargin(IntPtr inTS, double val) {
         // This is the last setter in the class. Like every put_ method, it returns nothing and
         // gives the caller no result to check.
         _put_LeftMargin(inTS, val);
      }
   }
}
