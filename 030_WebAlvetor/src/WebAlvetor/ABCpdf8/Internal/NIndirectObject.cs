/*
 * Wraps one native object pointer from the ImageGlue7 library and exposes that object's operations
 * as managed calls. Each member checks Product.Uses32Bit and forwards to the matching import in
 * the nested N class, which declares every export twice: once in a 32-bit library and once in a
 * 64-bit library. Handles that come back from native calls are wrapped in small structs such as
 * NAtom, NColorPipeMap, NFontDecoder and NRenderOpts. Later calls take those handles back through
 * their P property, so color, font and render work each follow a create-then-use order.
 * CallWithPageContent matches the CallWithPageContentDelegate signature, whose bool is marshaled
 * as one byte (U1), and it turns a message index plus a data block into a single call on an
 * IPageContentSink.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using WebAlvetor.ABCpdf8;
using WebAlvetor.ABCpdf8.Internal;
using WebAlvetor.ABCpdf8.Internal.Render;
using System.Security;

namespace WebAlvetor.ABCpdf8.Internal
{
	/// <summary>
	/// LayoutKind.Auto lets the runtime arrange the fields and makes the struct itself
	/// non-marshalable. That is acceptable here because every native call receives the raw _p
	/// value, never the struct. The struct is a plain value: each copy carries the same pointer,
	/// and nothing in it tracks or frees the native object.
	/// </summary>
	[StructLayout(LayoutKind.Auto)]
	internal struct NIndirectObject
	{
		// Delegates
		[return: MarshalAsAttribute(UnmanagedType.U1)]
		public delegate bool CallWithPageContentDelegate(IPageContentSink contentSink, int index, IntPtr data, int length);

		// Static methods
		public static void FreeData(IntPtr data)
		{
			// Sends the pointer to NThing_FreeData in whichever library Product.Uses32Bit selects.
			// Every other member makes the same selection, so within one process every call goes
			// to a single library build.
			if (Product.Uses32Bit) N.FreeData_32(data);
			else N.FreeData_64(data);
		}

		// Fields
		IntPtr _p;

		// Constructors
		internal NIndirectObject(IntPtr p) => _p = p;

		// Properties
		public bool IsNull { get => _p == IntPtr.Zero; }
		/// <summary>
		/// Compares against Utilities.MinusOnePtr rather than zero, so a handle can be non-null and
		/// still report this state. IsNull and IsMinusOne are independent checks, and both are
		/// false for an ordinary pointer.
		/// </summary>
		public bool IsMinusOne { get => _p == Utilities.MinusOnePtr; }
		/// <summary>
		/// Only formats the pointer through Utilities.GetAddressString and makes no native call, so
		/// reading it does not touch the object behind _p.
		/// </summary>
		public string AddressString { get => Utilities.GetAddressString(_p); }
		/// <summary>
		/// Internal accessor for the raw pointer. Inside this struct the methods read _p directly,
		/// including fontObj._p on another instance, because private fields are visible across
		/// instances of the same type.
		/// </summary>
		internal IntPtr P { get => _p; }

		// Equality
		public override bool Equals(object obj) => obj is NIndirectObject && this == (NIndirectObject)obj;
		/// <summary>
		/// Hashes only the pointer, which keeps it consistent with ==: two wrappers around the same
		/// address hash alike. The Hash property below is a separate value computed by the native
		/// library.
		/// </summary>
		public override int GetHashCode() => _p.GetHashCode();
		/// <summary>
		/// Identity here is pointer equality. Two wrappers built from one IntPtr are equal, while a
		/// handle obtained separately, for example from Clone, compares unequal unless the library
		/// returns the same address.
		/// </summary>
		public static bool operator ==(NIndirectObject v0, NIndirectObject v1) => v0._p == v1._p;
		/// <summary>
		/// Kept as the exact negation of ==, so Equals, == and != always agree.
		/// </summary>
		public static bool operator !=(NIndirectObject v0, NIndirectObject v1) => v0._p != v1._p;

		/// <summary>
		/// Creates a native object from text. ManagedInvoke.Data goes in as the first native
		/// argument, and the string crosses as UTF-16 because the import declares CharSet.Unicode.
		/// </summary>
		public static NIndirectObject NewFromString(string val)
		{
			IntPtr ret = Product.Uses32Bit ? N.NewFromString_32(ManagedInvoke.Data, val) : N.NewFromString_64(ManagedInvoke.Data, val);
			// Whatever pointer the library returns, zero included, is wrapped without a check. A
			// caller that needs to detect failure has to test IsNull or IsMinusOne on the result.
			return new NIndirectObject(ret);
		}

		/// <summary>
		/// Same creation path as NewFromString, but from an integer type code. The valid code
		/// values belong to the native library and are not checked on the managed side.
		/// </summary>
		public static NIndirectObject NewFromTypeCode(int type)
		{
			// ManagedInvoke.Data is passed here exactly as in NewFromString, so both factories
			// hand the library the same value alongside their input.
			IntPtr ret = Product.Uses32Bit ? N.NewFromTypeCode_32(ManagedInvoke.Data, type) : N.NewFromTypeCode_64(ManagedInvoke.Data, type);
			return new NIndirectObject(ret);
		}

		/// <summary>
		/// Releases the native object but does not clear _p. This wrapper and every copy of it keep
		/// the old address, and IsNull stays false afterwards, so this struct alone cannot tell a
		/// deleted handle from a live one.
		/// </summary>
		public void Delete()
		{
			if (Product.Uses32Bit) N.Delete_32(_p);
			else N.Delete_64(_p);
		}

		public IntPtr UnwrappedObject
		{
			// Returns the native result as a bare IntPtr rather than wrapping it in an N-prefixed
			// struct, unlike the factory-style members.
			get => Product.Uses32Bit ? N.get_UnwrappedObject_32(_p) : N.get_UnwrappedObject_64(_p);
		}

		/// <summary>
		/// Returns a new wrapper around the pointer the library hands back. Whether it equals the
		/// source depends only on whether that pointer differs from _p.
		/// </summary>
		public NIndirectObject Clone()
		{
			IntPtr ret = Product.Uses32Bit ? N.Clone_32(_p) : N.Clone_64(_p);
			return new NIndirectObject(ret);
		}

		/// <summary>
		/// Each read is a fresh native call; the struct caches nothing, so repeated reads reflect
		/// the library's current state.
		/// </summary>
		public int ID
		{
			get => Product.Uses32Bit ? N.get_ID_32(_p) : N.get_ID_64(_p);
		}

		/// <summary>
		/// Fetched on every access like ID; no value is stored in the wrapper.
		/// </summary>
		public int Gen
		{
			get => Product.Uses32Bit ? N.get_Gen_32(_p) : N.get_Gen_64(_p);
		}

		public int Version
		{
			get => Product.Uses32Bit ? N.get_Version_32(_p) : N.get_Version_64(_p);
			// The setter forwards the int unchanged. No range or sign check is made before the
			// native call.
			set { if (Product.Uses32Bit) N.set_Version_32(_p, value); else N.set_Version_64(_p, value); }
		}

		/// <summary>
		/// Uses ref rather than out, so the caller's current values are sent to the native function
		/// and stay as they were if it writes nothing. The bool comes back as a 4-byte Win32 BOOL,
		/// the default for bool in a DllImport without MarshalAs.
		/// </summary>
		public bool get_AdbeExtLevel(ref int outBaseVers, ref int outExtLevel)
		{
			return Product.Uses32Bit ? N.get_AdbeExtLevel_32(_p, ref outBaseVers, ref outExtLevel) : N.get_AdbeExtLevel_64(_p, ref outBaseVers, ref outExtLevel);
		}

		/// <summary>
		/// Writes both numbers in one native call, the setter counterpart of get_AdbeExtLevel.
		/// </summary>
		public void set_AdbeExtLevel(int baseVers, int extLevel)
		{
			if (Product.Uses32Bit) N.set_AdbeExtLevel_32(_p, baseVers, extLevel);
			else N.set_AdbeExtLevel_64(_p, baseVers, extLevel);
		}

		/// <summary>
		/// Returned as an int rather than a bool. Its values are whatever the library defines, and
		/// no conversion is done here.
		/// </summary>
		public int Alive
		{
			get => Product.Uses32Bit ? N.get_Alive_32(_p) : N.get_Alive_64(_p);
		}

		public int Type
		{
			get => Product.Uses32Bit ? N.get_Type_32(_p) : N.get_Type_64(_p);
		}

		/// <summary>
		/// This is the library's own hash, fetched by a native call. It is independent of
		/// GetHashCode, which hashes only the pointer.
		/// </summary>
		public int Hash
		{
			get => Product.Uses32Bit ? N.get_Hash_32(_p) : N.get_Hash_64(_p);
		}

		public NAtom get_Atom()
		{
			// The atom pointer is wrapped in NAtom with no check, so a zero result is still
			// returned as an NAtom.
			IntPtr ret = Product.Uses32Bit ? N.get_Atom_32(_p) : N.get_Atom_64(_p);
			return new NAtom(ret);
		}

		public void set_Atom(NAtom atom)
		{
			// Only atom.P crosses the boundary; the NAtom struct itself is not marshaled.
			if (Product.Uses32Bit) N.set_Atom_32(_p, atom.P);
			else N.set_Atom_64(_p, atom.P);
		}

		/// <summary>
		/// Properties are addressed by a (type, index) pair that the native library interprets. The
		/// Int32, String and Data getters and setters all use the same addressing, so one pair
		/// names one property slot.
		/// </summary>
		public int get_PropInt32(int type, int index)
		{
			return Product.Uses32Bit ? N.get_PropInt32_32(_p, type, index) : N.get_PropInt32_64(_p, type, index);
		}

		public void set_PropInt32(int type, int index, int val)
		{
			if (Product.Uses32Bit) N.set_PropInt32_32(_p, type, index, val);
			else N.set_PropInt32_64(_p, type, index, val);
		}

		public string get_PropString(int type, int index)
		{
			// The import declares a BSTR return, so the marshaler builds a managed string from it
			// and frees the native BSTR after the call.
			return Product.Uses32Bit ? N.get_PropString_32(_p, type, index) : N.get_PropString_64(_p, type, index);
		}

		public void set_PropString(int type, int index, string val)
		{
			// val crosses as a UTF-16 string under the default in-only marshaling, so the native
			// side receives a copy and any change it makes there is not seen by the caller.
			if (Product.Uses32Bit) N.set_PropString_32(_p, type, index, val);
			else N.set_PropString_64(_p, type, index, val);
		}

		/// <summary>
		/// No managed copy is made: outData points at native memory of outLen bytes. A caller can
		/// copy it out, for example with Marshal.Copy(outData, buffer, 0, outLen) into a byte array
		/// of outLen bytes.
		/// </summary>
		public void get_PropData(int type, int index, out IntPtr outData, out int outLen)
		{
			if (Product.Uses32Bit) N.get_PropData_32(_p, type, index, out outData, out outLen);
			else N.get_PropData_64(_p, type, index, out outData, out outLen);
		}

		/// <summary>
		/// len is passed separately from the array, and nothing here checks it against data.Length.
		/// The caller has to keep the two in step.
		/// </summary>
		public void set_PropData(int type, int index, byte[] data, int len)
		{
			if (Product.Uses32Bit) N.set_PropData_32(_p, type, index, data, len);
			else N.set_PropData_64(_p, type, index, data, len);
		}

		/// <summary>
		/// Binds to the same native export as the byte[] overload but passes a pointer the caller
		/// already holds, so no managed array has to exist.
		/// </summary>
		public void set_PropData(int type, int index, IntPtr data, int len)
		{
			if (Product.Uses32Bit) N.set_PropData_32(_p, type, index, data, len);
			else N.set_PropData_64(_p, type, index, data, len);
		}

		/// <summary>
		/// General-purpose native call selected by type and index, with flags and a parameter
		/// string. The result string is marshaled from a BSTR.
		/// </summary>
		public string InvokeMethod(int type, int index, int flags, string parameters)
			=> Product.Uses32Bit ? N.InvokeMethod_32(_p, type, index, flags, parameters) : N.InvokeMethod_64(_p, type, index, flags, parameters);

		/// <summary>
		/// The sink is passed as an interface, which the marshaler exposes to native code as a COM
		/// interface pointer. render.P supplies the render handle, and the string result comes from
		/// a BSTR.
		/// </summary>
		public string EnumeratePageContent(IPageContentSink contentSink, NRender render, int flags)
			=> Product.Uses32Bit ? N.EnumeratePageContent_32(_p, contentSink, render.P, flags) : N.EnumeratePageContent_64(_p, contentSink, render.P, flags);

		/// <summary>
		/// outSize is an unsigned 32-bit count, unlike the int length from get_PropData. The bool
		/// result travels as a 4-byte BOOL.
		/// </summary>
		public bool GetStreamRawData(out IntPtr outData, out uint outSize)
		{
			return Product.Uses32Bit ? N.GetStreamRawData_32(_p, out outData, out outSize) : N.GetStreamRawData_64(_p, out outData, out outSize);
		}

		/// <summary>
		/// Returns nothing and has no outputs, so whether any raw data was present to clear is not
		/// reported.
		/// </summary>
		public void ClearStreamRawData()
		{
			if (Product.Uses32Bit) N.ClearStreamRawData_32(_p);
			else N.ClearStreamRawData_64(_p);
		}

		/// <summary>
		/// Starts the color sequence: the map created here goes into GetColorPipe, the pipe from
		/// that goes into ConvertColor, and DeleteColorPipeMap takes the map pointer back.
		/// </summary>
		public NColorPipeMap NewColorPipeMap()
		{
			IntPtr ret = Product.Uses32Bit ? N.NewColorPipeMap_32(_p) : N.NewColorPipeMap_64(_p);
			return new NColorPipeMap(ret);
		}

		public void DeleteColorPipeMap(NColorPipeMap pipeMap)
		{
			// Only pipeMap.P is passed. The NColorPipeMap value the caller holds keeps its pointer
			// after this call.
			if (Product.Uses32Bit) N.DeleteColorPipeMap_32(_p, pipeMap.P);
			else N.DeleteColorPipeMap_64(_p, pipeMap.P);
		}

		/// <summary>
		/// Looks up a pipe in the map for a source and destination color space, both given as
		/// atoms, together with flags and a rendering intent. Only the inner pointers of pipeMap
		/// and the two atoms are passed.
		/// </summary>
		public NColorPipe GetColorPipe(NColorPipeMap pipeMap, int flags, int renderingIntent, NAtom srcColorSpace, NAtom destColorSpace)
		{
			IntPtr ret = Product.Uses32Bit ? N.GetColorPipe_32(_p, pipeMap.P, flags, renderingIntent, srcColorSpace.P, destColorSpace.P) : N.GetColorPipe_64(_p, pipeMap.P, flags, renderingIntent, srcColorSpace.P, destColorSpace.P);
			return new NColorPipe(ret);
		}

		/// <summary>
		/// color holds comps input components, and outColor has room for size values. Both are
		/// blittable double arrays, so the marshaler pins them and native writes to outColor land
		/// directly in the managed array. For example, three inputs into a four-slot buffer pass
		/// comps 3 and size 4.
		/// </summary>
		public int ConvertColor(NColorPipe pipe, double[] color, int comps, double[] outColor, int size)
		{
			return Product.Uses32Bit ? N.ConvertColor_32(_p, pipe.P, color, comps, outColor, size) : N.ConvertColor_64(_p, pipe.P, color, comps, outColor, size);
		}

		/// <summary>
		/// The name arrives as a BSTR that the marshaler turns into a managed string and frees.
		/// fontObj's pointer is read through its private field.
		/// </summary>
		public void GetFontInfo(NIndirectObject fontObj, NAtom fontAtom, int flags, out int outFlags, out int outWeight, out string outName)
		{
			if (Product.Uses32Bit) N.GetFontInfo_32(_p, fontObj._p, fontAtom.P, flags, out outFlags, out outWeight, out outName);
			else N.GetFontInfo_64(_p, fontObj._p, fontAtom.P, flags, out outFlags, out outWeight, out outName);
		}

		/// <summary>
		/// The decoder made here is the first argument of GetFontPropInt32, ToFontChar, GetGlyph,
		/// GetEmbeddedGlyphWidths and GetGlyphNames, and it is released with DeleteFontDecoder on
		/// an object.
		/// </summary>
		public NFontDecoder NewFontDecoder()
		{
			IntPtr ret = Product.Uses32Bit ? N.NewFontDecoder_32(_p) : N.NewFontDecoder_64(_p);
			return new NFontDecoder(ret);
		}

		public void DeleteFontDecoder(NFontDecoder fontDecoder)
		{
			// Only fontDecoder.P is passed. The caller's NFontDecoder keeps its pointer value
			// after this call.
			if (Product.Uses32Bit) N.DeleteFontDecoder_32(_p, fontDecoder.P);
			else N.DeleteFontDecoder_64(_p, fontDecoder.P);
		}

		/// <summary>
		/// Each font call takes the same group of inputs: decoder, font name bytes, font object and
		/// font atom. fontName is passed as a raw byte array with no encoding step here, and the
		/// bool result is a 4-byte BOOL.
		/// </summary>
		public bool GetFontPropInt32(NFontDecoder fontDecoder, byte[] fontName, NIndirectObject fontObj, NAtom fontAtom, int type, int index, int flags, out int outV)
		{
			return Product.Uses32Bit ? N.GetFontPropInt32_32(_p, fontDecoder.P, fontName, fontObj._p, fontAtom.P, type, index, flags, out outV) : N.GetFontPropInt32_64(_p, fontDecoder.P, fontName, fontObj._p, fontAtom.P, type, index, flags, out outV);
		}

		/// <summary>
		/// text goes in as UTF-16 with its length given separately as len. The converted text comes
		/// back as a native pointer and length, not as a managed string.
		/// </summary>
		public bool ToFontChar(NFontDecoder fontDecoder, byte[] fontName, NIndirectObject fontObj, NAtom fontAtom, string text, int len, out IntPtr outFontText, out int outLen)
		{
			return Product.Uses32Bit ? N.ToFontChar_32(_p, fontDecoder.P, fontName, fontObj._p, fontAtom.P, text, len, out outFontText, out outLen) : N.ToFontChar_64(_p, fontDecoder.P, fontName, fontObj._p, fontAtom.P, text, len, out outFontText, out outLen);
		}

		/// <summary>
		/// outCh is a 2-byte UTF-16 char under CharSet.Unicode, outStr is built from a BSTR,
		/// outIsSpace travels as a 4-byte BOOL, and outPath is a raw native pointer.
		/// </summary>
		public int GetGlyph(NFontDecoder fontDecoder, byte[] fontName, NIndirectObject fontObj, NAtom fontAtom, uint fontCh, out char outCh, out string outStr, out bool outIsSpace, out IntPtr outPath)
		{
			return Product.Uses32Bit ? N.GetGlyph_32(_p, fontDecoder.P, fontName, fontObj._p, fontAtom.P, fontCh, out outCh, out outStr, out outIsSpace, out outPath) : N.GetGlyph_64(_p, fontDecoder.P, fontName, fontObj._p, fontAtom.P, fontCh, out outCh, out outStr, out outIsSpace, out outPath);
		}
		/// <summary>
		/// fontChIntervals carries intervalCount intervals in a uint array, and results arrive
		/// through callback. The marshaler keeps the delegate reachable only while this call runs.
		/// </summary>
		public int GetEmbeddedGlyphWidths(NFontDecoder fontDecoder, byte[] fontName, NIndirectObject fontObj, NAtom fontAtom, int flags, uint[] fontChIntervals, int intervalCount, OperationCallbackDelegate callback)
		{
			return Product.Uses32Bit ? N.GetEmbeddedGlyphWidths_32(_p, fontDecoder.P, fontName, fontObj._p, fontAtom.P, flags, fontChIntervals, intervalCount, callback) : N.GetEmbeddedGlyphWidths_64(_p, fontDecoder.P, fontName, fontObj._p, fontAtom.P, flags, fontChIntervals, intervalCount, callback);
		}

		/// <summary>
		/// The character range is sent as two unsigned values, firstCh and lastCh. Names come back
		/// through the callback, under the same delegate lifetime as GetEmbeddedGlyphWidths.
		/// </summary>
		public int GetGlyphNames(NFontDecoder fontDecoder, byte[] fontName, NIndirectObject fontObj, NAtom fontAtom, uint firstCh, uint lastCh, OperationCallbackDelegate callback)
		{
			return Product.Uses32Bit ? N.GetGlyphNames_32(_p, fontDecoder.P, fontName, fontObj._p, fontAtom.P, firstCh, lastCh, callback) : N.GetGlyphNames_64(_p, fontDecoder.P, fontName, fontObj._p, fontAtom.P, firstCh, lastCh, callback);
		}

		/// <summary>
		/// The five box getters share one shape: the native function receives outRect.P and writes
		/// into the rectangle memory behind it, so the caller's NRect sees the result. The bool
		/// result is a 4-byte BOOL.
		/// </summary>
		public bool get_MediaBox(NRect outRect)
		{
			return Product.Uses32Bit ? N.get_MediaBox_32(_p, outRect.P) : N.get_MediaBox_64(_p, outRect.P);
		}

		public bool get_CropBox(NRect outRect)
		{
			return Product.Uses32Bit ? N.get_CropBox_32(_p, outRect.P) : N.get_CropBox_64(_p, outRect.P);
		}

		public bool get_TrimBox(NRect outRect)
		{
			return Product.Uses32Bit ? N.get_TrimBox_32(_p, outRect.P) : N.get_TrimBox_64(_p, outRect.P);
		}

		public bool get_ArtBox(NRect outRect)
		{
			return Product.Uses32Bit ? N.get_ArtBox_32(_p, outRect.P) : N.get_ArtBox_64(_p, outRect.P);
		}

		public bool get_BleedBox(NRect outRect)
		{
			return Product.Uses32Bit ? N.get_BleedBox_32(_p, outRect.P) : N.get_BleedBox_64(_p, outRect.P);
		}

		/// <summary>
		/// A double read fresh on each access. No default or fallback value is applied on the
		/// managed side.
		/// </summary>
		public double UserUnit
		{
			get => Product.Uses32Bit ? N.get_UserUnit_32(_p) : N.get_UserUnit_64(_p);
		}

		/// <summary>
		/// Starts the render sequence. The returned NRenderOpts is an argument to RenderSave,
		/// RenderData, GetRenderBitmapInfo and RenderBitmap, so it has to be obtained first.
		/// </summary>
		public NRenderOpts RenderInit()
		{
			IntPtr ret = Product.Uses32Bit ? N.RenderInit_32(_p) : N.RenderInit_64(_p);
			return new NRenderOpts(ret);
		}

		public string RenderSave(string parameters, NRenderOpts renderOpts)
		{
			// parameters goes to native code as UTF-16, and the result string is built from a
			// returned BSTR.
			return Product.Uses32Bit ? N.RenderSave_32(_p, parameters, renderOpts.P) : N.RenderSave_64(_p, parameters, renderOpts.P);
		}

		public string RenderData(string parameters, NRenderOpts renderOpts, out int outLen, out IntPtr outData, out NRenderRef outRef)
		{
			// The native call writes straight into outRef._p, so the NRenderRef wrapper is filled
			// without an intermediate local. outData and outLen describe a native memory block.
			return Product.Uses32Bit ? N.RenderData_32(_p, parameters, renderOpts.P, out outLen, out outData, out outRef._p) : N.RenderData_64(_p, parameters, renderOpts.P, out outLen, out outData, out outRef._p);
		}

		/// <summary>
		/// Reports pixel format, width and height for the given options. These are three of the
		/// values RenderBitmap takes as input.
		/// </summary>
		public string GetRenderBitmapInfo(NRenderOpts renderOpts, out int outPixelFormat, out int outWidth, out int outHeight)
		{
			return Product.Uses32Bit ? N.GetRenderBitmapInfo_32(_p, renderOpts.P, out outPixelFormat, out outWidth, out outHeight) : N.GetRenderBitmapInfo_64(_p, renderOpts.P, out outPixelFormat, out outWidth, out outHeight);
		}

		/// <summary>
		/// The caller supplies the destination: scan points to the pixel buffer and stride is the
		/// byte step between rows. With a positive stride, the buffer needs at least stride times
		/// height bytes; for example, stride 400 and height 100 need 40,000 bytes.
		/// </summary>
		public string RenderBitmap(string parameters, NRenderOpts renderOpts, int pixelFormat, int width, int height, int stride, IntPtr scan)
		{
			return Product.Uses32Bit ? N.RenderBitmap_32(_p, parameters, renderOpts.P, pixelFormat, width, height, stride, scan) : N.RenderBitmap_64(_p, parameters, renderOpts.P, pixelFormat, width, height, stride, scan);
		}

		/// <summary>
		/// The value is delivered through an out int rather than a return value, and it is whatever
		/// the library writes.
		/// </summary>
		public void get_Vertical(out int outVertical)
		{
			if (Product.Uses32Bit) N.get_Vertical_32(_p, out outVertical);
			else N.get_Vertical_64(_p, out outVertical);
		}

		// Callback helper
		public static bool CallWithPageContent(IPageContentSink contentSink, int index, IntPtr data, int length)
		{
			// Message is built from the raw pointer and length before the try block, so an
			// exception from its constructor is not caught here and propagates to the caller.
			Message coll = new Message(data, length);
			try
			{
				// index selects one of fifteen handlers, 0 through 14, each given the sink. For
				// example, index 3 calls coll.AddPath and returns its bool, while index 15 matches
				// no case and falls through to return false without calling anything.
				switch (index)
				{
					case 0: return coll.StartPage(contentSink);
					case 1: return coll.EndPage(contentSink);
					case 2: return coll.AddText(contentSink);
					case 3: return coll.AddPath(contentSink);
					case 4: return coll.AddBitmap(contentSink);
					case 5: return coll.AddCachedBitmap(contentSink);
					case 6: return coll.AddClip(contentSink);
					case 7: return coll.SaveGS(contentSink);
					case 8: return coll.RestoreGS(contentSink);
					case 9: return coll.SubstituteFont(contentSink);
					case 10: return coll.PaintShade(contentSink);
					case 11: return coll.RefreshColor(contentSink);
					case 12: return coll.PushTransparencyGroup(contentSink);
					case 13: return coll.PopTransparencyGroup(contentSink);
					case 14: return coll.RecycleSoftMask(contentSink);
				}
			}
			catch (Exception) { }
			// Reached for an index outside 0 to 14 and after any exception from a handler, since
			// the empty catch swallows every exception. The caller sees false in both cases and
			// cannot tell them apart.
			return false;
		}

		// Native methods
		[SuppressUnmanagedCodeSecurity]
		static class N
		{
			// NThing
			[DllImport("ImageGlue7-32", EntryPoint = "NThing_FreeData", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern void FreeData_32(IntPtr data);
			/// <summary>
			/// Each 32/64 pair binds one export, named by EntryPoint, in two libraries. Both can be
			/// declared together because P/Invoke loads a library only on the first call into it.
			/// ExactSpelling stops any search for A or W suffixed names, Cdecl sets the convention,
			/// and SetLastError saves the thread's last error for Marshal.GetLastWin32Error. The
			/// class carries SuppressUnmanagedCodeSecurity, which skips the unmanaged-code
			/// permission stack walk on each call.
			/// </summary>
			[DllImport("ImageGlue7-64", EntryPoint = "NThing_FreeData", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern void FreeData_64(IntPtr data);

			/// <summary>
			/// invoke receives ManagedInvoke.Data from the factory methods, and val is sent as a
			/// UTF-16 pointer.
			/// </summary>
			[DllImport("ImageGlue7-32", EntryPoint = "NThing_NewFromString", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern IntPtr NewFromString_32(IntPtr invoke, string val);
			[DllImport("ImageGlue7-64", EntryPoint = "NThing_NewFromString", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern IntPtr NewFromString_64(IntPtr invoke, string val);

			[DllImport("ImageGlue7-32", EntryPoint = "NThing_NewFromTypeCode", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern IntPtr NewFromTypeCode_32(IntPtr invoke, int type);
			[DllImport("ImageGlue7-64", EntryPoint = "NThing_NewFromTypeCode", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern IntPtr NewFromTypeCode_64(IntPtr invoke, int type);

			[DllImport("ImageGlue7-32", EntryPoint = "NThing_Delete", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern void Delete_32(IntPtr thing);
			[DllImport("ImageGlue7-64", EntryPoint = "NThing_Delete", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern void Delete_64(IntPtr thing);

			[DllImport("ImageGlue7-32", EntryPoint = "NThing_get_UnwrappedObject", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern IntPtr get_UnwrappedObject_32(IntPtr thing);
			[DllImport("ImageGlue7-64", EntryPoint = "NThing_get_UnwrappedObject", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern IntPtr get_UnwrappedObject_64(IntPtr thing);

			[DllImport("ImageGlue7-32", EntryPoint = "NThing_Clone", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern IntPtr Clone_32(IntPtr thing);
			[DllImport("ImageGlue7-64", EntryPoint = "NThing_Clone", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern IntPtr Clone_64(IntPtr thing);

			[DllImport("ImageGlue7-32", EntryPoint = "NThing_get_ID", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern int get_ID_32(IntPtr thing);
			[DllImport("ImageGlue7-64", EntryPoint = "NThing_get_ID", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern int get_ID_64(IntPtr thing);

			[DllImport("ImageGlue7-32", EntryPoint = "NThing_get_Gen", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern int get_Gen_32(IntPtr thing);
			[DllImport("ImageGlue7-64", EntryPoint = "NThing_get_Gen", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern int get_Gen_64(IntPtr thing);

			[DllImport("ImageGlue7-32", EntryPoint = "NThing_get_Version", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern int get_Version_32(IntPtr thing);
			[DllImport("ImageGlue7-64", EntryPoint = "NThing_get_Version", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern int get_Version_64(IntPtr thing);

			[DllImport("ImageGlue7-32", EntryPoint = "NThing_set_Version", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern void set_Version_32(IntPtr thing, int vers);
			[DllImport("ImageGlue7-64", EntryPoint = "NThing_set_Version", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern void set_Version_64(IntPtr thing, int vers);

			/// <summary>
			/// Without a MarshalAs on the return, bool is marshaled as a 4-byte BOOL. This differs
			/// from the one-byte U1 return declared on CallWithPageContentDelegate, and each native
			/// side has to use the matching width.
			/// </summary>
			[DllImport("ImageGlue7-32", EntryPoint = "NThing_get_AdbeExtLevel", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern bool get_AdbeExtLevel_32(IntPtr thing, ref int outBaseVers, ref int outExtLevel);
			[DllImport("ImageGlue7-64", EntryPoint = "NThing_get_AdbeExtLevel", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern bool get_AdbeExtLevel_64(IntPtr thing, ref int outBaseVers, ref int outExtLevel);

			[DllImport("ImageGlue7-32", EntryPoint = "NThing_set_AdbeExtLevel", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern void set_AdbeExtLevel_32(IntPtr thing, int baseVers, int extLevel);
			[DllImport("ImageGlue7-64", EntryPoint = "NThing_set_AdbeExtLevel", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern void set_AdbeExtLevel_64(IntPtr thing, int baseVers, int extLevel);

			[DllImport("ImageGlue7-32", EntryPoint = "NThing_get_Alive", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern int get_Alive_32(IntPtr thing);
			[DllImport("ImageGlue7-64", EntryPoint = "NThing_get_Alive", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern int get_Alive_64(IntPtr thing);

			[DllImport("ImageGlue7-32", EntryPoint = "NThing_get_Type", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern int get_Type_32(IntPtr thing);
			[DllImport("ImageGlue7-64", EntryPoint = "NThing_get_Type", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern int get_Type_64(IntPtr thing);

			[DllImport("ImageGlue7-32", EntryPoint = "NThing_get_Hash", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern int get_Hash_32(IntPtr thing);
			[DllImport("ImageGlue7-64", EntryPoint = "NThing_get_Hash", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern int get_Hash_64(IntPtr thing);

			[DllImport("ImageGlue7-32", EntryPoint = "NThing_get_Atom", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern IntPtr get_Atom_32(IntPtr thing);
			[DllImport("ImageGlue7-64", EntryPoint = "NThing_get_Atom", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern IntPtr get_Atom_64(IntPtr thing);

			[DllImport("ImageGlue7-32", EntryPoint = "NThing_set_Atom", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern void set_Atom_32(IntPtr thing, IntPtr atom);
			[DllImport("ImageGlue7-64", EntryPoint = "NThing_set_Atom", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern void set_Atom_64(IntPtr thign, IntPtr atom);

			[DllImport("ImageGlue7-32", EntryPoint = "NThing_get_PropInt32", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern int get_PropInt32_32(IntPtr thing, int type, int index);
			[DllImport("ImageGlue7-64", EntryPoint = "NThing_get_PropInt32", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern int get_PropInt32_64(IntPtr thing, int type, int index);

			[DllImport("ImageGlue7-32", EntryPoint = "NThing_set_PropInt32", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern void set_PropInt32_32(IntPtr thing, int type, int index, int val);
			[DllImport("ImageGlue7-64", EntryPoint = "NThing_set_PropInt32", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern void set_PropInt32_64(IntPtr thing, int type, int index, int val);

			/// <summary>
			/// The BStr return attribute makes the marshaler take ownership of the native BSTR,
			/// copy it into a managed string and free it.
			/// </summary>
			[DllImport("ImageGlue7-32", EntryPoint = "NThing_get_PropString", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] [return: MarshalAs(UnmanagedType.BStr)] public static extern string get_PropString_32(IntPtr thing, int type, int index);
			[DllImport("ImageGlue7-64", EntryPoint = "NThing_get_PropString", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] [return: MarshalAs(UnmanagedType.BStr)] public static extern string get_PropString_64(IntPtr thing, int type, int index);

			[DllImport("ImageGlue7-32", EntryPoint = "NThing_set_PropString", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern void set_PropString_32(IntPtr thing, int type, int index, string val);
			[DllImport("ImageGlue7-64", EntryPoint = "NThing_set_PropString", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern void set_PropString_64(IntPtr thing, int type, int index, string val);

			[DllImport("ImageGlue7-32", EntryPoint = "NThing_get_PropData", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern void get_PropData_32(IntPtr thing, int type, int index, out IntPtr outData, out int outLen);
			[DllImport("ImageGlue7-64", EntryPoint = "NThing_get_PropData", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern void get_PropData_64(IntPtr thing, int type, int index, out IntPtr outData, out int outLen);

			[DllImport("ImageGlue7-32", EntryPoint = "NThing_set_PropData", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern void set_PropData_32(IntPtr thing, int type, int index, byte[] data, int len);
			[DllImport("ImageGlue7-64", EntryPoint = "NThing_set_PropData", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern void set_PropData_64(IntPtr thing, int type, int index, byte[] data, int len);

			/// <summary>
			/// Shares EntryPoint NThing_set_PropData with the byte[] import above. The two differ
			/// only in how data is passed: a pinned managed array there, a raw pointer here.
			/// </summary>
			[DllImport("ImageGlue7-32", EntryPoint = "NThing_set_PropData", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern void set_PropData_32(IntPtr thing, int type, int index, IntPtr data, int len);
			[DllImport("ImageGlue7-64", EntryPoint = "NThing_set_PropData", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern void set_PropData_64(IntPtr thing, int type, int index, IntPtr data, int len);

			[DllImport("ImageGlue7-32", EntryPoint = "NThing_InvokeMethod", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] [return: MarshalAs(UnmanagedType.BStr)] public static extern string InvokeMethod_32(IntPtr thing, int type, int index, int flags, string parameters);
			[DllImport("ImageGlue7-64", EntryPoint = "NThing_InvokeMethod", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] [return: MarshalAs(UnmanagedType.BStr)] public static extern string InvokeMethod_64(IntPtr thing, int type, int index, int flags, string parameters);

			/// <summary>
			/// An interface parameter with no MarshalAs is marshaled as a COM interface pointer for
			/// the managed sink object.
			/// </summary>
			[DllImport("ImageGlue7-32", EntryPoint = "NThing_EnumeratePageContent", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] [return: MarshalAs(UnmanagedType.BStr)] public static extern string EnumeratePageContent_32(IntPtr thing, IPageContentSink contentSink, IntPtr render, int flags);
			[DllImport("ImageGlue7-64", EntryPoint = "NThing_EnumeratePageContent", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] [return: MarshalAs(UnmanagedType.BStr)] public static extern string EnumeratePageContent_64(IntPtr thing, IPageContentSink contentSink, IntPtr render, int flags);

			[DllImport("ImageGlue7-32", EntryPoint = "NThing_GetStreamRawData", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern bool GetStreamRawData_32(IntPtr thing, out IntPtr outData, out uint outSize);
			[DllImport("ImageGlue7-64", EntryPoint = "NThing_GetStreamRawData", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern bool GetStreamRawData_64(IntPtr thing, out IntPtr outData, out uint outSize);

			[DllImport("ImageGlue7-32", EntryPoint = "NThing_ClearStreamRawData", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern void ClearStreamRawData_32(IntPtr thing);
			[DllImport("ImageGlue7-64", EntryPoint = "NThing_ClearStreamRawData", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern void ClearStreamRawData_64(IntPtr thing);

			[DllImport("ImageGlue7-32", EntryPoint = "NThing_NewColorPipeMap", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern IntPtr NewColorPipeMap_32(IntPtr thing);
			[DllImport("ImageGlue7-64", EntryPoint = "NThing_NewColorPipeMap", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern IntPtr NewColorPipeMap_64(IntPtr thing);

			[DllImport("ImageGlue7-32", EntryPoint = "NThing_DeleteColorPipeMap", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern void DeleteColorPipeMap_32(IntPtr thing, IntPtr pipeMap);
			[DllImport("ImageGlue7-64", EntryPoint = "NThing_DeleteColorPipeMap", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern void DeleteColorPipeMap_64(IntPtr thing, IntPtr pipeMap);

			[DllImport("ImageGlue7-32", EntryPoint = "NThing_GetColorPipe", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern IntPtr GetColorPipe_32(IntPtr thing, IntPtr pipeMap, int flags, int renderingIntent, IntPtr srcColorSpace, IntPtr destColorSpace);
			[DllImport("ImageGlue7-64", EntryPoint = "NThing_GetColorPipe", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern IntPtr GetColorPipe_64(IntPtr thing, IntPtr pipeMap, int flags, int renderingIntent, IntPtr srcColorSpace, IntPtr destColorSpace);

			/// <summary>
			/// Both double arrays are blittable, so they are pinned rather than copied. That is
			/// what lets native writes into outColor show up in the caller's array.
			/// </summary>
			[DllImport("ImageGlue7-32", EntryPoint = "NThing_ConvertColor", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern int ConvertColor_32(IntPtr thing, IntPtr pipe, double[] color, int comps, double[] outColor, int inSize);
			[DllImport("ImageGlue7-64", EntryPoint = "NThing_ConvertColor", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern int ConvertColor_64(IntPtr thing, IntPtr pipe, double[] color, int comps, double[] outColor, int inSize);

			/// <summary>
			/// An out string with BStr marshaling expects native code to allocate the BSTR. The
			/// marshaler copies it and then frees it.
			/// </summary>
			[DllImport("ImageGlue7-32", EntryPoint = "NThing_GetFontInfo", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern void GetFontInfo_32(IntPtr thing, IntPtr fontObj, IntPtr fontAtom, int flags, out int outFlags, out int outWeight, [MarshalAs(UnmanagedType.BStr)] out string outName);
			[DllImport("ImageGlue7-64", EntryPoint = "NThing_GetFontInfo", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern void GetFontInfo_64(IntPtr thing, IntPtr fontObj, IntPtr fontAtom, int flags, out int outFlags, out int outWeight, [MarshalAs(UnmanagedType.BStr)] out string outName);

			[DllImport("ImageGlue7-32", EntryPoint = "NThing_NewFontDecoder", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern IntPtr NewFontDecoder_32(IntPtr thing);
			[DllImport("ImageGlue7-64", EntryPoint = "NThing_NewFontDecoder", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern IntPtr NewFontDecoder_64(IntPtr thing);

			[DllImport("ImageGlue7-32", EntryPoint = "NThing_DeleteFontDecoder", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern void DeleteFontDecoder_32(IntPtr thing, IntPtr fontDecoder);
			[DllImport("ImageGlue7-64", EntryPoint = "NThing_DeleteFontDecoder", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern void DeleteFontDecoder_64(IntPtr thing, IntPtr fontDecoder);

			[DllImport("ImageGlue7-32", EntryPoint = "NThing_GetFontPropInt32", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern bool GetFontPropInt32_32(IntPtr thing, IntPtr fontDecoder, byte[] fontName, IntPtr fontObj, IntPtr fontAtom, int type, int index, int flags, out int outV);
			[DllImport("ImageGlue7-64", EntryPoint = "NThing_GetFontPropInt32", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern bool GetFontPropInt32_64(IntPtr thing, IntPtr fontDecoder, byte[] fontName, IntPtr fontObj, IntPtr fontAtom, int type, int index, int flags, out int outV);

			[DllImport("ImageGlue7-32", EntryPoint = "NThing_ToFontChar", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern bool ToFontChar_32(IntPtr thing, IntPtr fontDecoder, byte[] fontName, IntPtr fontObj, IntPtr fontAtom, string inText, int len, out IntPtr outFontText, out int outLen);
			[DllImport("ImageGlue7-64", EntryPoint = "NThing_ToFontChar", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern bool ToFontChar_64(IntPtr thing, IntPtr fontDecoder, byte[] fontName, IntPtr fontObj, IntPtr fontAtom, string inText, int len, out IntPtr outFontText, out int outLen);

			/// <summary>
			/// With CharSet.Unicode, out char is a 2-byte value, and out bool is a 4-byte BOOL
			/// because it has no MarshalAs.
			/// </summary>
			[DllImport("ImageGlue7-32", EntryPoint = "NThing_GetGlyph", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern int GetGlyph_32(IntPtr thing, IntPtr fontDecoder, byte[] fontName, IntPtr fontObj, IntPtr fontAtom, uint fontCh, out char outCh, [MarshalAs(UnmanagedType.BStr)] out string outStr, out bool outIsSpace, out IntPtr outPath);
			[DllImport("ImageGlue7-64", EntryPoint = "NThing_GetGlyph", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern int GetGlyph_64(IntPtr thing, IntPtr fontDecoder, byte[] fontName, IntPtr fontObj, IntPtr fontAtom, uint fontCh, out char outCh, [MarshalAs(UnmanagedType.BStr)] out string outStr, out bool outIsSpace, out IntPtr outPath);

			/// <summary>
			/// The delegate is marshaled as a native function pointer that stays valid while the
			/// managed delegate is alive.
			/// </summary>
			[DllImport("ImageGlue7-32", EntryPoint = "NThing_GetEmbeddedGlyphWidths", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern int GetEmbeddedGlyphWidths_32(IntPtr thing, IntPtr fontDecoder, byte[] fontName, IntPtr fontObj, IntPtr fontAtom, int flags, uint[] fontChIntervals, int intervalCount, OperationCallbackDelegate callback);
			[DllImport("ImageGlue7-64", EntryPoint = "NThing_GetEmbeddedGlyphWidths", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern int GetEmbeddedGlyphWidths_64(IntPtr thing, IntPtr fontDecoder, byte[] fontName, IntPtr fontObj, IntPtr fontAtom, int flags, uint[] fontChIntervals, int intervalCount, OperationCallbackDelegate callback);

			[DllImport("ImageGlue7-32", EntryPoint = "NThing_GetGlyphNames", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern int GetGlyphNames_32(IntPtr thing, IntPtr fontDecoder, byte[] fontName, IntPtr fontObj, IntPtr fontAtom, uint firstCh, uint lastCh, OperationCallbackDelegate callback);
			[DllImport("ImageGlue7-64", EntryPoint = "NThing_GetGlyphNames", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern int GetGlyphNames_64(IntPtr thing, IntPtr fontDecoder, byte[] fontName, IntPtr fontObj, IntPtr fontAtom, uint firstCh, uint lastCh, OperationCallbackDelegate callback);

			/// <summary>
			/// outRect is a plain pointer into rectangle memory supplied by NRect, and the native
			/// function writes through it.
			/// </summary>
			[DllImport("ImageGlue7-32", EntryPoint = "NThing_get_MediaBox", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern bool get_MediaBox_32(IntPtr thing, IntPtr outRect);
			[DllImport("ImageGlue7-64", EntryPoint = "NThing_get_MediaBox", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern bool get_MediaBox_64(IntPtr thing, IntPtr outRect);

			[DllImport("ImageGlue7-32", EntryPoint = "NThing_get_CropBox", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern bool get_CropBox_32(IntPtr thing, IntPtr outRect);
			[DllImport("ImageGlue7-64", EntryPoint = "NThing_get_CropBox", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern bool get_CropBox_64(IntPtr thing, IntPtr outRect);

			[DllImport("ImageGlue7-32", EntryPoint = "NThing_get_TrimBox", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern bool get_TrimBox_32(IntPtr thing, IntPtr outRect);
			[DllImport("ImageGlue7-64", EntryPoint = "NThing_get_TrimBox", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern bool get_TrimBox_64(IntPtr thing, IntPtr outRect);

			[DllImport("ImageGlue7-32", EntryPoint = "NThing_get_ArtBox", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern bool get_ArtBox_32(IntPtr thing, IntPtr outRect);
			[DllImport("ImageGlue7-64", EntryPoint = "NThing_get_ArtBox", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern bool get_ArtBox_64(IntPtr thing, IntPtr outRect);

			[DllImport("ImageGlue7-32", EntryPoint = "NThing_get_BleedBox", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern bool get_BleedBox_32(IntPtr thing, IntPtr outRect);
			[DllImport("ImageGlue7-64", EntryPoint = "NThing_get_BleedBox", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern bool get_BleedBox_64(IntPtr thing, IntPtr outRect);

			[DllImport("ImageGlue7-32", EntryPoint = "NThing_get_UserUnit", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern double get_UserUnit_32(IntPtr thing);
			[DllImport("ImageGlue7-64", EntryPoint = "NThing_get_UserUnit", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern double get_UserUnit_64(IntPtr thing);

			[DllImport("ImageGlue7-32", EntryPoint = "NThing_RenderInit", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern IntPtr RenderInit_32(IntPtr thing);
			[DllImport("ImageGlue7-64", EntryPoint = "NThing_RenderInit", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern IntPtr RenderInit_64(IntPtr thing);

			[DllImport("ImageGlue7-32", EntryPoint = "NThing_RenderSave", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] [return: MarshalAs(UnmanagedType.BStr)] public static extern string RenderSave_32(IntPtr thing, string parameters, IntPtr renderOpts);
			[DllImport("ImageGlue7-64", EntryPoint = "NThing_RenderSave", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] [return: MarshalAs(UnmanagedType.BStr)] public static extern string RenderSave_64(IntPtr thing, string parameters, IntPtr renderOpts);

			/// <summary>
			/// outRef is declared as an out IntPtr, which is why the wrapper passes outRef._p
			/// directly.
			/// </summary>
			[DllImport("ImageGlue7-32", EntryPoint = "NThing_RenderData", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] [return: MarshalAs(UnmanagedType.BStr)] public static extern string RenderData_32(IntPtr thing, string parameters, IntPtr renderOpts, out int outLen, out IntPtr outData, out IntPtr outRef);
			[DllImport("ImageGlue7-64", EntryPoint = "NThing_RenderData", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] [return: MarshalAs(UnmanagedType.BStr)] public static extern string RenderData_64(IntPtr thing, string parameters, IntPtr renderOpts, out int outLen, out IntPtr outData, out IntPtr outRef);

			[DllImport("ImageGlue7-32", EntryPoint = "NThing_GetRenderBitmapInfo", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] [return: MarshalAs(UnmanagedType.BStr)] public static extern string GetRenderBitmapInfo_32(IntPtr thing, IntPtr renderOpts, out int outPixelFormat, out int outWidth, out int outHeight);
			[DllImport("ImageGlue7-64", EntryPoint = "NThing_GetRenderBitmapInfo", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] [return: MarshalAs(UnmanagedType.BStr)] public static extern string GetRenderBitmapInfo_64(IntPtr thing, IntPtr renderOpts, out int outPixelFormat, out int outWidth, out int outHeight);

			/// <summary>
			/// scan is passed as a raw pointer, so the caller provides and keeps alive the buffer
			/// the native function writes into.
			/// </summary>
			[DllImport("ImageGlue7-32", EntryPoint = "NThing_RenderBitmap", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] [return: MarshalAs(UnmanagedType.BStr)] public static extern string RenderBitmap_32(IntPtr thing, string parameters, IntPtr renderOpts, int pixelFormat, int width, int height, int stride, IntPtr scan);
			[DllImport("ImageGlue7-64", EntryPoint = "NThing_RenderBitmap", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] [return: MarshalAs(UnmanagedType.BStr)] public static extern string RenderBitmap_64(IntPtr thing, string parameters, IntPtr renderOpts, int pixelFormat, int width, int height, int stride, IntPtr scan);

			/// <summary>
			/// The value comes back only through the out int; the function itself returns void.
			/// </summary>
			[DllImport("ImageGlue7-32", EntryPoint = "NThing_get_Vertical", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern void get_Vertical_32(IntPtr thing, out int outVertical);
			[DllImport("ImageGlue7-64", EntryPoint = "NThing_get_Vertical", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern void get_Vertical_64(IntPtr thing, out int outVertical);
		}
	}
}
