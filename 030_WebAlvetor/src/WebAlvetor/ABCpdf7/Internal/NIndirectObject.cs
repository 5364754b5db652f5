/*
 * Bridges managed code to a native library whose exports all start with NThing_, and also decodes
 * tagged page-content messages into calls on an IPageContentSink. Most of the class comes in
 * pairs. A private extern with a leading underscore declares the export, and a public static
 * wrapper of the same name without the underscore asserts unmanaged-code permission and forwards
 * every argument unchanged. Native objects cross the boundary only as nint handles and raw
 * pointers. Apart from one static field, the class keeps no state of its own.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using WebAlvetor.ABCpdf7;
using WebAlvetor.ABCpdf7.Internal;
using WebAlvetor.ABCpdf7.Internal.Render;

namespace WebAlvetor.ABCpdf7.Internal
{
#pragma warning disable IDE0079 // Remove unnecessary suppression
#pragma warning disable IDE1006 // Naming Styles
	internal static class NIndirectObject
    {
		/// <summary>
		/// Has exactly the parameters and return type of CallWithPageContent, so that method can be
		/// bound to it as a callback target. The return attribute marshals the bool as a single
		/// byte instead of the default four-byte Win32 BOOL, so any native caller through this
		/// delegate reads a one-byte result.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public delegate bool CallWithPageContentDelegate(IPageContentSink contentSink, int index, IntPtr data, int length);
		/// <summary>
		/// Turns one tagged message into a call on the sink. index selects the Message subclass to
		/// build, Decode fills it from the length bytes at data, and Do applies it to contentSink.
		/// Do's bool is returned unchanged. Example: index 6 creates an AddClipMessage, decodes the
		/// buffer into it, and returns what its Do returns for this sink.
		/// </summary>
		public static bool CallWithPageContent(IPageContentSink contentSink, int index, IntPtr data, int length)
		{
			Message message;
			// Only tags 0 to 14 are recognized. Every other value, negatives included, falls to
			// default and returns false before data or contentSink is touched.
			switch(index)
			{
			case 0:message=new StartPageMessage();break;
			case 1:message=new EndPageMessage();break;
			case 2:message=new AddTextMessage();break;
			case 3:message=new AddPathMessage();break;
			case 4:message=new AddBitmapMessage();break;
			case 5:message=new AddCachedBitmapMessage();break;
			case 6:message=new AddClipMessage();break;
			case 7:message=new SaveGSMessage();break;
			case 8:message=new RestoreGSMessage();break;
			case 9:message=new SubstituteFontMessage();break;
			case 10:message=new PaintShadeMessage();break;
			case 11:message=new RefreshColorMessage();break;
			case 12:message=new PushTransparencyGroupMessage();break;
			case 13:message=new PopTransparencyGroupMessage();break;
			case 14:message=new RecycleSoftMaskMessage();break;
			default:return false;
			}
			// Decode runs before Do because Do acts on the fields Decode fills in. An exception of
			// any type from either step is caught here, so no managed exception leaves this
			// method, and the caller sees false instead.
			try
			{
				message.Decode(data,length);
				return message.Do(contentSink);
			}
			catch(Exception)
			{
			}
			// Reached only when Decode or Do threw. To the caller, a Do that returns false looks
			// the same as a failure.
			return false;
		}

		/// <summary>
		/// The initializer reads NSettings.InitCoreEngine when this class's static fields are set
		/// up, so that getter runs as part of this class's initialization.
		/// </summary>
		readonly static bool _dummyInitCoreEngine=NSettings.InitCoreEngine;
		
		/// <summary>
		/// Pattern for every entry below: Cdecl calling, strings passed as UTF-16 per
		/// CharSet.Unicode, and SetLastError so the native error code after each call can be read
		/// with Marshal.GetLastWin32Error. ExactSpelling keeps the runtime from probing suffixed
		/// name variants. This one builds a native object from the string and returns an nint
		/// handle.
		/// </summary>
		[DllImport("ImageGlueCE7.dll",EntryPoint="NThing_NewFromString",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)] static extern nint _NewFromString(string inVal);
		/// <summary>
		/// Where Code Access Security is enforced, asserting the unmanaged-code permission ends the
		/// stack walk here, so callers of the public wrapper need not hold that permission.
		/// Otherwise the wrapper passes its argument straight through.
		/// </summary>
		[SecurityPermission(SecurityAction.Assert,UnmanagedCode=true)]		public static nint NewFromString(string inVal){ return NIndirectObject._NewFromString(inVal);}

		/// <summary>
		/// Like NewFromString, but the object is chosen by an integer type code that reaches the
		/// native side unchanged.
		/// </summary>
		[DllImport("ImageGlueCE7.dll",EntryPoint="NThing_NewFromTypeCode",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)] static extern nint _NewFromTypeCode(int inType);
		[SecurityPermission(SecurityAction.Assert,UnmanagedCode=true)]		public static nint NewFromTypeCode(int inType){ return NIndirectObject._NewFromTypeCode(inType);}

		/// <summary>
		/// Returns an nint whose meaning is set by the native side. The wrapper does not check it
		/// and does not change the caller's copy of inTS.
		/// </summary>
		[DllImport("ImageGlueCE7.dll",EntryPoint="NThing_Delete",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)] static extern nint _Delete(nint inTS);
		[SecurityPermission(SecurityAction.Assert,UnmanagedCode=true)]		public static nint Delete(nint inTS){ return NIndirectObject._Delete(inTS);}

		[DllImport("ImageGlueCE7.dll",EntryPoint="NThing_get_UnwrappedObject",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)] static extern nint _get_UnwrappedObject(nint inTS);
		[SecurityPermission(SecurityAction.Assert,UnmanagedCode=true)]		public static nint get_UnwrappedObject(nint inTS){ return NIndirectObject._get_UnwrappedObject(inTS);}

		[DllImport("ImageGlueCE7.dll",EntryPoint="NThing_Clone",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)] static extern nint _Clone(nint inTS);
		[SecurityPermission(SecurityAction.Assert,UnmanagedCode=true)]		public static nint Clone(nint inTS){ return NIndirectObject._Clone(inTS);}

		/// <summary>
		/// This and the other int getters that follow hand back the native integer unchanged, with
		/// no range check on the managed side.
		/// </summary>
		[DllImport("ImageGlueCE7.dll",EntryPoint="NThing_get_ID",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)] static extern int _get_ID(nint inTS);
		[SecurityPermission(SecurityAction.Assert,UnmanagedCode=true)]		public static int get_ID(nint inTS){ return NIndirectObject._get_ID(inTS);}

		[DllImport("ImageGlueCE7.dll",EntryPoint="NThing_get_Gen",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)] static extern int _get_Gen(nint inTS);
		[SecurityPermission(SecurityAction.Assert,UnmanagedCode=true)]		public static int get_Gen(nint inTS){ return NIndirectObject._get_Gen(inTS);}

		[DllImport("ImageGlueCE7.dll",EntryPoint="NThing_get_Version",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)] static extern int _get_Version(nint inTS);
		[SecurityPermission(SecurityAction.Assert,UnmanagedCode=true)]		public static int get_Version(nint inTS){ return NIndirectObject._get_Version(inTS);}

		/// <summary>
		/// Has no result, so this wrapper gives the caller no sign that the value was accepted.
		/// </summary>
		[DllImport("ImageGlueCE7.dll",EntryPoint="NThing_set_Version",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)] static extern void _set_Version(nint inTS, int inVers);
		[SecurityPermission(SecurityAction.Assert,UnmanagedCode=true)]		public static void set_Version(nint inTS, int inVers){ NIndirectObject._set_Version(inTS,inVers);}

		/// <summary>
		/// Declared as int rather than bool, so the caller receives the raw native integer and
		/// decides how to read it.
		/// </summary>
		[DllImport("ImageGlueCE7.dll",EntryPoint="NThing_get_Alive",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)] static extern int _get_Alive(nint inTS);
		[SecurityPermission(SecurityAction.Assert,UnmanagedCode=true)]		public static int get_Alive(nint inTS){ return NIndirectObject._get_Alive(inTS);}

		[DllImport("ImageGlueCE7.dll",EntryPoint="NThing_get_Type",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)] static extern int _get_Type(nint inTS);
		[SecurityPermission(SecurityAction.Assert,UnmanagedCode=true)]		public static int get_Type(nint inTS){ return NIndirectObject._get_Type(inTS);}

		[DllImport("ImageGlueCE7.dll",EntryPoint="NThing_get_Hash",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)] static extern int _get_Hash(nint inTS);
		[SecurityPermission(SecurityAction.Assert,UnmanagedCode=true)]		public static int get_Hash(nint inTS){ return NIndirectObject._get_Hash(inTS);}

		/// <summary>
		/// The atom travels as nint in both directions, so get_Atom and set_Atom pass the
		/// pointer-sized value through intact in both 32-bit and 64-bit processes.
		/// </summary>
		[DllImport("ImageGlueCE7.dll",EntryPoint="NThing_get_Atom",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)] static extern nint _get_Atom(nint inTS);
		[SecurityPermission(SecurityAction.Assert,UnmanagedCode=true)]		public static nint get_Atom(nint inTS){ return NIndirectObject._get_Atom(inTS);}

		[DllImport("ImageGlueCE7.dll",EntryPoint="NThing_set_Atom",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)] static extern void _set_Atom(nint inTS, nint inAtom);
		[SecurityPermission(SecurityAction.Assert,UnmanagedCode=true)]		public static void set_Atom(nint inTS, nint inAtom){ NIndirectObject._set_Atom(inTS,inAtom);}

		/// <summary>
		/// The property accessors address a value by the pair (inType, inIndex). Both integers are
		/// forwarded unchanged, and their meaning lies wholly with the native side.
		/// </summary>
		[DllImport("ImageGlueCE7.dll",EntryPoint="NThing_get_PropInt32",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)] static extern int _get_PropInt32(nint inTS, int inType, int inIndex);
		[SecurityPermission(SecurityAction.Assert,UnmanagedCode=true)]		public static int get_PropInt32(nint inTS, int inType, int inIndex){ return NIndirectObject._get_PropInt32(inTS,inType,inIndex);}

		[DllImport("ImageGlueCE7.dll",EntryPoint="NThing_set_PropInt32",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)] static extern void _set_PropInt32(nint inTS, int inType, int inIndex, int inVal);
		[SecurityPermission(SecurityAction.Assert,UnmanagedCode=true)]		public static void set_PropInt32(nint inTS, int inType, int inIndex, int inVal){ NIndirectObject._set_PropInt32(inTS,inType,inIndex,inVal);}

		/// <summary>
		/// Because the return is marshaled as BStr, the interop layer copies the native BSTR into a
		/// new managed string and frees the BSTR. Callers get an ordinary string and own no native
		/// memory from this call.
		/// </summary>
		[DllImport("ImageGlueCE7.dll",EntryPoint="NThing_get_PropString",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)][return: MarshalAs(UnmanagedType.BStr)] static extern string _get_PropString(nint inTS, int inType, int inIndex);
		[SecurityPermission(SecurityAction.Assert,UnmanagedCode=true)]		public static string get_PropString(nint inTS, int inType, int inIndex){ return NIndirectObject._get_PropString(inTS,inType,inIndex);}

		/// <summary>
		/// inVal goes out as a UTF-16 pointer that is valid only for the duration of the call, and
		/// a null string goes out as a null pointer.
		/// </summary>
		[DllImport("ImageGlueCE7.dll",EntryPoint="NThing_set_PropString",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)] static extern void _set_PropString(nint inTS, int inType, int inIndex, string inVal);
		[SecurityPermission(SecurityAction.Assert,UnmanagedCode=true)]		public static void set_PropString(nint inTS, int inType, int inIndex, string inVal){ NIndirectObject._set_PropString(inTS,inType,inIndex,inVal);}

		/// <summary>
		/// Only a pointer and a count come back, and no bytes are copied into managed memory here.
		/// A caller wanting the data copies it itself, for example with Marshal.Copy using outLen
		/// as the length.
		/// </summary>
		[DllImport("ImageGlueCE7.dll",EntryPoint="NThing_get_PropData",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)] static extern void _get_PropData(nint inTS, int inType, int inIndex, out nint outData, out int outLen);
		[SecurityPermission(SecurityAction.Assert,UnmanagedCode=true)]		public static void get_PropData(nint inTS, int inType, int inIndex, out nint outData, out int outLen){ NIndirectObject._get_PropData(inTS,inType,inIndex,out outData,out outLen);}

		/// <summary>
		/// inData is already a raw pointer, so the marshaler neither copies nor pins anything. The
		/// memory it points to must stay valid, with at least inLen bytes, until the call returns.
		/// </summary>
		[DllImport("ImageGlueCE7.dll",EntryPoint="NThing_set_PropData",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)] static extern void _set_PropData(nint inTS, int inType, int inIndex, nint inData, int inLen);
		[SecurityPermission(SecurityAction.Assert,UnmanagedCode=true)]		public static void set_PropData(nint inTS, int inType, int inIndex, nint inData, int inLen){ NIndirectObject._set_PropData(inTS,inType,inIndex,inData,inLen);}

		/// <summary>
		/// inType and inIndex are forwarded like the property selectors, with inFlags and the
		/// inParams string passed as-is. The BStr result is copied to a managed string and freed,
		/// as for get_PropString.
		/// </summary>
		[DllImport("ImageGlueCE7.dll",EntryPoint="NThing_InvokeMethod",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)][return: MarshalAs(UnmanagedType.BStr)] static extern string _InvokeMethod(nint inTS, int inType, int inIndex, int inFlags, string inParams);
		[SecurityPermission(SecurityAction.Assert,UnmanagedCode=true)]		public static string InvokeMethod(nint inTS, int inType, int inIndex, int inFlags, string inParams){ return NIndirectObject._InvokeMethod(inTS,inType,inIndex,inFlags,inParams);}

		/// <summary>
		/// Receives only a pointer, with no length and no owner handle alongside it.
		/// </summary>
		[DllImport("ImageGlueCE7.dll",EntryPoint="NThing_FreeData",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)] static extern void _FreeData(nint inData);
		[SecurityPermission(SecurityAction.Assert,UnmanagedCode=true)]		public static void FreeData(nint inData){ NIndirectObject._FreeData(inData);}

		/// <summary>
		/// contentSink is an interface parameter, so default marshaling hands the native side a COM
		/// interface pointer for it. render is a separate nint forwarded unchanged, and the BStr
		/// result comes back as a managed string.
		/// </summary>
		[DllImport("ImageGlueCE7.dll",EntryPoint="NThing_EnumeratePageContent",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)][return: MarshalAs(UnmanagedType.BStr)] static extern string _EnumeratePageContent(nint inTS, IPageContentSink contentSink, nint render);
		[SecurityPermission(SecurityAction.Assert,UnmanagedCode=true)]		public static string EnumeratePageContent(nint inTS, IPageContentSink contentSink, nint render){ return NIndirectObject._EnumeratePageContent(inTS,contentSink,render);}

		/// <summary>
		/// The bool return uses default P/Invoke marshaling: a four-byte Win32 BOOL where any
		/// nonzero value reads as true, unlike the one-byte return of CallWithPageContentDelegate.
		/// outData and outSize describe native memory that is not copied here.
		/// </summary>
		[DllImport("ImageGlueCE7.dll",EntryPoint="NThing_GetStreamRawData",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)] static extern bool _GetStreamRawData(nint inTS, out nint outData, out uint outSize);
		[SecurityPermission(SecurityAction.Assert,UnmanagedCode=true)]		public static bool GetStreamRawData(nint inTS, out nint outData, out uint outSize){ return NIndirectObject._GetStreamRawData(inTS,out outData,out outSize);}

		/// <summary>
		/// Takes only the handle, and does nothing to a pointer the caller may already hold from
		/// GetStreamRawData.
		/// </summary>
		[DllImport("ImageGlueCE7.dll",EntryPoint="NThing_ClearStreamRawData",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)] static extern void _ClearStreamRawData(nint inTS);
		[SecurityPermission(SecurityAction.Assert,UnmanagedCode=true)]		public static void ClearStreamRawData(nint inTS){ NIndirectObject._ClearStreamRawData(inTS);}

		/// <summary>
		/// Returns an nint. GetColorPipe and DeleteColorPipeMap both take an inPipeMap handle
		/// together with inTS.
		/// </summary>
		[DllImport("ImageGlueCE7.dll",EntryPoint="NThing_NewColorPipeMap",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)] static extern nint _NewColorPipeMap(nint inTS);
		[SecurityPermission(SecurityAction.Assert,UnmanagedCode=true)]		public static nint NewColorPipeMap(nint inTS){ return NIndirectObject._NewColorPipeMap(inTS);}

		[DllImport("ImageGlueCE7.dll",EntryPoint="NThing_DeleteColorPipeMap",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)] static extern void _DeleteColorPipeMap(nint inTS, nint inPipeMap);
		[SecurityPermission(SecurityAction.Assert,UnmanagedCode=true)]		public static void DeleteColorPipeMap(nint inTS, nint inPipeMap){ NIndirectObject._DeleteColorPipeMap(inTS,inPipeMap);}

		/// <summary>
		/// Flags, rendering intent and both color-space handles are forwarded unchanged, and the
		/// nint result is passed back without a check.
		/// </summary>
		[DllImport("ImageGlueCE7.dll",EntryPoint="NThing_GetColorPipe",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)] static extern nint _GetColorPipe(nint inTS, nint inPipeMap, int inFlags, int inRenderingIntent, nint inSrcColorSpace, nint inDestColorSpace);
		[SecurityPermission(SecurityAction.Assert,UnmanagedCode=true)]		public static nint GetColorPipe(nint inTS, nint inPipeMap, int inFlags, int inRenderingIntent, nint inSrcColorSpace, nint inDestColorSpace){ return NIndirectObject._GetColorPipe(inTS,inPipeMap,inFlags,inRenderingIntent,inSrcColorSpace,inDestColorSpace);}

		/// <summary>
		/// Both double arrays are blittable, so the marshaler pins them and passes pointers to
		/// their first elements. Writes into outColor therefore land directly in the managed array.
		/// The native side receives no array lengths, so inComps and inSize are the only bounds it
		/// gets.
		/// </summary>
		[DllImport("ImageGlueCE7.dll",EntryPoint="NThing_ConvertColor",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)] static extern int _ConvertColor(nint inTS, nint inPipe, double[] inColor, int inComps, double[] outColor, int inSize);
		[SecurityPermission(SecurityAction.Assert,UnmanagedCode=true)]		public static int ConvertColor(nint inTS, nint inPipe, double[] inColor, int inComps, double[] outColor, int inSize){ return NIndirectObject._ConvertColor(inTS,inPipe,inColor,inComps,outColor,inSize);}

		/// <summary>
		/// Three values come back through out parameters. outName arrives as a BSTR that the
		/// marshaler converts to a managed string and frees.
		/// </summary>
		[DllImport("ImageGlueCE7.dll",EntryPoint="NThing_GetFontInfo",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)] static extern void _GetFontInfo(nint inTS, nint inFontObj, nint inFontAtom, int inFlags, out int outFlags, out int outWeight, [MarshalAs(UnmanagedType.BStr)] out string outName);
		[SecurityPermission(SecurityAction.Assert,UnmanagedCode=true)]		public static void GetFontInfo(nint inTS, nint inFontObj, nint inFontAtom, int inFlags, out int outFlags, out int outWeight, [MarshalAs(UnmanagedType.BStr)] out string outName){ NIndirectObject._GetFontInfo(inTS,inFontObj,inFontAtom,inFlags,out outFlags,out outWeight,out outName);}

		/// <summary>
		/// Returns an nint. DeleteFontDecoder later takes such a decoder handle together with inTS,
		/// in the same shape as the color-pipe map calls.
		/// </summary>
		[DllImport("ImageGlueCE7.dll",EntryPoint="NThing_NewFontDecoder",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)] static extern nint _NewFontDecoder(nint inTS);
		[SecurityPermission(SecurityAction.Assert,UnmanagedCode=true)]		public static nint NewFontDecoder(nint inTS){ return NIndirectObject._NewFontDecoder(inTS);}

		[DllImport("ImageGlueCE7.dll",EntryPoint="NThing_DeleteFontDecoder",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)] static extern void _DeleteFontDecoder(nint inTS, nint inFontDecoder);
		[SecurityPermission(SecurityAction.Assert,UnmanagedCode=true)]		public static void DeleteFontDecoder(nint inTS, nint inFontDecoder){ NIndirectObject._DeleteFontDecoder(inTS,inFontDecoder);}

		/// <summary>
		/// inFontName is passed as a pointer to its first byte with no length beside it. inText
		/// goes out as UTF-16 with an explicit inLen. The result comes back as a native pointer and
		/// length, not copied into managed memory.
		/// </summary>
		[DllImport("ImageGlueCE7.dll",EntryPoint="NThing_ToFontChar",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)] static extern void _ToFontChar(nint inTS, nint inFontDecoder, byte[] inFontName, nint inFontObj, nint inFontAtom, string inText, int inLen, out nint outFontText, out int outLen);
		[SecurityPermission(SecurityAction.Assert,UnmanagedCode=true)]		public static void ToFontChar(nint inTS, nint inFontDecoder, byte[] inFontName, nint inFontObj, nint inFontAtom, string inText, int inLen, out nint outFontText, out int outLen){ NIndirectObject._ToFontChar(inTS,inFontDecoder,inFontName,inFontObj,inFontAtom,inText,inLen,out outFontText,out outLen);}

		/// <summary>
		/// With CharSet.Unicode, outCh is marshaled as a two-byte UTF-16 code unit, and outIsSpace
		/// by default as a four-byte BOOL. Only the extern's BStr attribute governs how outStr is
		/// marshaled; on the managed wrapper it would have no effect. outPath is returned as a raw
		/// pointer.
		/// </summary>
		[DllImport("ImageGlueCE7.dll",EntryPoint="NThing_GetGlyph",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)] static extern int _GetGlyph(nint inTS, nint inFontDecoder, byte[] inFontName, nint inFontObj, nint inFontAtom, uint inFontCh, out char outCh, [MarshalAs(UnmanagedType.BStr)] out string outStr, out bool outIsSpace, out nint outPath);
		[SecurityPermission(SecurityAction.Assert,UnmanagedCode=true)]		public static int GetGlyph(nint inTS, nint inFontDecoder, byte[] inFontName, nint inFontObj, nint inFontAtom, uint inFontCh, out char outCh, out string outStr, out bool outIsSpace, out nint outPath){ return NIndirectObject._GetGlyph(inTS,inFontDecoder,inFontName,inFontObj,inFontAtom,inFontCh,out outCh,out outStr,out outIsSpace,out outPath);}

		/// <summary>
		/// The page-box getters share one shape. rect is a caller-supplied pointer forwarded
		/// unchanged, and the four-byte BOOL is the wrapper's only return value.
		/// </summary>
		[DllImport("ImageGlueCE7.dll",EntryPoint="NThing_get_MediaBox",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)] static extern bool _get_MediaBox(nint inTS, nint rect);
		[SecurityPermission(SecurityAction.Assert,UnmanagedCode=true)]		public static bool get_MediaBox(nint inTS, nint rect){ return NIndirectObject._get_MediaBox(inTS,rect);}

		[DllImport("ImageGlueCE7.dll",EntryPoint="NThing_get_CropBox",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)] static extern bool _get_CropBox(nint inTS, nint rect);
		[SecurityPermission(SecurityAction.Assert,UnmanagedCode=true)]		public static bool get_CropBox(nint inTS, nint rect){ return NIndirectObject._get_CropBox(inTS,rect);}

		[DllImport("ImageGlueCE7.dll",EntryPoint="NThing_get_TrimBox",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)] static extern bool _get_TrimBox(nint inTS, nint rect);
		[SecurityPermission(SecurityAction.Assert,UnmanagedCode=true)]		public static bool get_TrimBox(nint inTS, nint rect){ return NIndirectObject._get_TrimBox(inTS,rect);}

		[DllImport("ImageGlueCE7.dll",EntryPoint="NThing_get_ArtBox",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)] static extern bool _get_ArtBox(nint inTS, nint rect);
		[SecurityPermission(SecurityAction.Assert,UnmanagedCode=true)]		public static bool get_ArtBox(nint inTS, nint rect){ return NIndirectObject._get_ArtBox(inTS,rect);}

		[DllImport("ImageGlueCE7.dll",EntryPoint="NThing_get_BleedBox",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)] static extern bool _get_BleedBox(nint inTS, nint rect);
		[SecurityPermission(SecurityAction.Assert,UnmanagedCode=true)]		public static bool get_BleedBox(nint inTS, nint rect){ return NIndirectObject._get_BleedBox(inTS,rect);}

		/// <summary>
		/// The value comes back as a plain double in the return value, with nothing passed through
		/// pointers.
		/// </summary>
		[DllImport("ImageGlueCE7.dll",EntryPoint="NThing_get_UserUnit",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)] static extern double _get_UserUnit(nint inTS);
		[SecurityPermission(SecurityAction.Assert,UnmanagedCode=true)]		public static double get_UserUnit(nint inTS){ return NIndirectObject._get_UserUnit(inTS);}

		/// <summary>
		/// Returns an nint. The rendering calls below each take a separate nint named inRenOpts.
		/// </summary>
		[DllImport("ImageGlueCE7.dll",EntryPoint="NThing_RenderInit",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)] static extern nint _RenderInit(nint inTS);
		[SecurityPermission(SecurityAction.Assert,UnmanagedCode=true)]		public static nint RenderInit(nint inTS){ return NIndirectObject._RenderInit(inTS);}

		/// <summary>
		/// The first argument is inRenOpts rather than an object handle like inTS, and the second
		/// is another nint named inRef.
		/// </summary>
		[DllImport("ImageGlueCE7.dll",EntryPoint="NThing_RenderDelete",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)] static extern void _RenderDelete(nint inRenOpts, nint inRef);
		[SecurityPermission(SecurityAction.Assert,UnmanagedCode=true)]		public static void RenderDelete(nint inRenOpts, nint inRef){ NIndirectObject._RenderDelete(inRenOpts,inRef);}

		/// <summary>
		/// path is marshaled explicitly as a BSTR, unlike the other strings in this class, which go
		/// out as plain UTF-16 pointers. The BStr result is converted and freed by the marshaler.
		/// </summary>
		[DllImport("ImageGlueCE7.dll",EntryPoint="NThing_RenderSave",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)][return: MarshalAs(UnmanagedType.BStr)] static extern string _RenderSave(nint inTS, [MarshalAs(UnmanagedType.BStr)] string path, nint inRenOpts);
		[SecurityPermission(SecurityAction.Assert,UnmanagedCode=true)]		public static string RenderSave(nint inTS, string path, nint inRenOpts){ return NIndirectObject._RenderSave(inTS,path,inRenOpts);}

		/// <summary>
		/// Besides the BStr result, three values come back: a length, a data pointer and outRef.
		/// The data stays in native memory.
		/// </summary>
		[DllImport("ImageGlueCE7.dll",EntryPoint="NThing_RenderData",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)][return: MarshalAs(UnmanagedType.BStr)] static extern string _RenderData(nint inTS, [MarshalAs(UnmanagedType.BStr)] string path, nint inRenOpts, out int outLen, out nint outData, out nint outRef);
		[SecurityPermission(SecurityAction.Assert,UnmanagedCode=true)]		public static string RenderData(nint inTS, string path, nint inRenOpts, out int outLen, out nint outData, out nint outRef){ return NIndirectObject._RenderData(inTS,path,inRenOpts,out outLen,out outData,out outRef);}

		/// <summary>
		/// Its out parameters carry an in prefix but are filled by the call. The pixel format,
		/// width and height it reports appear in the same order among RenderBitmap's parameters.
		/// </summary>
		[DllImport("ImageGlueCE7.dll",EntryPoint="NThing_GetRenderBitmapInfo",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)][return: MarshalAs(UnmanagedType.BStr)] static extern string _GetRenderBitmapInfo(nint inTS, nint inRenOpts, out int inPixelFormat, out int inWidth, out int inHeight);
		[SecurityPermission(SecurityAction.Assert,UnmanagedCode=true)]		public static string GetRenderBitmapInfo(nint inTS, nint inRenOpts, out int inPixelFormat, out int inWidth, out int inHeight){ return NIndirectObject._GetRenderBitmapInfo(inTS,inRenOpts,out inPixelFormat,out inWidth,out inHeight);}

		/// <summary>
		/// The caller supplies the pixel buffer as inScan, together with its format, dimensions and
		/// stride. Nothing here checks that these agree with the buffer's real size.
		/// </summary>
		[DllImport("ImageGlueCE7.dll",EntryPoint="NThing_RenderBitmap",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)][return: MarshalAs(UnmanagedType.BStr)] static extern string _RenderBitmap(nint inTS, [MarshalAs(UnmanagedType.BStr)] string path, nint inRenOpts, int inPixelFormat, int inWidth, int inHeight, int inStride, nint inScan);
		[SecurityPermission(SecurityAction.Assert,UnmanagedCode=true)]		public static string RenderBitmap(nint inTS, string path, nint inRenOpts, int inPixelFormat, int inWidth, int inHeight, int inStride, nint inScan){ return NIndirectObject._RenderBitmap(inTS,path,inRenOpts,inPixelFormat,inWidth,inHeight,inStride,inScan);}

		/// <summary>
		/// Reports its value only through the out int, since the function returns nothing.
		/// </summary>
		[DllImport("ImageGlueCE7.dll",EntryPoint="NThing_get_Vertical",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)] static extern void _get_Vertical(nint inTS, out int vertical);
		[SecurityPermission(SecurityAction.Assert,UnmanagedCode=true)]		public static void get_Vertical(nint inTS, out int vertical){ NIndirectObject._get_Vertical(inTS,out vertical);}
	}

#pragma warning restore IDE1006 // Naming Styles
#pragma warning restore IDE0079 // Remove unnecessary suppression
}
