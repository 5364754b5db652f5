/*
 * Declares the canvas entry points of ImageGlue6CE.dll as static extern stubs, each bound by its
 * exact export name with the C calling convention. A canvas is an opaque IntPtr: New returns one,
 * every other stub takes it as inCa, and Delete takes it back. Strings go in as null-terminated
 * UTF-16 pointers and come back as BSTRs, which the marshaler copies into managed strings. Raw
 * buffers travel as a pointer plus a length. Every stub except New and Delete has an out outErr
 * string that nothing here reads, so callers have to check it.
 */
using System;
using System.Runtime.InteropServices;

namespace WebAlvetor.ImageGlue6.Internal {
  /// <summary>
  /// Has no instance state, only bindings. Every stub names the same DLL and uses the same Cdecl,
  /// Unicode and SetLastError settings, so a new stub should copy the attribute exactly.
  /// </summary>
  internal sealed class NCanvas {
    /// <summary>
    /// Takes no arguments and returns the pointer the rest of the class expects as inCa.
    /// SetLastError lets Marshal.GetLastWin32Error be read right after the call.
    /// </summary>
    [DllImport("ImageGlue6CE.dll", EntryPoint="NCanvas_New", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
    public static extern IntPtr New();
    /// <summary>
    /// Counterpart of New. Its IntPtr result is declared but given no meaning here.
    /// </summary>
    [DllImport("ImageGlue6CE.dll", EntryPoint="NCanvas_Delete", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
    public static extern IntPtr Delete(IntPtr inCa);

    /// <summary>
    /// inProp is an integer property code. A plain 0 result can't be told apart from a failure
    /// without reading outErr from the same call.
    /// </summary>
    [DllImport("ImageGlue6CE.dll", EntryPoint="NCanvas_get_PropInt", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
    public static extern int get_PropInt(IntPtr inCa, int inProp, [MarshalAs(UnmanagedType.BStr)] out string outErr);
    /// <summary>
    /// The marshaler copies the returned BSTR into a managed string and then frees it with
    /// SysFreeString, so the export has to allocate its result as a BSTR.
    /// </summary>
    [DllImport("ImageGlue6CE.dll", EntryPoint="NCanvas_get_PropString", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
    [return: MarshalAs(UnmanagedType.BStr)]
    public static extern string get_PropString(IntPtr inCa, int inProp, [MarshalAs(UnmanagedType.BStr)] out string outErr);
    /// <summary>
    /// Has the same C# name as the string setter below, and overload resolution on the type of val
    /// picks the export. For example, set_Prop(h, p, 5, out e) binds to NCanvas_set_PropInt.
    /// </summary>
    [DllImport("ImageGlue6CE.dll", EntryPoint="NCanvas_set_PropInt", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
    public static extern void set_Prop(IntPtr inCa, int inProp, int val, [MarshalAs(UnmanagedType.BStr)] out string outErr);
    /// <summary>
    /// val has no MarshalAs, so CharSet.Unicode passes it as a UTF-16 pointer that is only valid
    /// during the call.
    /// </summary>
    [DllImport("ImageGlue6CE.dll", EntryPoint="NCanvas_set_PropString", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
    [return: MarshalAs(UnmanagedType.BStr)]
    public static extern void set_Prop(IntPtr inCa, int inProp, string val, [MarshalAs(UnmanagedType.BStr)] out string outErr);
    /// <summary>
    /// val is marshaled in as UTF-16 and the result out as a BSTR, so the caller gets a fresh
    /// managed string each time.
    /// </summary>
    [DllImport("ImageGlue6CE.dll", EntryPoint="NCanvas_GetColor", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
    [return: MarshalAs(UnmanagedType.BStr)]
    public static extern string GetColor(IntPtr inCa, string val, [MarshalAs(UnmanagedType.BStr)] out string outErr);
    /// <summary>
    /// inIndex is a plain number. The IntPtr result is an unmanaged pointer that the marshaler
    /// neither wraps nor frees.
    /// </summary>
    [DllImport("ImageGlue6CE.dll", EntryPoint="NCanvas_GetImage", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
    public static extern IntPtr GetImage(IntPtr inCa, int inIndex, [MarshalAs(UnmanagedType.BStr)] out string outErr);

    /// <summary>
    /// Clear, Erase and Invert take only the canvas and outErr. Their whole effect lands on native
    /// state behind inCa, and outErr is their only result.
    /// </summary>
    [DllImport("ImageGlue6CE.dll", EntryPoint="NCanvas_Clear", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
    public static extern void Clear(IntPtr inCa, [MarshalAs(UnmanagedType.BStr)] out string outErr);
    [DllImport("ImageGlue6CE.dll", EntryPoint="NCanvas_Erase", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
    public static extern void Erase(IntPtr inCa, [MarshalAs(UnmanagedType.BStr)] out string outErr);
    [DllImport("ImageGlue6CE.dll", EntryPoint="NCanvas_Invert", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
    public static extern void Invert(IntPtr inCa, [MarshalAs(UnmanagedType.BStr)] out string outErr);

    /// <summary>
    /// theType and theParams go in as UTF-16. outPtr comes back as an unmanaged block of length
    /// outLen that the marshaler leaves alone. The caller copies it out, for example with
    /// Marshal.Copy, before handing outPtr to Freemem.
    /// </summary>
    [DllImport("ImageGlue6CE.dll", EntryPoint="NCanvas_GetAs", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
    public static extern void GetAs(IntPtr inCa, [MarshalAs(UnmanagedType.LPWStr)] string theType, [MarshalAs(UnmanagedType.LPWStr)] string theParams, out IntPtr outPtr, out int outLen, [MarshalAs(UnmanagedType.BStr)] out string outErr);
    /// <summary>
    /// theColors is a count. theDither is a C# bool, which P/Invoke marshals by default as a 4-byte
    /// Win32 BOOL (0 is false, nonzero is true), so the native parameter has to be int-sized.
    /// </summary>
    [DllImport("ImageGlue6CE.dll", EntryPoint="NCanvas_ReduceColorsStr", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
    public static extern void ReduceColors(IntPtr inCa, [MarshalAs(UnmanagedType.LPWStr)] string thePalette, int theColors, bool theDither, [MarshalAs(UnmanagedType.BStr)] out string outErr);
    /// <summary>
    /// Shares a name with the string form but binds a different export, with the palette given as
    /// inLength units at inData. If that memory comes from a managed array, it must stay pinned
    /// until the call returns.
    /// </summary>
    [DllImport("ImageGlue6CE.dll", EntryPoint="NCanvas_ReduceColorsData", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
    public static extern void ReduceColors(IntPtr inCa, IntPtr inData, int inLength, int theColors, bool theDither, [MarshalAs(UnmanagedType.BStr)] out string outErr);
    /// <summary>
    /// inBM is passed as a bare IntPtr with no marshaling, alongside the canvas pointer.
    /// </summary>
    [DllImport("ImageGlue6CE.dll", EntryPoint="NCanvas_ReleaseVanillaHBITMAP", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
    public static extern void ReleaseVanillaHBITMAP(IntPtr inCa, IntPtr inBM, [MarshalAs(UnmanagedType.BStr)] out string outErr);
    /// <summary>
    /// Returns nothing, so outErr is the only result channel. thePath and theParams are UTF-16
    /// pointers.
    /// </summary>
    [DllImport("ImageGlue6CE.dll", EntryPoint="NCanvas_SaveAs", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
    public static extern void SaveAs(IntPtr inCa, [MarshalAs(UnmanagedType.LPWStr)] string thePath, [MarshalAs(UnmanagedType.LPWStr)] string theParams, [MarshalAs(UnmanagedType.BStr)] out string outErr);
    /// <summary>
    /// Takes the same type-and-params string pair as GetAs, but no buffer comes back.
    /// </summary>
    [DllImport("ImageGlue6CE.dll", EntryPoint="NCanvas_Select", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
    public static extern void Select(IntPtr inCa, [MarshalAs(UnmanagedType.LPWStr)] string theType, [MarshalAs(UnmanagedType.LPWStr)] string theParams, [MarshalAs(UnmanagedType.BStr)] out string outErr);
    /// <summary>
    /// Returns a buffer the same way GetAs does. Copy outLen units from outPtr before passing it to
    /// Freemem.
    /// </summary>
    [DllImport("ImageGlue6CE.dll", EntryPoint="NCanvas_GetInfoPalette", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
    public static extern void GetInfoPalette(IntPtr inCa, out IntPtr outPtr, out int outLen, [MarshalAs(UnmanagedType.BStr)] out string outErr);
    /// <summary>
    /// The single BSTR result is copied into a managed string.
    /// </summary>
    [DllImport("ImageGlue6CE.dll", EntryPoint="NCanvas_GetInfoRect", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
    [return: MarshalAs(UnmanagedType.BStr)]
    public static extern string GetInfoRect(IntPtr inCa, [MarshalAs(UnmanagedType.BStr)] out string outErr);
    /// <summary>
    /// theChannel is UTF-16. theImage is a raw pointer that the caller supplies and keeps valid
    /// through the call.
    /// </summary>
    [DllImport("ImageGlue6CE.dll", EntryPoint="NCanvas_SetChannel", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
    public static extern void SetChannel(IntPtr inCa, [MarshalAs(UnmanagedType.LPWStr)] string theChannel, IntPtr theImage, [MarshalAs(UnmanagedType.BStr)] out string outErr);
    /// <summary>
    /// Takes a memory pointer back together with its canvas. The outPtr blocks from GetAs and
    /// GetInfoPalette are the unmanaged blocks this class hands out, and they are read before being
    /// passed here.
    /// </summary>
    [DllImport("ImageGlue6CE.dll", EntryPoint="NCanvas_Freemem", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
    public static extern void Freemem(IntPtr inCa, IntPtr inMem, [MarshalAs(UnmanagedType.BStr)] out string outErr);

    /// <summary>
    /// One call produces five outputs: the BSTR result, theWidth, theHeight, theLineHeight and
    /// outErr. The three ints are only filled in by this native call.
    /// </summary>
    [DllImport("ImageGlue6CE.dll", EntryPoint="NCanvas_TextArea", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
    [return: MarshalAs(UnmanagedType.BStr)]
    public static extern string TextArea(IntPtr inCa, [MarshalAs(UnmanagedType.LPWStr)] string theText, [MarshalAs(UnmanagedType.LPWStr)] string theParams, out int theWidth, out int theHeight, out int theLineHeight, [MarshalAs(UnmanagedType.BStr)] out string outErr);
    /// <summary>
    /// Both the int return and theLength come from the same native call, so read them together.
    /// </summary>
    [DllImport("ImageGlue6CE.dll", EntryPoint="NCanvas_TextLength", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
    public static extern int TextLength(IntPtr inCa, [MarshalAs(UnmanagedType.LPWStr)] string theText, [MarshalAs(UnmanagedType.LPWStr)] string theParams, out int theLength, [MarshalAs(UnmanagedType.BStr)] out string outErr);

    /// <summary>
    /// img is a plain int, not a pointer, and theParams is UTF-16. The BSTR result is copied.
    /// </summary>
    [DllImport("ImageGlue6CE.dll", EntryPoint="NCanvas_DrawCanvas", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
    [return: MarshalAs(UnmanagedType.BStr)]
    public static extern string DrawCanvas(IntPtr inCa, int img, [MarshalAs(UnmanagedType.LPWStr)] string theParams, [MarshalAs(UnmanagedType.BStr)] out string outErr);
    /// <summary>
    /// The caller keeps the inLength units at inData valid and fixed until the call returns.
    /// theType travels as UTF-16 beside them.
    /// </summary>
    [DllImport("ImageGlue6CE.dll", EntryPoint="NCanvas_DrawData", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
    [return: MarshalAs(UnmanagedType.BStr)]
    public static extern string DrawData(IntPtr inCa, IntPtr inData, int inLength, [MarshalAs(UnmanagedType.LPWStr)] string theType, [MarshalAs(UnmanagedType.LPWStr)] string theParams, [MarshalAs(UnmanagedType.BStr)] out string outErr);
    /// <summary>
    /// DrawFile, DrawShape, DrawPS and DrawText all pass one UTF-16 content string plus theParams,
    /// and each returns a copied BSTR along with outErr.
    /// </summary>
    [DllImport("ImageGlue6CE.dll", EntryPoint="NCanvas_DrawFile", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
    [return: MarshalAs(UnmanagedType.BStr)]
    public static extern string DrawFile(IntPtr inCa, [MarshalAs(UnmanagedType.LPWStr)] string thePath, [MarshalAs(UnmanagedType.LPWStr)] string theParams, [MarshalAs(UnmanagedType.BStr)] out string outErr);
    [DllImport("ImageGlue6CE.dll", EntryPoint="NCanvas_DrawShape", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
    [return: MarshalAs(UnmanagedType.BStr)]
    public static extern string DrawShape(IntPtr inCa, [MarshalAs(UnmanagedType.LPWStr)] string theShape, [MarshalAs(UnmanagedType.LPWStr)] string theParams, [MarshalAs(UnmanagedType.BStr)] out string outErr);
    [DllImport("ImageGlue6CE.dll", EntryPoint="NCanvas_DrawPS", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
    [return: MarshalAs(UnmanagedType.BStr)]
    public static extern string DrawPS(IntPtr inCa, [MarshalAs(UnmanagedType.LPWStr)] string thePS, [MarshalAs(UnmanagedType.LPWStr)] string theParams, [MarshalAs(UnmanagedType.BStr)] out string outErr);
    [DllImport("ImageGlue6CE.dll", EntryPoint="NCanvas_DrawText", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true, CharSet=CharSet.Unicode, SetLastError=true)]
    [return: MarshalAs(UnmanagedType.BStr)]
    public static extern string DrawText(IntPtr inCa, [MarshalAs(UnmanagedType.LPWStr)] string theText, [MarshalAs(UnmanagedType.LPWStr)] string theParams, [MarshalAs(UnmanagedType.BStr)] out string outErr);
  }
}
