/*
 * Wraps a native document pointer in a value type and forwards each operation to an exported
 * function of either a 32-bit or a 64-bit native DLL. The entry point is chosen on every call from
 * Product.Uses32Bit. Most wrappers that change or read document content call
 * NativeLoader.EnsureLoaded first, while several plain property getters and setters go straight to
 * the import. Typed attribute accessors sit on top of the string-valued GetInfo and SetInfo calls
 * and turn values into numbers, booleans and dates. Child objects such as colour, position,
 * rectangles, text style and transform come back as new unregistered handle wrappers, and native
 * failures come back as out error strings rather than exceptions.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;
using Microsoft.Win32.SafeHandles;

using WebAlvetor.IG.Internal;

[StructLayout(LayoutKind.Auto)]
[SecuritySafeCriticalAttribute]
internal partial struct DocumentHandle : INativeObject, INativeHandle {
	/// <summary>
	/// Native document pointer. Zero means no document, as IsNull reports. Wrapper methods pass it
	/// to the native side without checking it first.
	/// </summary>
	private nint handle;

	/// <summary>
	/// Wraps a newly created native document and records it with NativeContext.Register. Dispose
	/// later deletes the document and calls NativeContext.Unregister with the same pointer, so this
	/// constructor and Dispose form a pair.
	/// </summary>
	private DocumentHandle(nint value) {
		handle = value;
		NativeContext.Register(handle);
	}
	/// <summary>
	/// Wraps a pointer that already exists without registering it with NativeContext. The
	/// child-object getters below use this form for every pointer they receive.
	/// </summary>
	internal DocumentHandle(bool attach, nint value) {
		handle = value;
	}

	/// <summary>
	/// Static because it works through the process-wide context from NativeContext.GetContext
	/// rather than through a document. Both branches pass the same context and data pointer and
	/// differ only in which DLL they call.
	/// </summary>
	public static void FreeRenderData(nint data) {
		if (Product.Uses32Bit) {
			NativeMethods.RenderFreeData(NativeContext.GetContext(), data);
			return;
		}
		NativeMethods.RenderFreeDataX64(NativeContext.GetContext(), data);
	}
	/// <summary>
	/// Looks up the bidirectional class of a Unicode code point through the shared native context.
	/// No document pointer is involved, so the method works without any DocumentHandle instance.
	/// The 64-bit import is tested first.
	/// </summary>
	public static BidiClass GetBidiClass(uint codePoint) {
		if (!Product.Uses32Bit) {
			return NativeMethods.GetUnicodeBidiClassX64(NativeContext.GetContext(), codePoint);
		}
		return NativeMethods.GetUnicodeBidiClass(NativeContext.GetContext(), codePoint);
	}
	/// <summary>
	/// True only for the zero pointer, for example in a default-constructed struct that was never
	/// given a document.
	/// </summary>
	public bool IsNull() {
		return handle == IntPtr.Zero;
	}
	/// <summary>
	/// Gives the raw pointer to other code in the assembly that needs to hand this document to
	/// native calls. Methods inside this struct read the field directly, as Append does with
	/// other.handle.
	/// </summary>
	internal nint GetPointer() {
		return handle;
	}
	/// <summary>
	/// Only another boxed DocumentHandle with the same pointer is equal. A null argument or an
	/// object of any other type gives false before any cast is attempted.
	/// </summary>
	public override bool Equals(object other) {
		return other is DocumentHandle && this == (DocumentHandle)other;
	}
	/// <summary>
	/// Hashes the pointer alone, which keeps equal handles in the same hash bucket and matches
	/// Equals and ==.
	/// </summary>
	public override int GetHashCode() {
		return handle.GetHashCode();
	}
	/// <summary>
	/// Pointer identity: two wrappers are equal exactly when they wrap the same native address,
	/// whichever constructor built them.
	/// </summary>
	public static bool operator ==(DocumentHandle left, DocumentHandle right) {
		return left.handle == right.handle;
	}
	/// <summary>
	/// Deletes the native document through the matching DLL, then removes the pointer from
	/// NativeContext, in that order. The field is left as it is, and every copy of the struct still
	/// holds the same pointer. Dispose must therefore run once per document, and the handle must
	/// not be used after it.
	/// </summary>
	public void Dispose() {
		if (Product.Uses32Bit) {
			NativeMethods.DeleteDocument(handle);
		} else {
			NativeMethods.DeleteDocumentX64(handle);
		}
		NativeContext.Unregister(handle);
	}
	/// <summary>
	/// Reads a long-valued attribute of object id 0 under a key that StringDecoder produces. The
	/// string that GetInfo returns is parsed by GetLongAttribute. GetLongValueTwo does the same
	/// with a different key.
	/// </summary>
	public long GetLongValueOne() {
		return GetLongAttribute(0, StringDecoder.Decode(1619180281));
	}
	public long GetLongValueTwo() {
		return GetLongAttribute(0, StringDecoder.Decode(1619180265));
	}
	/// <summary>
	/// GetFlagValue and SetFlagValue use the same decoded key on object 0. The getter is true only
	/// when the stored text equals the constant that SetInfoBool writes for true.
	/// </summary>
	public bool GetFlagValue() {
		return GetBoolAttribute(0, StringDecoder.Decode(1619180249));
	}
	public void SetFlagValue(bool value) {
		SetInfoBool(0, StringDecoder.Decode(1619180249), value);
	}
	/// <summary>
	/// GetIntValue and SetIntValue share one key on object 0. The getter parses the string that
	/// GetInfo returns, using null options. The setter sends an int directly through SetInfoInt
	/// rather than as text.
	/// </summary>
	public int GetIntValue() {
		return GetIntAttribute(0, StringDecoder.Decode(1619180234), null);
	}
	public void SetIntValue(int value) {
		SetInfoInt(0, StringDecoder.Decode(1619180234), value);
	}
	/// <summary>
	/// Passes a managed delegate to native code as a function pointer. The struct keeps no
	/// reference to the delegate, so the caller must keep it reachable for as long as the native
	/// side may invoke it. If the delegate is collected, the native side is left holding a stale
	/// function pointer.
	/// </summary>
	public void SetHostCallback(HostCallback callback) {
		if (Product.Uses32Bit) {
			NativeMethods.SetHost(handle, callback);
			return;
		}
		NativeMethods.SetHostX64(handle, callback);
	}
	/// <summary>
	/// The same delegate lifetime rule as for SetHostCallback applies here. The embed callback must
	/// outlive every native use of it.
	/// </summary>
	public void SetHtmlEmbedCallback(HtmlEmbedCallback callback) {
		if (Product.Uses32Bit) {
			NativeMethods.SetHtmlEmbedCallback(handle, callback);
			return;
		}
		NativeMethods.SetHtmlEmbedCallbackX64(handle, callback);
	}
	/// <summary>
	/// Ensures the library is loaded, then forwards every argument unchanged. idCount and
	/// paramCount travel separately from the arrays and are not compared with ids.Length or
	/// parameters.Length here. The state pointer is passed through as given.
	/// </summary>
	public void ApplyHtmlParams(string url, nint userData, int[] ids, int idCount, int flags, HtmlParam[] parameters, int paramCount, nint state) {
		NativeLoader.EnsureLoaded();
		if (Product.Uses32Bit) {
			NativeMethods.UpdateHtmlParams(handle, url, userData, ids, idCount, flags, parameters, paramCount, state);
			return;
		}
		NativeMethods.UpdateHtmlParamsX64(handle, url, userData, ids, idCount, flags, parameters, paramCount, state);
	}
	/// <summary>
	/// Reads the current page value straight from the native side. Unlike SetPage, it does not call
	/// EnsureLoaded first.
	/// </summary>
	public int GetPage() {
		if (!Product.Uses32Bit) {
			return NativeMethods.GetPageX64(handle);
		}
		return NativeMethods.GetPage(handle);
	}
	/// <summary>
	/// Ensures the library is loaded before writing the page value through the import that matches
	/// the process bitness.
	/// </summary>
	public void SetPage(int value) {
		NativeLoader.EnsureLoaded();
		if (Product.Uses32Bit) {
			NativeMethods.SetPage(handle, value);
			return;
		}
		NativeMethods.SetPageX64(handle, value);
	}
	/// <summary>
	/// Each text-style accessor asks the document for a new TextStyleHandle and reads or writes
	/// through it. Nothing is cached on the managed side, so every call goes to the native side
	/// twice: once for the style pointer and once for the value.
	/// </summary>
	public int GetTextStyleFlagsA() {
		return GetTextStyle().GetStyleA();
	}
	public void SetTextStyleFlagsA(int value) {
		GetTextStyle().SetStyleA(value);
	}
	public int GetTextStyleFlagsB() {
		return GetTextStyle().GetStyleB();
	}
	public void SetTextStyleFlagsB(int value) {
		GetTextStyle().SetStyleB(value);
	}
	/// <summary>
	/// Returns the width as a double straight from the native getter. The 64-bit branch is tested
	/// first, as in the other getters.
	/// </summary>
	public double GetWidth() {
		if (!Product.Uses32Bit) {
			return NativeMethods.GetWidthX64(handle);
		}
		return NativeMethods.GetWidth(handle);
	}
	/// <summary>
	/// Writes the width through the matching import. No EnsureLoaded call comes before it.
	/// </summary>
	public void SetWidth(double value) {
		if (Product.Uses32Bit) {
			NativeMethods.SetWidth(handle, value);
			return;
		}
		NativeMethods.SetWidthX64(handle, value);
	}
	/// <summary>
	/// The two double values are held by the text style, not the document. Each get or set fetches
	/// the style pointer again before using it.
	/// </summary>
	public double GetDoubleValueOne() {
		return GetTextStyle().GetValueOne();
	}
	public void SetDoubleValueOne(double value) {
		GetTextStyle().SetValueOne(value);
	}
	public double GetDoubleValueTwo() {
		return GetTextStyle().GetValueTwo();
	}
	public void SetDoubleValueTwo(double value) {
		GetTextStyle().SetValueTwo(value);
	}
	/// <summary>
	/// Child-object getters wrap the returned pointer with the non-registering constructor. The
	/// resulting handle is not tracked by NativeContext, and each call produces a new wrapper
	/// around whatever pointer the native side hands back, so comparing two results with ==
	/// compares the native addresses.
	/// </summary>
	public ColorHandle GetColor() {
		return new ColorHandle(false, Product.Uses32Bit ? NativeMethods.GetColor(handle) : NativeMethods.GetColorX64(handle));
	}
	/// <summary>
	/// Same pattern as GetColor: a new unregistered PointHandle around the native position pointer.
	/// </summary>
	public PointHandle GetPosition() {
		return new PointHandle(false, Product.Uses32Bit ? NativeMethods.GetPos(handle) : NativeMethods.GetPosX64(handle));
	}
	/// <summary>
	/// New unregistered RectHandle around the document's rectangle pointer. GetMediaBox returns the
	/// same wrapper type for a different native object.
	/// </summary>
	public RectHandle GetRect() {
		return new RectHandle(false, Product.Uses32Bit ? NativeMethods.GetRect(handle) : NativeMethods.GetRectX64(handle));
	}
	public RectHandle GetMediaBox() {
		return new RectHandle(false, Product.Uses32Bit ? NativeMethods.GetMediaBox(handle) : NativeMethods.GetMediaBoxX64(handle));
	}
	/// <summary>
	/// Render options come back as a handle wrapper rather than as the RenderOptions value that
	/// RenderSave takes.
	/// </summary>
	public RenderOptsHandle GetRenderOptions() {
		return new RenderOptsHandle(false, Product.Uses32Bit ? NativeMethods.GetRenderOptions(handle) : NativeMethods.GetRenderOptionsX64(handle));
	}
	/// <summary>
	/// Fetches the style object that the text-style accessors above use on every call.
	/// </summary>
	public TextStyleHandle GetTextStyle() {
		return new TextStyleHandle(false, Product.Uses32Bit ? NativeMethods.GetTextStyle(handle) : NativeMethods.GetTextStyleX64(handle));
	}
	public TransformHandle GetTransform() {
		return new TransformHandle(false, Product.Uses32Bit ? NativeMethods.GetTransform(handle) : NativeMethods.GetTransformX64(handle));
	}
	/// <summary>
	/// Reads the current layer as an int from the native side without EnsureLoaded.
	/// </summary>
	public int GetLayer() {
		if (!Product.Uses32Bit) {
			return NativeMethods.GetLayerX64(handle);
		}
		return NativeMethods.GetLayer(handle);
	}
	public void SetLayer(int value) {
		if (Product.Uses32Bit) {
			NativeMethods.SetLayer(handle, value);
			return;
		}
		NativeMethods.SetLayerX64(handle, value);
	}
	/// <summary>
	/// Builds a PathLoader bound to this document, with a null second argument and the three option
	/// values. It then runs EvaluateAll or Evaluate on path, depending on evaluateAll, and reads
	/// the exception the loader recorded. Failures arrive through error rather than being thrown,
	/// so callers must check error as well as the returned int.
	/// </summary>
	public int TryEvaluatePath(string path, bool evaluateAll, bool optionA, int mode, bool optionB, out Exception error) {
		PathLoader loader = new PathLoader(this, null, optionA, mode, optionB);
		int result = evaluateAll ? loader.EvaluateAll(path) : loader.Evaluate(path);
		error = loader.GetException();
		return result;
	}
	/// <summary>
	/// Convenience overload that forwards with the option set to false and a zero state pointer.
	/// </summary>
	public int AddPageWithObject(DocumentHandle source, int id, RectHandle rect) {
		return AddPageWithObject(source, id, rect, false, IntPtr.Zero);
	}
	/// <summary>
	/// Releases a state pointer through the NDoc_AddImageDocStateDestroy entry point, after
	/// ensuring the library is loaded. The document pointer is sent along with the state.
	/// </summary>
	public void DeleteImageDocState(nint state) {
		NativeLoader.EnsureLoaded();
		if (Product.Uses32Bit) {
			NativeMethods.AddImageDocStateDestroy(handle, state);
			return;
		}
		NativeMethods.AddImageDocStateDestroyX64(handle, state);
	}
	/// <summary>
	/// Reads the attribute as a string with the given options and parses it with
	/// StringUtil.TryParseInt. The success flag is not checked, so a missing or non-numeric value
	/// returns whatever TryParseInt leaves in value, and no error is raised.
	/// </summary>
	public int GetIntAttribute(int id, string key, ConversionOptions.Settings options) {
		int value;
		StringUtil.TryParseInt(GetInfo(id, key, options), out value);
		return value;
	}
	/// <summary>
	/// Long variant of the same scheme. GetInfo is always called with null options, and the parse
	/// result is returned without checking whether parsing succeeded.
	/// </summary>
	public long GetLongAttribute(int id, string key) {
		long value;
		StringUtil.TryParseLong(GetInfo(id, key, null), out value);
		return value;
	}
	/// <summary>
	/// Parses with the invariant culture, so the result does not depend on the thread culture.
	/// Leading and trailing spaces, a sign, a dot as decimal point, comma group separators and an
	/// exponent are all accepted, so " -1.5E3 " gives -1500. When parsing fails, double.TryParse
	/// sets value to 0, and that is what is returned.
	/// </summary>
	public double GetDoubleAttribute(int id, string key) {
		double value;
		double.TryParse(GetInfo(id, key, null), NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands | NumberStyles.AllowExponent, NumberFormatInfo.InvariantInfo, out value);
		return value;
	}
	/// <summary>
	/// True only when the stored string equals the decoded true constant under ordinal,
	/// case-sensitive string equality. Every other string, including one that differs only in case,
	/// reads as false.
	/// </summary>
	public bool GetBoolAttribute(int id, string key) {
		return GetInfo(id, key, null) == StringDecoder.Decode(1619516855);
	}
	/// <summary>
	/// Three-way read. A value that fails to parse as an int, or parses to a negative number, gives
	/// null. Zero gives false and any positive number gives true, so "-1" gives null, "0" gives
	/// false and "3" gives true.
	/// </summary>
	public bool? GetNullableBoolAttribute(int id, string key) {
		int value;
		if (!StringUtil.TryParseInt(GetInfo(id, key, null), out value) || value < 0) {
			return null;
		}
		return value > 0;
	}
	/// <summary>
	/// Overload that passes false as the extra option to StringUtil.ParseDate.
	/// </summary>
	public DateTime GetDateAttribute(int id, string key) {
		return GetDateAttribute(id, key, false);
	}
	/// <summary>
	/// Hands the raw attribute string and the option to StringUtil.ParseDate, which decides how the
	/// text is interpreted.
	/// </summary>
	public DateTime GetDateAttribute(int id, string key, bool option) {
		return StringUtil.ParseDate(GetInfo(id, key, null), option);
	}
	/// <summary>
	/// Ensures the library is loaded, then asks the native document to delete the object with the
	/// given id.
	/// </summary>
	public void DeleteItem(int id) {
		NativeLoader.EnsureLoaded();
		if (Product.Uses32Bit) {
			NativeMethods.DeleteItem(handle, id);
			return;
		}
		NativeMethods.DeleteItemX64(handle, id);
	}
	/// <summary>
	/// Runs the native conformance operation with the given options. Any failure text comes back in
	/// error, which the marshaller builds from the BSTR the native side returns.
	/// </summary>
	public void MakeConformant(ConversionOptions.Settings options, out string error) {
		NativeLoader.EnsureLoaded();
		if (Product.Uses32Bit) {
			NativeMethods.MakeConformant(handle, options, out error);
			return;
		}
		NativeMethods.MakeConformantX64(handle, options, out error);
	}
	/// <summary>
	/// Normalizes the path in place before the native call. Passing IntPtr.Zero as the file
	/// argument binds to the Save import that takes a raw pointer and returns nothing, not to the
	/// SafeFileHandle overload.
	/// </summary>
	public void SaveToFile(string path, ConversionOptions.Settings options, out string error) {
		PathHelper.NormalizeSavePath(ref path);
		NativeLoader.EnsureLoaded();
		if (Product.Uses32Bit) {
			NativeMethods.Save(handle, path, IntPtr.Zero, options, out error);
			return;
		}
		NativeMethods.SaveX64(handle, path, IntPtr.Zero, options, out error);
	}
	/// <summary>
	/// Asks the native side for the serialized document, optionally limited to a list of pages. A
	/// null list is sent with a count of 0. The returned pointer is wrapped in a NativeBuffer for
	/// the caller, and length carries the size that the native side reported.
	/// </summary>
	public void GetDataBuffer(ConversionOptions.Settings options, int[] pages, out NativeBuffer buffer, out long length, out string error) {
		nint data = IntPtr.Zero;
		NativeLoader.EnsureLoaded();
		if (Product.Uses32Bit) {
			NativeMethods.GetData(handle, options, pages, pages == null ? 0 : pages.Length, out data, out length, out error);
		} else {
			NativeMethods.GetDataX64(handle, options, pages, pages == null ? 0 : pages.Length, out data, out length, out error);
		}
		buffer = new NativeBuffer(data);
	}
	/// <summary>
	/// UTF-16 variant. The text goes across as a Unicode string together with the caller's length.
	/// The native result pointer is wrapped in a NativeBuffer, and dataLength reports its size.
	/// </summary>
	public void ConvertTextToData(int id, int mode, string text, int length, bool flagA, bool flagB, bool flagC, out NativeBuffer buffer, out int dataLength, out string error) {
		nint data = IntPtr.Zero;
		NativeLoader.EnsureLoaded();
		if (Product.Uses32Bit) {
			NativeMethods.ConvertTextToData(handle, id, mode, text, length, flagA, flagB, flagC, out data, out dataLength, out error);
		} else {
			NativeMethods.ConvertTextToDataX64(handle, id, mode, text, length, flagA, flagB, flagC, out data, out dataLength, out error);
		}
		buffer = new NativeBuffer(data);
	}
	/// <summary>
	/// Same flow as ConvertTextToData, except that the text is supplied as a byte array, which is
	/// passed to the native side as a pointer to its contents.
	/// </summary>
	public void ConvertATextToData(int id, int mode, byte[] text, int length, bool flagA, bool flagB, bool flagC, out NativeBuffer buffer, out int dataLength, out string error) {
		nint data = IntPtr.Zero;
		NativeLoader.EnsureLoaded();
		if (Product.Uses32Bit) {
			NativeMethods.ConvertATextToData(handle, id, mode, text, length, flagA, flagB, flagC, out data, out dataLength, out error);
		} else {
			NativeMethods.ConvertATextToDataX64(handle, id, mode, text, length, flagA, flagB, flagC, out data, out dataLength, out error);
		}
		buffer = new NativeBuffer(data);
	}
	/// <summary>
	/// Short form that reads with the flags from ReadModes.Get(0) and no conversion options.
	/// </summary>
	public void ReadPath(string path, string hint, int mode, out string error) {
		ReadPath(path, hint, mode, ReadModes.Get(0), null, out error);
	}
	/// <summary>
	/// Short form of the byte-array reader with the same default flags and null options. A length
	/// of -1 still means the whole array.
	/// </summary>
	public void ReadData(byte[] data, int length, string hint, int mode, out string error) {
		ReadData(data, length, hint, mode, ReadModes.Get(0), null, out error);
	}
	/// <summary>
	/// Normalizes the path in place, then passes path, format hint, mode, flags and options to the
	/// native reader. Problems are reported through error.
	/// </summary>
	public void ReadPath(string path, string hint, int mode, int flags, ConversionOptions.Settings options, out string error) {
		PathHelper.NormalizeReadPath(ref path);
		NativeLoader.EnsureLoaded();
		if (Product.Uses32Bit) {
			NativeMethods.ReadPath(handle, path, hint, mode, flags, options, out error);
			return;
		}
		NativeMethods.ReadPathX64(handle, path, hint, mode, flags, options, out error);
	}
	/// <summary>
	/// A negative length means the whole array. For a 4096-byte array and a length of -1 the native
	/// side receives 4096, and a null array gives 0. A non-negative length is sent exactly as given
	/// and is not compared with data.Length. The int is widened to long for the import.
	/// </summary>
	public void ReadData(byte[] data, int length, string hint, int mode, int flags, ConversionOptions.Settings options, out string error) {
		if (length < 0) {
			length = data == null ? 0 : data.Length;
		}
		NativeLoader.EnsureLoaded();
		if (Product.Uses32Bit) {
			NativeMethods.ReadData(handle, data, length, hint, mode, flags, options, out error);
			return;
		}
		NativeMethods.ReadDataX64(handle, data, length, hint, mode, flags, options, out error);
	}
	/// <summary>
	/// Reads from unmanaged memory owned by the caller. data must stay valid for the given length
	/// until the call returns. No adjustment is made for negative lengths here.
	/// </summary>
	public void ReadData(nint data, long length, string hint, int mode, int flags, ConversionOptions.Settings options, out string error) {
		NativeLoader.EnsureLoaded();
		if (Product.Uses32Bit) {
			NativeMethods.ReadData(handle, data, length, hint, mode, flags, options, out error);
			return;
		}
		NativeMethods.ReadDataX64(handle, data, length, hint, mode, flags, options, out error);
	}
	/// <summary>
	/// The pointer travels by reference, so after the call the caller's variable holds whatever the
	/// native side wrote into it. The caller should use that value and not the one it passed in.
	/// Capacity and length are sent as separate values.
	/// </summary>
	public void ReadDataAdopt(ref nint data, long capacity, long length, string hint, int mode, int flags, ConversionOptions.Settings options, out string error) {
		NativeLoader.EnsureLoaded();
		if (Product.Uses32Bit) {
			NativeMethods.ReadDataAdopt(handle, ref data, capacity, length, hint, mode, flags, options, out error);
			return;
		}
		NativeMethods.ReadDataAdoptX64(handle, ref data, capacity, length, hint, mode, flags, options, out error);
	}
	/// <summary>
	/// String variant. The length sent is value.Length, or 0 when value is null, so a null value
	/// still reaches the native side with length 0.
	/// </summary>
	public void SetInfo(int id, string key, string value) {
		NativeLoader.EnsureLoaded();
		if (Product.Uses32Bit) {
			NativeMethods.SetInfo(handle, id, key, value, value == null ? 0 : value.Length);
			return;
		}
		NativeMethods.SetInfoX64(handle, id, key, value, value == null ? 0 : value.Length);
	}
	/// <summary>
	/// Char-array variant. The caller supplies the length, so only part of the array may be sent.
	/// The length is not checked against value.Length here.
	/// </summary>
	public void SetInfo(int id, string key, char[] value, int length) {
		NativeLoader.EnsureLoaded();
		if (Product.Uses32Bit) {
			NativeMethods.SetInfo(handle, id, key, value, length);
			return;
		}
		NativeMethods.SetInfoX64(handle, id, key, value, length);
	}
	/// <summary>
	/// StringBuilder variant. The builder's current Length is sent, or 0 when value is null.
	/// </summary>
	public void SetInfo(int id, string key, StringBuilder value) {
		NativeLoader.EnsureLoaded();
		if (Product.Uses32Bit) {
			NativeMethods.SetInfo(handle, id, key, value, value == null ? 0 : value.Length);
			return;
		}
		NativeMethods.SetInfoX64(handle, id, key, value, value == null ? 0 : value.Length);
	}
	/// <summary>
	/// The typed setters send the value in its native type instead of as text. The getters above
	/// still read every attribute back as a string through GetInfo and parse it.
	/// </summary>
	public void SetInfoInt(int id, string key, int value) {
		NativeLoader.EnsureLoaded();
		if (Product.Uses32Bit) {
			NativeMethods.SetInfoInt(handle, id, key, value);
			return;
		}
		NativeMethods.SetInfoIntX64(handle, id, key, value);
	}
	/// <summary>
	/// 64-bit integer setter. Note that the import name for the 64-bit DLL carries both Int64 and
	/// the X64 suffix.
	/// </summary>
	public void SetInfoInt64(int id, string key, long value) {
		NativeLoader.EnsureLoaded();
		if (Product.Uses32Bit) {
			NativeMethods.SetInfoInt64(handle, id, key, value);
			return;
		}
		NativeMethods.SetInfoInt64X64(handle, id, key, value);
	}
	/// <summary>
	/// Double setter. The value reaches the native side as a binary double, so no culture
	/// formatting is involved.
	/// </summary>
	public void SetInfoDouble(int id, string key, double value) {
		NativeLoader.EnsureLoaded();
		if (Product.Uses32Bit) {
			NativeMethods.SetInfoDouble(handle, id, key, value);
			return;
		}
		NativeMethods.SetInfoDoubleX64(handle, id, key, value);
	}
	/// <summary>
	/// Stores a boolean as one of two decoded string constants. The true constant is the one
	/// GetBoolAttribute compares against, so a value written here reads back as the same boolean.
	/// </summary>
	public void SetInfoBool(int id, string key, bool value) {
		SetInfo(id, key, value ? StringDecoder.Decode(1619516855) : StringDecoder.Decode(1619503100));
	}
	/// <summary>
	/// Adds a third decoded constant for a missing value, so null, true and false each map to a
	/// distinct stored string.
	/// </summary>
	public void SetInfoNullableBool(int id, string key, bool? value) {
		SetInfo(id, key, !value.HasValue ? StringDecoder.Decode(1619180209) : value.Value ? StringDecoder.Decode(1619516855) : StringDecoder.Decode(1619503100));
	}
	/// <summary>
	/// Dates are turned into text by StringUtil.FormatDate and stored through the string SetInfo
	/// overload.
	/// </summary>
	public void SetInfoDate(int id, string key, DateTime value) {
		SetInfo(id, key, StringUtil.FormatDate(value));
	}
	/// <summary>
	/// Ensures the library is loaded, then clears the native document through the matching import.
	/// The handle itself stays valid.
	/// </summary>
	public void Clear() {
		NativeLoader.EnsureLoaded();
		if (Product.Uses32Bit) {
			NativeMethods.Clear(handle);
			return;
		}
		NativeMethods.ClearX64(handle);
	}
	/// <summary>
	/// Wraps the document's encryption object in a new unregistered EncryptionHandle.
	/// </summary>
	public EncryptionHandle GetEncryption() {
		return new EncryptionHandle(false, Product.Uses32Bit ? NativeMethods.GetEncryption(handle) : NativeMethods.GetEncryptionX64(handle));
	}
	/// <summary>
	/// Appends the other document into this one by passing both raw pointers. other is neither
	/// disposed nor changed on the managed side, and it keeps its own lifetime.
	/// </summary>
	public void Append(DocumentHandle other) {
		NativeLoader.EnsureLoaded();
		if (Product.Uses32Bit) {
			NativeMethods.Append(handle, other.handle);
			return;
		}
		NativeMethods.AppendX64(handle, other.handle);
	}
	/// <summary>
	/// The options and units are passed to the native side as plain strings after EnsureLoaded. The
	/// matching getters exist only as imports.
	/// </summary>
	public void SetOptions(string value) {
		NativeLoader.EnsureLoaded();
		if (Product.Uses32Bit) {
			NativeMethods.SetOptions(handle, value);
			return;
		}
		NativeMethods.SetOptionsX64(handle, value);
	}
	public void SetUnits(string value) {
		NativeLoader.EnsureLoaded();
		if (Product.Uses32Bit) {
			NativeMethods.SetUnits(handle, value);
			return;
		}
		NativeMethods.SetUnitsX64(handle, value);
	}
	/// <summary>
	/// For this pair the unsuffixed import is bound to the 64-bit DLL and the X86 suffix marks the
	/// 32-bit one, the reverse of most pairs. That is why the non-32-bit branch calls GetTopDown.
	/// The bool return is marshalled as a four-byte Win32 BOOL.
	/// </summary>
	public bool GetTopDown() {
		if (!Product.Uses32Bit) {
			return NativeMethods.GetTopDown(handle);
		}
		return NativeMethods.GetTopDownX86(handle);
	}
	/// <summary>
	/// The setter pair follows the usual naming, so SetTopDownX64 is the 64-bit one.
	/// </summary>
	public void SetTopDown(bool value) {
		if (Product.Uses32Bit) {
			NativeMethods.SetTopDown(handle, value);
			return;
		}
		NativeMethods.SetTopDownX64(handle, value);
	}
	/// <summary>
	/// Wraps the document's object collection pointer in a new unregistered SoupHandle.
	/// </summary>
	public SoupHandle GetSoup() {
		return new SoupHandle(false, Product.Uses32Bit ? NativeMethods.GetSoup(handle) : NativeMethods.GetSoupX64(handle));
	}
	/// <summary>
	/// Reversed naming as with TopDown: GetColorSpace is the 64-bit import and GetColorSpaceX86 the
	/// 32-bit one, and the setter pair uses the usual X64 suffix.
	/// </summary>
	public int GetColorSpace() {
		if (!Product.Uses32Bit) {
			return NativeMethods.GetColorSpace(handle);
		}
		return NativeMethods.GetColorSpaceX86(handle);
	}
	public void SetColorSpace(int value) {
		if (Product.Uses32Bit) {
			NativeMethods.SetColorSpace(handle, value);
			return;
		}
		NativeMethods.SetColorSpaceX64(handle, value);
	}
	/// <summary>
	/// Sends the map array together with a start index and a count, so only that slice of map is
	/// used on the native side.
	/// </summary>
	public void RemapPages(int[] map, int start, int count, bool option) {
		NativeLoader.EnsureLoaded();
		if (Product.Uses32Bit) {
			NativeMethods.RemapPagesIntArray(handle, map, start, count, option);
			return;
		}
		NativeMethods.RemapPagesIntArrayX64(handle, map, start, count, option);
	}
	/// <summary>
	/// Ensures the library is loaded and passes the prefix to the native side for the field
	/// operation.
	/// </summary>
	public void MakeFieldsUnique(string prefix) {
		NativeLoader.EnsureLoaded();
		if (Product.Uses32Bit) {
			NativeMethods.MakeFieldsUnique(handle, prefix);
			return;
		}
		NativeMethods.MakeFieldsUniqueX64(handle, prefix);
	}
	/// <summary>
	/// Normalizes the output path in place, then renders and saves with the given RenderOptions.
	/// Failures come back in error.
	/// </summary>
	public void RenderSave(string path, bool option, RenderOptions options, out string error) {
		PathHelper.NormalizeSavePath(ref path);
		NativeLoader.EnsureLoaded();
		if (Product.Uses32Bit) {
			NativeMethods.RenderSave(handle, path, option, options, out error);
			return;
		}
		NativeMethods.RenderSaveX64(handle, path, option, options, out error);
	}
	/// <summary>
	/// Rendering to memory. The caller's buffer and its length go in, and a data pointer, a length
	/// and a state pointer come out. Unlike RenderSave, the path is passed through without
	/// normalization.
	/// </summary>
	public void RenderGetData(string path, bool option, byte[] buffer, int bufferLength, out nint data, out int length, out nint state, out string error) {
		NativeLoader.EnsureLoaded();
		if (Product.Uses32Bit) {
			NativeMethods.RenderGetData(handle, path, option, buffer, bufferLength, out data, out length, out state, out error);
			return;
		}
		NativeMethods.RenderGetDataX64(handle, path, option, buffer, bufferLength, out data, out length, out state, out error);
	}
	/// <summary>
	/// width, height and stride describe the caller-owned memory at bits, which must stay valid for
	/// the whole call. mode is passed through unchanged.
	/// </summary>
	public void RenderGetBitmap(int mode, int width, int height, int stride, nint bits, out string error) {
		NativeLoader.EnsureLoaded();
		if (Product.Uses32Bit) {
			NativeMethods.RenderGetBitmap(handle, mode, width, height, stride, bits, out error);
			return;
		}
		NativeMethods.RenderGetBitmapX64(handle, mode, width, height, stride, bits, out error);
	}
	/// <summary>
	/// Returns the native pointer and length of the document's underlying stream. Only the pointer
	/// crosses over, nothing is copied on the managed side, and no EnsureLoaded call comes first.
	/// </summary>
	public void GetUnderlyingStreamData(out nint data, out ulong length) {
		if (Product.Uses32Bit) {
			NativeMethods.GetUnderlyingStreamData(handle, out data, out length);
			return;
		}
		NativeMethods.GetUnderlyingStreamDataX64(handle, out data, out length);
	}
	/// <summary>
	/// Reversed naming again: GetPatternIDInt is the 64-bit import and GetPatternIDIntX86 the
	/// 32-bit one.
	/// </summary>
	public int GetPatternID() {
		if (!Product.Uses32Bit) {
			return NativeMethods.GetPatternIDInt(handle);
		}
		return NativeMethods.GetPatternIDIntX86(handle);
	}
	/// <summary>
	/// The setter pair uses the usual suffix, so PutPatternIDX64 is the 64-bit one. EnsureLoaded
	/// runs first.
	/// </summary>
	public void SetPatternID(int id) {
		NativeLoader.EnsureLoaded();
		if (Product.Uses32Bit) {
			NativeMethods.PutPatternID(handle, id);
			return;
		}
		NativeMethods.PutPatternIDX64(handle, id);
	}
	/// <summary>
	/// Collects exporter names through a callback that feeds a StringArrayCollector. The delegate
	/// is created inline and is only guaranteed to stay alive while the native call runs. Whatever
	/// names were gathered by then are returned, regardless of what error reports.
	/// </summary>
	public static string[] GetExporters(out string error) {
		AtomHandle.StringArrayCollector collector = new AtomHandle.StringArrayCollector();
		NativeLoader.EnsureLoaded();
		if (Product.Uses32Bit) {
			NativeMethods.GetExporters(NativeContext.GetContext(), new AtomHandle.StringEnumCallback(collector.Collect), out error);
		} else {
			NativeMethods.GetExportersX64(NativeContext.GetContext(), new AtomHandle.StringEnumCallback(collector.Collect), out error);
		}
		return collector.Strings;
	}

	/// <summary>
	/// Reads doubles out of native memory into one of two targets: a fixed array filled from offset
	/// onward or, when no array is set, a growing list. One of values or valueList must be set
	/// before ReadDoubles is called.
	/// </summary>
	private sealed class DoubleReader {
		/// <summary>
		/// Fixed-size target. When it is non-null it takes priority over valueList.
		/// </summary>
		public double[] values;
		/// <summary>
		/// Next free index in values. Each successful read advances it, so repeated reads fill the
		/// array in order.
		/// </summary>
		public int offset;
		/// <summary>
		/// Parameter name reported in the exception when a read would overrun values. When it is
		/// null, a decoded default name is used.
		/// </summary>
		public string paramName;
		/// <summary>
		/// Growing target, used only when values is null. Each read appends count elements.
		/// </summary>
		public IList<double> valueList;

		internal void ReadDoubles(nint data, int count) {
			// A count of zero or less returns without touching either target or offset.
			if (count <= 0) {
				return;
			}
			if (values != null) {
				// Bounds check before any copy. With 10 slots, offset 8 and count 3, the sum 11
				// exceeds 10 and the method throws without copying anything. With count 2, slots 8
				// and 9 are filled and offset ends at 10.
				if (offset + count > values.Length) {
					throw new ArgumentOutOfRangeException(paramName ?? StringDecoder.Decode(1619180067), StringDecoder.Decode(1619180055));
				}
				MemoryReader.CopyDoubles(data, values, offset, count);
				offset += count;
				return;
			}
			// List mode reads element i at byte offset i times the size of a double, which is 8,
			// so three values come from offsets 0, 8 and 16. offset is neither read nor advanced
			// in this branch.
			int size = Marshal.SizeOf(typeof(double));
			for (int i = 0; i < count; i++) {
				double value = MemoryReader.ReadDouble(data, size * i);
				valueList.Add(value);
			}
		}
	}

	/// <summary>
	/// Each import comes in a pair with the same entry point, one bound to the 32-bit DLL and one
	/// to the 64-bit DLL, and the wrappers choose between them on Product.Uses32Bit. All use cdecl,
	/// UTF-16 strings, exact entry names and SetLastError. In most pairs the X64 suffix marks the
	/// 64-bit import, but for TopDown, ColorSpace and PatternID getters the unsuffixed name is the
	/// 64-bit one.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	private static class NativeMethods {
		/// <summary>
		/// Passes a delegate and opaque user data to the native side, which returns a native
		/// pointer. The delegate is only guaranteed alive for the duration of the call.
		/// </summary>
		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_GenericCallback", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static nint GenericCallback(NativeGenericCallback callback, nint userData);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_GenericCallback", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static nint GenericCallbackX64(NativeGenericCallback callback, nint userData);

		/// <summary>
		/// Raw-pointer variant: the callback is already a native function pointer, and two strings,
		/// each with its own explicit length, go with it.
		/// </summary>
		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_GenericStrCallback", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static nint GenericStrCallback(nint callback, int kind, nint userData, string textA, int lengthA, string textB, int lengthB);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_GenericStrCallback", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static nint GenericStrCallbackX64(nint callback, int kind, nint userData, string textA, int lengthA, string textB, int lengthB);

		/// <summary>
		/// Sends a slice of a managed byte array, given by offset and length, along with a raw
		/// callback and user data.
		/// </summary>
		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_GenericDataCallback", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static nint GenericDataCallback(nint callback, nint userData, byte[] data, int offset, int length);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_GenericDataCallback", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static nint GenericDataCallbackX64(nint callback, nint userData, byte[] data, int offset, int length);

		/// <summary>
		/// Describes a pixel block by width, height, stride, pixel format and bits pointer for a
		/// raw callback pointer.
		/// </summary>
		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_BitmapCallback", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static nint BitmapCallback(nint data, int width, int height, int stride, int pixelFormat, nint bits);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_BitmapCallback", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static nint BitmapCallbackX64(nint data, int width, int height, int stride, int pixelFormat, nint bits);

		/// <summary>
		/// Used by the static GetBidiClass. It takes a context pointer, not a document.
		/// </summary>
		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_GetUnicodeBidiClass", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static BidiClass GetUnicodeBidiClass(nint context, uint codePoint);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_GetUnicodeBidiClass", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static BidiClass GetUnicodeBidiClassX64(nint context, uint codePoint);

		/// <summary>
		/// Used by the static FreeRenderData. It also works on the context rather than on a
		/// document.
		/// </summary>
		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_RenderFreeData", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static void RenderFreeData(nint context, nint data);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_RenderFreeData", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static void RenderFreeDataX64(nint context, nint data);

		/// <summary>
		/// Flate decompression of a slice of a managed array with a size hint. The output arrives
		/// as a native pointer and a length, and the int return carries a status.
		/// </summary>
		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_DecompressFlate", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static int DecompressFlate(nint context, byte[] data, int offset, int length, int sizeHint, out nint result, out int resultLength);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_DecompressFlate", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static int DecompressFlateX64(nint context, byte[] data, int offset, int length, int sizeHint, out nint result, out int resultLength);

		/// <summary>
		/// Creates a document inside the given native context. NDoc_Delete is its counterpart, and
		/// Dispose calls it.
		/// </summary>
		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_New", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static nint NewDocument(nint context);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_New", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static nint NewDocumentX64(nint context);

		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_Delete", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static void DeleteDocument(nint doc);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_Delete", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static void DeleteDocumentX64(nint doc);

		/// <summary>
		/// HostCallback is marshalled to a function pointer that native code may keep. The
		/// wrapper's caller owns the delegate's lifetime.
		/// </summary>
		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_SetHost", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static void SetHost(nint doc, HostCallback callback);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_SetHost", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static void SetHostX64(nint doc, HostCallback callback);

		/// <summary>
		/// HtmlEmbedCallback is marshalled the same way as the host callback and carries the same
		/// lifetime rule.
		/// </summary>
		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_SetHTMLEmbedCallback", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static void SetHtmlEmbedCallback(nint doc, HtmlEmbedCallback callback);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_SetHTMLEmbedCallback", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static void SetHtmlEmbedCallbackX64(nint doc, HtmlEmbedCallback callback);

		/// <summary>
		/// ids and parameters arrive as pointers to the array contents, with their counts passed
		/// separately.
		/// </summary>
		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_UpdateHtmlParams", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static void UpdateHtmlParams(nint doc, string url, nint userData, int[] ids, int idCount, int flags, HtmlParam[] parameters, int paramCount, nint state);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_UpdateHtmlParams", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static void UpdateHtmlParamsX64(nint doc, string url, nint userData, int[] ids, int idCount, int flags, HtmlParam[] parameters, int paramCount, nint state);

		/// <summary>
		/// Page property getter and setter pair, both taking only the document pointer plus the
		/// value.
		/// </summary>
		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_get_Page", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static int GetPage(nint doc);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_get_Page", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static int GetPageX64(nint doc);

		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_put_Page", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static void SetPage(nint doc, int value);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_put_Page", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static void SetPageX64(nint doc, int value);

		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_get_Width", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static double GetWidth(nint doc);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_get_Width", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static double GetWidthX64(nint doc);

		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_put_Width", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static void SetWidth(nint doc, double value);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_put_Width", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static void SetWidthX64(nint doc, double value);

		/// <summary>
		/// The object getters from here on return native pointers that the managed wrappers wrap
		/// without registering them.
		/// </summary>
		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_get_Color", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static nint GetColor(nint doc);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_get_Color", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static nint GetColorX64(nint doc);

		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_get_Pos", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static nint GetPos(nint doc);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_get_Pos", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static nint GetPosX64(nint doc);

		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_get_Rect", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static nint GetRect(nint doc);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_get_Rect", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static nint GetRectX64(nint doc);

		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_get_MediaBox", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static nint GetMediaBox(nint doc);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_get_MediaBox", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static nint GetMediaBoxX64(nint doc);

		/// <summary>
		/// Crop box import with the same shape as the media box import.
		/// </summary>
		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_get_CropBox", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static nint GetCropBox(nint doc);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_get_CropBox", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static nint GetCropBoxX64(nint doc);

		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_get_RenderOpts", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static nint GetRenderOptions(nint doc);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_get_RenderOpts", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static nint GetRenderOptionsX64(nint doc);

		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_get_TextStyle", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static nint GetTextStyle(nint doc);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_get_TextStyle", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static nint GetTextStyleX64(nint doc);

		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_get_Transform", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static nint GetTransform(nint doc);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_get_Transform", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static nint GetTransformX64(nint doc);

		/// <summary>
		/// With a BStr return, the marshaller converts the native BSTR to a string and frees the
		/// native copy.
		/// </summary>
		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_get_License", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public extern static string GetLicense(nint doc);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_get_License", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public extern static string GetLicenseX64(nint doc);

		/// <summary>
		/// Root and outline come back as int ids rather than pointers.
		/// </summary>
		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_get_Root", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static int GetRoot(nint doc);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_get_Root", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static int GetRootX64(nint doc);

		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_get_Outline", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static int GetOutline(nint doc);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_get_Outline", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static int GetOutlineX64(nint doc);

		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_get_Layer", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static int GetLayer(nint doc);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_get_Layer", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static int GetLayerX64(nint doc);

		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_put_Layer", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static void SetLayer(nint doc, int value);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_put_Layer", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static void SetLayerX64(nint doc, int value);

		/// <summary>
		/// Layer count is available alongside the current layer getter and setter.
		/// </summary>
		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_get_LayerCount", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static int GetLayerCount(nint doc);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_get_LayerCount", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static int GetLayerCountX64(nint doc);

		/// <summary>
		/// Adds a page at the given position and returns an int id, like most Add imports.
		/// </summary>
		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_AddPage", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static int AddPage(nint doc, int position);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_AddPage", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static int AddPageX64(nint doc, int position);

		/// <summary>
		/// The font pointer, name and language go across together; the bool is a four-byte BOOL.
		/// </summary>
		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_AddFont", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static int AddFont(nint doc, nint font, string name, string language, bool option);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_AddFont", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static int AddFontX64(nint doc, nint font, string name, string language, bool option);

		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_AddText", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static int AddText(nint doc, string text, int length);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_AddText", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static int AddTextX64(nint doc, string text, int length);

		/// <summary>
		/// The chainId argument links added HTML content to an existing chain, identified by its
		/// int id.
		/// </summary>
		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_AddHtml", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static int AddHtml(nint doc, string text, int length, int chainId);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_AddHtml", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static int AddHtmlX64(nint doc, string text, int length, int chainId);

		/// <summary>
		/// Measuring works on a font in a native context rather than on a document. position is
		/// passed by reference, so the native side can both read it and update it, and the callback
		/// is kept alive only while the call runs.
		/// </summary>
		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_MeasureText", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static double MeasureText(nint context, nint font, string text, int length, double size, double spacing, double wordSpacing, bool flagA, bool flagB, double scale, bool flagC, int start, int count, int mode, ref int position, AtomHandle.AtomArrayCallback callback);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_MeasureText", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static double MeasureTextX64(nint context, nint font, string text, int length, double size, double spacing, double wordSpacing, bool flagA, bool flagB, double scale, bool flagC, int start, int count, int mode, ref int position, AtomHandle.AtomArrayCallback callback);

		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_FitText", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static int FitText(nint doc, string text, int length);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_FitText", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static int FitTextX64(nint doc, string text, int length);

		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_FitHtml", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static int FitHtml(nint doc, string text, int length);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_FitHtml", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static int FitHtmlX64(nint doc, string text, int length);

		/// <summary>
		/// The text rectangle is given as two corner points, and the direction uses
		/// TextFormatting.TextDirection. RenderCallback and userData let the native side call back
		/// during formatting.
		/// </summary>
		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_FormatString", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static int FormatString(nint doc, string text, int length, nint font, string language, bool flagA, bool flagB, bool flagC, bool flagD, nint style, double size, int alignment, double x1, double y1, double x2, double y2, TextFormatting.TextDirection direction, nint state, RenderCallback callback, nint userData);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_FormatString", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static int FormatStringX64(nint doc, string text, int length, nint font, string language, bool flagA, bool flagB, bool flagC, bool flagD, nint style, double size, int alignment, double x1, double y1, double x2, double y2, TextFormatting.TextDirection direction, nint state, RenderCallback callback, nint userData);

		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_AddLine", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static int AddLine(nint doc, double x1, double y1, double x2, double y2);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_AddLine", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static int AddLineX64(nint doc, double x1, double y1, double x2, double y2);

		/// <summary>
		/// The image-adding imports return an int id, and failure text arrives as a BSTR out
		/// string.
		/// </summary>
		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_AddImageData", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static int AddImageData(nint doc, byte[] data, int length, int frame, bool option, [MarshalAs(UnmanagedType.BStr)] out string error);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_AddImageData", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static int AddImageDataX64(nint doc, byte[] data, int length, int frame, bool option, [MarshalAs(UnmanagedType.BStr)] out string error);

		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_AddImagePath", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static int AddImagePath(nint doc, string path, int frame, bool option, [MarshalAs(UnmanagedType.BStr)] out string error);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_AddImagePath", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static int AddImagePathX64(nint doc, string path, int frame, bool option, [MarshalAs(UnmanagedType.BStr)] out string error);

		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_AddImageFile", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static int AddImageFile(nint doc, string path, int frame, bool option, [MarshalAs(UnmanagedType.BStr)] out string error);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_AddImageFile", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static int AddImageFileX64(nint doc, string path, int frame, bool option, [MarshalAs(UnmanagedType.BStr)] out string error);

		/// <summary>
		/// Takes two delegates, a path loader callback and a URL load callback, alongside the
		/// conversion options.
		/// </summary>
		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_AddImageUrl", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static int AddImageUrl(nint doc, string url, string optionText, int mode, int width, int flags, ConversionOptions.Settings options, PathLoader.PathLoadCallback loadCallback, UrlLoadCallback urlCallback, [MarshalAs(UnmanagedType.BStr)] out string error);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_AddImageUrl", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static int AddImageUrlX64(nint doc, string url, string optionText, int mode, int width, int flags, ConversionOptions.Settings options, PathLoader.PathLoadCallback loadCallback, UrlLoadCallback urlCallback, [MarshalAs(UnmanagedType.BStr)] out string error);

		/// <summary>
		/// The HTML goes across as a byte array with its length, together with width, height,
		/// RenderOptions and a state pointer.
		/// </summary>
		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_AddImageUrlGecko", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static int AddImageUrlGecko(nint doc, double width, double height, byte[] html, int htmlLength, int flags, RenderOptions renderOptions, nint state, [MarshalAs(UnmanagedType.BStr)] out string error);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_AddImageUrlGecko", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static int AddImageUrlGeckoX64(nint doc, double width, double height, byte[] html, int htmlLength, int flags, RenderOptions renderOptions, nint state, [MarshalAs(UnmanagedType.BStr)] out string error);

		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_AddImageID", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static int AddImageID(nint doc, int id);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_AddImageID", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static int AddImageIDX64(nint doc, int id);

		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_AddImageCopy", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static int AddImageCopy(nint doc, int id);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_AddImageCopy", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static int AddImageCopyX64(nint doc, int id);

		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_AddImageToChain", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static int AddImageToChain(nint doc, int id);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_AddImageToChain", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static int AddImageToChainX64(nint doc, int id);

		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_AddImageObj", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static int AddImageObj(nint doc, nint image, bool flagA, bool flagB, bool flagC, [MarshalAs(UnmanagedType.BStr)] out string error);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_AddImageObj", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static int AddImageObjX64(nint doc, nint image, bool flagA, bool flagB, bool flagC, [MarshalAs(UnmanagedType.BStr)] out string error);

		/// <summary>
		/// Adds content from a source document by frame, with a rectangle pointer, an option and a
		/// state pointer. The StateCreate and StateDestroy imports below produce and release that
		/// kind of state.
		/// </summary>
		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_AddImageDoc", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static int AddImageDoc(nint doc, nint source, int frame, nint rect, bool option, nint state);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_AddImageDoc", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static int AddImageDocX64(nint doc, nint source, int frame, nint rect, bool option, nint state);

		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_AddImageDocStateCreate", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static nint AddImageDocStateCreate(nint doc);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_AddImageDocStateCreate", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static nint AddImageDocStateCreateX64(nint doc);

		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_AddImageDocStateDestroy", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static void AddImageDocStateDestroy(nint doc, nint state);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_AddImageDocStateDestroy", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static void AddImageDocStateDestroyX64(nint doc, nint state);

		/// <summary>
		/// The map pointer is passed by reference so the native side can write it. The int return
		/// accompanies it.
		/// </summary>
		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_AddImageDocStateGetMap", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static int AddImageDocStateGetMap(nint doc, nint state, ref nint map);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_AddImageDocStateGetMap", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static int AddImageDocStateGetMapX64(nint doc, nint state, ref nint map);

		/// <summary>
		/// Native attribute read. The returned BSTR becomes the string that the typed
		/// Get...Attribute wrappers parse.
		/// </summary>
		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_GetInfo", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public extern static string GetInfo(nint doc, int id, string key, ConversionOptions.Settings options);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_GetInfo", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public extern static string GetInfoX64(nint doc, int id, string key, ConversionOptions.Settings options);

		/// <summary>
		/// Rectangle outline and fill take two corner radii. The outline form adds one bool option.
		/// </summary>
		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_FrameRect", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static int FrameRect(nint doc, double radiusX, double radiusY, bool option);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_FrameRect", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static int FrameRectX64(nint doc, double radiusX, double radiusY, bool option);

		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_FillRect", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static int FillRect(nint doc, double radiusX, double radiusY);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_FillRect", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static int FillRectX64(nint doc, double radiusX, double radiusY);

		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_DeleteItem", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static void DeleteItem(nint doc, int id);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_DeleteItem", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static void DeleteItemX64(nint doc, int id);

		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_MakeConformant", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static void MakeConformant(nint doc, ConversionOptions.Settings options, [MarshalAs(UnmanagedType.BStr)] out string error);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_MakeConformant", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static void MakeConformantX64(nint doc, ConversionOptions.Settings options, [MarshalAs(UnmanagedType.BStr)] out string error);

		/// <summary>
		/// Two Save overloads bind to the same entry point. The nint one sends a raw file value and
		/// returns nothing. The SafeFileHandle one has the marshaller hold a reference on the
		/// handle during the call, and it returns a long.
		/// </summary>
		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_Save", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static void Save(nint doc, string path, nint file, ConversionOptions.Settings options, [MarshalAs(UnmanagedType.BStr)] out string error);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_Save", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static void SaveX64(nint doc, string path, nint file, ConversionOptions.Settings options, [MarshalAs(UnmanagedType.BStr)] out string error);

		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_Save", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static long Save(nint doc, string path, SafeFileHandle file, ConversionOptions.Settings options, [MarshalAs(UnmanagedType.BStr)] out string error);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_Save", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static long SaveX64(nint doc, string path, SafeFileHandle file, ConversionOptions.Settings options, [MarshalAs(UnmanagedType.BStr)] out string error);

		/// <summary>
		/// The page list goes as an int array with its count. The result comes back as a native
		/// pointer with a long length.
		/// </summary>
		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_GetData", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static void GetData(nint doc, ConversionOptions.Settings options, int[] pages, int pageCount, out nint data, out long length, [MarshalAs(UnmanagedType.BStr)] out string error);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_GetData", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static void GetDataX64(nint doc, ConversionOptions.Settings options, int[] pages, int pageCount, out nint data, out long length, [MarshalAs(UnmanagedType.BStr)] out string error);

		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_ConvertTextToData", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static void ConvertTextToData(nint doc, int id, int mode, string text, int length, bool flagA, bool flagB, bool flagC, out nint data, out int dataLength, [MarshalAs(UnmanagedType.BStr)] out string error);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_ConvertTextToData", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static void ConvertTextToDataX64(nint doc, int id, int mode, string text, int length, bool flagA, bool flagB, bool flagC, out nint data, out int dataLength, [MarshalAs(UnmanagedType.BStr)] out string error);

		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_ConvertATextToData", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static void ConvertATextToData(nint doc, int id, int mode, byte[] text, int length, bool flagA, bool flagB, bool flagC, out nint data, out int dataLength, [MarshalAs(UnmanagedType.BStr)] out string error);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_ConvertATextToData", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static void ConvertATextToDataX64(nint doc, int id, int mode, byte[] text, int length, bool flagA, bool flagB, bool flagC, out nint data, out int dataLength, [MarshalAs(UnmanagedType.BStr)] out string error);

		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_ReadPath", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static void ReadPath(nint doc, string path, string hint, int mode, int flags, ConversionOptions.Settings options, [MarshalAs(UnmanagedType.BStr)] out string error);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_ReadPath", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static void ReadPathX64(nint doc, string path, string hint, int mode, int flags, ConversionOptions.Settings options, [MarshalAs(UnmanagedType.BStr)] out string error);

		/// <summary>
		/// The two ReadData overloads share one entry point. One pins a managed byte array, the
		/// other takes a raw native pointer, and both send a long length.
		/// </summary>
		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_ReadData", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static void ReadData(nint doc, byte[] data, long length, string hint, int mode, int flags, ConversionOptions.Settings options, [MarshalAs(UnmanagedType.BStr)] out string error);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_ReadData", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static void ReadDataX64(nint doc, byte[] data, long length, string hint, int mode, int flags, ConversionOptions.Settings options, [MarshalAs(UnmanagedType.BStr)] out string error);

		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_ReadData", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static void ReadData(nint doc, nint data, long length, string hint, int mode, int flags, ConversionOptions.Settings options, [MarshalAs(UnmanagedType.BStr)] out string error);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_ReadData", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static void ReadDataX64(nint doc, nint data, long length, string hint, int mode, int flags, ConversionOptions.Settings options, [MarshalAs(UnmanagedType.BStr)] out string error);

		/// <summary>
		/// The data pointer is passed by reference, so the native side can replace the caller's
		/// pointer value.
		/// </summary>
		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_ReadDataAdopt", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static void ReadDataAdopt(nint doc, ref nint data, long capacity, long length, string hint, int mode, int flags, ConversionOptions.Settings options, [MarshalAs(UnmanagedType.BStr)] out string error);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_ReadDataAdopt", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static void ReadDataAdoptX64(nint doc, ref nint data, long capacity, long length, string hint, int mode, int flags, ConversionOptions.Settings options, [MarshalAs(UnmanagedType.BStr)] out string error);

		/// <summary>
		/// Embeds a font by pointer, name and language with three bool options, returning an int
		/// id.
		/// </summary>
		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_EmbedFont", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static int EmbedFont(nint doc, nint font, string name, string language, bool flagA, bool flagB, bool flagC);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_EmbedFont", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static int EmbedFontX64(nint doc, nint font, string name, string language, bool flagA, bool flagB, bool flagC);

		/// <summary>
		/// Three SetInfo overloads share one entry point. A string, a char array and a
		/// StringBuilder all reach the native side as UTF-16 text with a separate length.
		/// </summary>
		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_SetInfo", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static void SetInfo(nint doc, int id, string key, string value, int length);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_SetInfo", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static void SetInfoX64(nint doc, int id, string key, string value, int length);

		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_SetInfo", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static void SetInfo(nint doc, int id, string key, char[] value, int length);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_SetInfo", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static void SetInfoX64(nint doc, int id, string key, char[] value, int length);

		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_SetInfo", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static void SetInfo(nint doc, int id, string key, StringBuilder value, int length);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_SetInfo", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static void SetInfoX64(nint doc, int id, string key, StringBuilder value, int length);

		/// <summary>
		/// Typed attribute setters that skip string formatting on the managed side.
		/// </summary>
		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_SetInfoInt", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static void SetInfoInt(nint doc, int id, string key, int value);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_SetInfoInt", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static void SetInfoIntX64(nint doc, int id, string key, int value);

		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_SetInfoInt64", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static void SetInfoInt64(nint doc, int id, string key, long value);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_SetInfoInt64", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static void SetInfoInt64X64(nint doc, int id, string key, long value);

		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_SetInfoDouble", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static void SetInfoDouble(nint doc, int id, string key, double value);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_SetInfoDouble", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static void SetInfoDoubleX64(nint doc, int id, string key, double value);

		/// <summary>
		/// Adds a bookmark by path with an initial open state.
		/// </summary>
		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_AddBookmark", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static int AddBookmark(nint doc, string path, bool open);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_AddBookmark", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static int AddBookmarkX64(nint doc, string path, bool open);

		/// <summary>
		/// Creates an object from a definition string and returns its id.
		/// </summary>
		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_AddObject", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static int AddObject(nint doc, string definition);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_AddObject", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static int AddObjectX64(nint doc, string definition);

		/// <summary>
		/// Flatten returns an int result.
		/// </summary>
		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_Flatten", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static int Flatten(nint doc);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_Flatten", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static int FlattenX64(nint doc);

		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_Clear", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static void Clear(nint doc);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_Clear", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static void ClearX64(nint doc);

		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_AddGrid", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static int AddGrid(nint doc);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_AddGrid", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static int AddGridX64(nint doc);

		/// <summary>
		/// Page number get and put pair; the setter also returns an int.
		/// </summary>
		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_get_PageNumber", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static int GetPageNumber(nint doc);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_get_PageNumber", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static int GetPageNumberX64(nint doc);

		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_put_PageNumber", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static int SetPageNumber(nint doc, int value);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_put_PageNumber", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static int SetPageNumberX64(nint doc, int value);

		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_get_PageCount", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static int GetPageCount(nint doc);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_get_PageCount", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static int GetPageCountX64(nint doc);

		/// <summary>
		/// Translate between page numbers and page ids in both directions.
		/// </summary>
		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_GetPageByNumber", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static int GetPageByNumber(nint doc, int pageNumber);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_GetPageByNumber", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static int GetPageByNumberX64(nint doc, int pageNumber);

		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_GetPageNumberByID", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static int GetPageNumberByID(nint doc, int pageId);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_GetPageNumberByID", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static int GetPageNumberByIDX64(nint doc, int pageId);

		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_get_Encryption", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static nint GetEncryption(nint doc);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_get_Encryption", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static nint GetEncryptionX64(nint doc);

		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_Append", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static void Append(nint doc, nint other);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_Append", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static void AppendX64(nint doc, nint other);

		/// <summary>
		/// Arc geometry: start and end angles, a centre point, two radii and a filled flag.
		/// </summary>
		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_AddArc", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static int AddArc(nint doc, double startAngle, double endAngle, double centerX, double centerY, double radiusX, double radiusY, bool filled);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_AddArc", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static int AddArcX64(nint doc, double startAngle, double endAngle, double centerX, double centerY, double radiusX, double radiusY, bool filled);

		/// <summary>
		/// Options and units getters return BSTR strings. The wrappers in this struct use only the
		/// setters.
		/// </summary>
		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_get_Options", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public extern static string GetOptions(nint doc);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_get_Options", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public extern static string GetOptionsX64(nint doc);

		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_put_Options", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static void SetOptions(nint doc, string value);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_put_Options", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static void SetOptionsX64(nint doc, string value);

		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_get_Units", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public extern static string GetUnits(nint doc);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_get_Units", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public extern static string GetUnitsX64(nint doc);

		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_put_Units", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static void SetUnits(nint doc, string value);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_put_Units", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static void SetUnitsX64(nint doc, string value);

		/// <summary>
		/// The unsuffixed TopDown getter is bound to the 64-bit DLL, and GetTopDownX86 to the
		/// 32-bit one.
		/// </summary>
		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_get_TopDown", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static bool GetTopDownX86(nint doc);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_get_TopDown", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static bool GetTopDown(nint doc);

		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_put_TopDown", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static void SetTopDown(nint doc, bool value);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_put_TopDown", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static void SetTopDownX64(nint doc, bool value);

		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_get_Soup", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static nint GetSoup(nint doc);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_get_Soup", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static nint GetSoupX64(nint doc);

		/// <summary>
		/// Same reversed naming for the ColorSpace getter: the unsuffixed name is the 64-bit
		/// import.
		/// </summary>
		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_get_ColorSpace", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static int GetColorSpaceX86(nint doc);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_get_ColorSpace", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static int GetColorSpace(nint doc);

		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_put_ColorSpace", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static void SetColorSpace(nint doc, int value);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_put_ColorSpace", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static void SetColorSpaceX64(nint doc, int value);

		/// <summary>
		/// Adds a colour space from a file path, with the error returned as a BSTR.
		/// </summary>
		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_AddColorSpaceFile", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static int AddColorSpaceFile(nint doc, string path, [MarshalAs(UnmanagedType.BStr)] out string error);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_AddColorSpaceFile", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static int AddColorSpaceFileX64(nint doc, string path, [MarshalAs(UnmanagedType.BStr)] out string error);

		/// <summary>
		/// Adds a named spot colour space with a colour string.
		/// </summary>
		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_AddColorSpaceSpot", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static int AddColorSpaceSpot(nint doc, string name, string color);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_AddColorSpaceSpot", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static int AddColorSpaceSpotX64(nint doc, string name, string color);

		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_AddOval", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static int AddOval(nint doc, bool filled);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_AddOval", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static int AddOvalX64(nint doc, bool filled);

		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_AddPie", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static int AddPie(nint doc, double startAngle, double endAngle, bool filled);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_AddPie", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static int AddPieX64(nint doc, double startAngle, double endAngle, bool filled);

		/// <summary>
		/// The point array is pinned, and only count entries starting at start are read.
		/// </summary>
		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_AddPolyDoubleArray", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static int AddPolyDoubleArray(nint doc, double[] points, int start, int count, bool filled);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_AddPolyDoubleArray", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static int AddPolyDoubleArrayX64(nint doc, double[] points, int start, int count, bool filled);

		/// <summary>
		/// Remaps pages from a slice of an int array, together with one bool option.
		/// </summary>
		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_RemapPagesIntArray", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static void RemapPagesIntArray(nint doc, int[] map, int start, int count, bool option);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_RemapPagesIntArray", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static void RemapPagesIntArrayX64(nint doc, int[] map, int start, int count, bool option);

		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_MakeFieldsUnique", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static void MakeFieldsUnique(nint doc, string prefix);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_MakeFieldsUnique", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static void MakeFieldsUniqueX64(nint doc, string prefix);

		/// <summary>
		/// RenderOptions is passed by value to both RenderSave imports.
		/// </summary>
		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_RenderSave", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static void RenderSave(nint doc, string path, bool option, RenderOptions options, [MarshalAs(UnmanagedType.BStr)] out string error);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_RenderSave", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static void RenderSaveX64(nint doc, string path, bool option, RenderOptions options, [MarshalAs(UnmanagedType.BStr)] out string error);

		/// <summary>
		/// The buffer is pinned for the call. data, length and state are written back as out
		/// values.
		/// </summary>
		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_RenderGetData", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static void RenderGetData(nint doc, string path, bool option, byte[] buffer, int bufferLength, out nint data, out int length, out nint state, [MarshalAs(UnmanagedType.BStr)] out string error);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_RenderGetData", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static void RenderGetDataX64(nint doc, string path, bool option, byte[] buffer, int bufferLength, out nint data, out int length, out nint state, [MarshalAs(UnmanagedType.BStr)] out string error);

		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_RenderGetBitmap", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static void RenderGetBitmap(nint doc, int mode, int width, int height, int stride, nint bits, [MarshalAs(UnmanagedType.BStr)] out string error);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_RenderGetBitmap", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static void RenderGetBitmapX64(nint doc, int mode, int width, int height, int stride, nint bits, [MarshalAs(UnmanagedType.BStr)] out string error);

		/// <summary>
		/// The stream length comes back as an unsigned 64-bit value, with no conversion applied.
		/// </summary>
		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_GetUnderlyingStreamData", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static void GetUnderlyingStreamData(nint doc, out nint data, out ulong length);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_GetUnderlyingStreamData", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static void GetUnderlyingStreamDataX64(nint doc, out nint data, out ulong length);

		/// <summary>
		/// Generic dispatcher: a method id, start, mode and argument string go in, and a BSTR
		/// result and a BSTR error come out.
		/// </summary>
		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_InvokeMethod", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public extern static string InvokeMethod(nint doc, int methodId, int start, int mode, string args, [MarshalAs(UnmanagedType.BStr)] out string error);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_InvokeMethod", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public extern static string InvokeMethodX64(nint doc, int methodId, int start, int mode, string args, [MarshalAs(UnmanagedType.BStr)] out string error);

		/// <summary>
		/// Static form of the dispatcher that runs against a context pointer instead of a document.
		/// </summary>
		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_InvokeStaticMethod", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public extern static string InvokeStaticMethod(nint context, int methodId, int start, int mode, string args, [MarshalAs(UnmanagedType.BStr)] out string error);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_InvokeStaticMethod", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public extern static string InvokeStaticMethodX64(nint context, int methodId, int start, int mode, string args, [MarshalAs(UnmanagedType.BStr)] out string error);

		/// <summary>
		/// Returns a native render object pointer for the document, with failure text as a BSTR.
		/// </summary>
		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_CreatePageRender", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static nint CreatePageRender(nint doc, [MarshalAs(UnmanagedType.BStr)] out string error);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_CreatePageRender", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static nint CreatePageRenderX64(nint doc, [MarshalAs(UnmanagedType.BStr)] out string error);

		/// <summary>
		/// Adds a pattern object by pointer, returning an id and a BSTR error.
		/// </summary>
		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_AddPattern", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static int AddPattern(nint doc, nint pattern, [MarshalAs(UnmanagedType.BStr)] out string error);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_AddPattern", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static int AddPatternX64(nint doc, nint pattern, [MarshalAs(UnmanagedType.BStr)] out string error);

		/// <summary>
		/// Reversed naming: GetPatternIDInt is the 64-bit import and GetPatternIDIntX86 the 32-bit
		/// one.
		/// </summary>
		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_GetPatternID", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static int GetPatternIDIntX86(nint doc);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_GetPatternID", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static int GetPatternIDInt(nint doc);

		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_PutPatternID", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static void PutPatternID(nint doc, int id);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_PutPatternID", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static void PutPatternIDX64(nint doc, int id);

		/// <summary>
		/// The callback receives each exporter name in turn during the call.
		/// </summary>
		[DllImport("ImageGlue8-32.dll", EntryPoint = "NDoc_GetExporters", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static void GetExporters(nint context, AtomHandle.StringEnumCallback callback, [MarshalAs(UnmanagedType.BStr)] out string error);
		[DllImport("ImageGlue8-64.dll", EntryPoint = "NDoc_GetExporters", ExactSpelling = true, SetLastError=true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public extern static void GetExportersX64(nint context, AtomHandle.StringEnumCallback callback, [MarshalAs(UnmanagedType.BStr)] out string error);
	}

	/// <summary>
	/// Signature of the embed callback. Both strings arrive as null-terminated UTF-16, and the data
	/// and extra blocks arrive as raw pointers with their lengths.
	/// </summary>
	internal delegate void HtmlEmbedCallback([MarshalAs(UnmanagedType.LPWStr)] string name, [MarshalAs(UnmanagedType.LPWStr)] string value, int length, bool flag, nint data, int dataLength, nint extra, int extraLength, nint state);

	/// <summary>
	/// Render callback: a pixel data pointer with its width and height, plus the state pointer that
	/// was passed into the formatting call.
	/// </summary>
	internal delegate void RenderCallback(nint data, int width, int height, nint state);

	/// <summary>
	/// Returns its result as a BSTR and reports failure through the out error, also a BSTR. The
	/// many pointer and count pairs are passed as raw values with no managed conversion.
	/// </summary>
	[return: MarshalAs(UnmanagedType.BStr)]
	internal delegate string TextCallback(TextCallbackArgs args, nint pointerA, int countA, nint pointerB, nint pointerC, nint pointerD, nint pointerE, nint pointerF, int countB, nint pointerG, int countC, nint pointerH, int countD, nint pointerI, int countE, [MarshalAs(UnmanagedType.BStr)] out string error);

	/// <summary>
	/// The name arrives as a UTF-16 string. The host arrives as a COM IDispatch pointer, which the
	/// marshaller wraps in a managed object.
	/// </summary>
	internal delegate void HostCallback([MarshalAs(UnmanagedType.LPWStr)] string name, [MarshalAs(UnmanagedType.IDispatch)] object host);
}
