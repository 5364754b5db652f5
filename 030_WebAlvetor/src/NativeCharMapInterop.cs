/*
 * Wraps a native font handle as a value type compared by handle, and reads a font's flags, metrics
 * and names from the native ImageGlue library through P/Invoke. Font enumeration is callback
 * driven: LoadFonts passes a FontCollector's Collect method to the native enumerator, which hands
 * it each font's handle info and a slot index. The collector fills a new array, reusing wrapper
 * objects from an earlier array whose handles match and building the rest through a factory.
 * FontNameCollector is a simpler callback that only gathers non-null handle infos. Each native
 * import comes as a 32-bit and 64-bit pair, and GetKernings picks one with Product.Uses32Bit.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Security;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Text;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Markup;
using System.Windows.Threading;
using System.Windows.Xps;
using System.Windows.Xps.Packaging;
using System.Windows.Xps.Serialization;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Net.Sockets;
using Microsoft.Win32;
using System.Diagnostics.CodeAnalysis;

[StructLayout(LayoutKind.Auto), SecuritySafeCritical]
internal partial struct NativeCharMapInterop : IAtomHandle, IEquatable<NativeCharMapInterop> {
	/// <summary>
	/// Raw native font handle; equality and hashing of this struct depend only on this value.
	/// </summary>
	private IntPtr h_;
	internal NativeCharMapInterop(IntPtr p) {
		h_ = p;
	}
	public bool IsValid() {
		return h_ == IntPtr.Zero;
	}
	internal IntPtr GetHandle() {
		return h_;
	}
	/// <summary>
	/// Boxed comparison falls back to the handle equality of operator ==, so two wrappers of the
	/// same native font are equal.
	/// </summary>
	public override bool Equals(object obj) {
		return obj is NativeCharMapInterop && this == (NativeCharMapInterop)obj;
	}
	/// <summary>
	/// Hashes the handle alone, which keeps hashing consistent with ==; Collect relies on this when
	/// it uses instances as dictionary keys.
	/// </summary>
	public override int GetHashCode() {
		return h_.GetHashCode();
	}
	public static bool operator ==(NativeCharMapInterop a, NativeCharMapInterop b) {
		return a.h_ == b.h_;
	}
	public static bool operator !=(NativeCharMapInterop a, NativeCharMapInterop b) {
		return a.h_ != b.h_;
	}
	public bool Equals(NativeCharMapInterop other) {
		return this == other;
	}
	/// <summary>
	/// Rebuilds the font array of length n for one font type, reusing wrappers from former whose
	/// handle is still enumerated and creating the rest with factory; former may be null, in which
	/// case every wrapper is new.
	/// </summary>
	public static XFontT[] LoadFonts<XFontT, XFontFactoryT>(FontStore.FontType fontType, XFontFactoryT factory, XFontT[] former, int n) where XFontT : class, AtomBase<NativeCharMapInterop> where XFontFactoryT : IGlueFontFactory<XFontT, NativeCharMapInterop> {
		FontCollector<XFontT, XFontFactoryT> handler = new FontCollector<XFontT, XFontFactoryT>(factory, former, n);
		// The collector's Collect method is passed as the enumeration callback, with a zero data
		// pointer and zero as the last argument.
		LoadFonts(fontType, new EnumFontCallback(handler.Collect), IntPtr.Zero, 0);
		// Slots for which the enumerator reported a zero handle, or that it never reached, stay
		// null in the returned array.
		return handler.newFonts_;
	}
	/// <summary>
	/// Per-call state for one LoadFonts enumeration; it is not shared between calls.
	/// </summary>
	private sealed class FontCollector<T0, T1> where T0 : class, AtomBase<NativeCharMapInterop> where T1 : IGlueFontFactory<T0, NativeCharMapInterop> {
		public T1 Factory;
		public T0[] former_;
		public T0[] newFonts_;
		/// <summary>
		/// Lazily built map from handle to former wrapper, created only at the first slot where
		/// positional reuse fails.
		/// </summary>
		public Dictionary<NativeCharMapInterop, T0> formerByHandle_;
		public FontCollector(T1 factory_p, T0[] former_p, int n) {
			Factory = factory_p;
			former_ = former_p;
			newFonts_ = new T0[n];
		}
		/// <summary>
		/// Fills newFonts_[idx] for one enumerated font and returns the next index, or -1 once the
		/// array is full. Reuse is tried in two steps: first the former wrapper in the same slot,
		/// and, after the first mismatch, a handle lookup over the remaining former entries.
		/// </summary>
		public int Collect(IntPtr data, NativeCharMapInterop.FontHandleInfo c, int idx) {
			// With n = 3, idx 0 returns 1, idx 1 returns 2, and idx 2 returns -1 because 3 >= 3,
			// so the callback never asks for a slot past the array.
			int result = (idx + 1 >= this.newFonts_.Length) ? -1 : (idx + 1);
			// Zero handles fill no slot but still advance the index, leaving a null at idx.
			if(c.Handle == IntPtr.Zero) {
				return result;
			}
			// With no earlier array, nothing can be reused, so each font gets a fresh wrapper.
			if(this.former_ == null) {
				this.newFonts_[idx] = this.Factory.Create(c);
			} else {
				NativeCharMapInterop x = new NativeCharMapInterop(c.Handle);
				// Positional checks run only until the dictionary exists; once it is built, every
				// later slot uses the lookup below.
				if(this.formerByHandle_ == null && idx < this.former_.Length) {
					// Fast path: if the same slot already held a wrapper for this handle, it is
					// kept without building the dictionary.
					if(this.former_[idx] != null && x == this.former_[idx].NPtr) {
						this.newFonts_[idx] = this.former_[idx];
						return result;
					}
					// Indexes only former[idx..]; earlier slots matched positionally and were
					// already reused.
					for(int i = idx; i < this.former_.Length; i++) {
						if(this.former_[i] != null) {
							if(this.formerByHandle_ == null) {
								this.formerByHandle_ = new Dictionary<NativeCharMapInterop, T0>();
							}
							// Dictionary.Add throws ArgumentException if two former wrappers share
							// a handle, so former entries from idx onward must have distinct NPtr
							// values.
							this.formerByHandle_.Add(this.former_[i].NPtr, this.former_[i]);
						}
					}
				}
				// TryGetValue writes straight into the slot; on a miss it stores null, which the
				// factory result then overwrites. The miss branch also covers idx beyond former's
				// length before any dictionary exists.
				if(this.formerByHandle_ == null || !this.formerByHandle_.TryGetValue(x, out this.newFonts_[idx])) {
					this.newFonts_[idx] = this.Factory.Create(c);
				}
			}
			return result;
		}
	}
	/// <summary>
	/// Enumeration callback that just records the handle info of each non-zero font it is given.
	/// </summary>
	internal sealed class FontNameCollector {
		/// <summary>
		/// Stays null until the first non-zero handle arrives, so an enumeration with no fonts
		/// leaves it null rather than empty.
		/// </summary>
		public List<NativeCharMapInterop.FontHandleInfo> list_;
		public FontNameCollector() {
		}
		public int AddHandle(IntPtr data, NativeCharMapInterop.FontHandleInfo c, int idx) {
			if(c.Handle != IntPtr.Zero) {
				if(this.list_ == null) {
					this.list_ = new List<NativeCharMapInterop.FontHandleInfo>();
				}
				this.list_.Add(c);
			}
			// Returns 1 for every call, whatever idx is, unlike Collect, which returns the next
			// slot or -1.
			return 1;
		}
	}
	/// <summary>
	/// Callback signature shared by the native enumerators: an opaque data pointer, the current
	/// font's handle info and a slot index; the returned int goes back to the native side.
	/// </summary>
	internal delegate int EnumFontCallback(IntPtr p0, NativeCharMapInterop.FontHandleInfo p1, int p2);
	/// <summary>
	/// Marshaled by value to and from native code (NFont_GetFontWithStyle returns it directly), so
	/// field order and types must match the native layout.
	/// </summary>
	internal struct FontHandleInfo {
		public IntPtr Handle;
		/// <summary>
		/// Flag kept as a byte holding 0 or 1 instead of a bool; IsSet and SetFlag convert.
		/// </summary>
		public byte more_;
		/// <summary>
		/// Fields are assigned before SetFlag is called because a struct constructor must fully
		/// assign this before calling an instance method.
		/// </summary>
		public FontHandleInfo(NativeCharMapInterop c, bool more) {
			this.more_ = 0;
			this.Handle = c.GetHandle();
			this.SetFlag(more);
		}
		public bool IsSet() {
			return this.more_ != 0;
		}
		public void SetFlag(bool value) {
			this.more_ = (byte)(value ? 1 : 0);
		}
	}
	/// <summary>
	/// Fetches kerning data into codes and returns the native call's int result. The native side
	/// receives sm_.GetPointer as an IntPtrProvider, and the array is read from sm_.Items only
	/// after the pin is released.
	/// </summary>
	public int GetKernings(out int[] codes) {
		Atom2.ArrayPin<int> sm_ = new Atom2.ArrayPin<int>();
		// Called before the try, so if it throws, no native call is made and there is nothing to
		// unpin.
		ProductGuard.ObtainLicense();
		int result;
		try {
			// The two branches differ only in which DLL's export they call: the 32-bit import or
			// the 64-bit one with suffix 2.
			result = (WebAlvetor.IG.Internal.Product.Uses32Bit ? NativeCharMapInterop.NativeMethods.NFont_GetUnicodeKernings(AtomHandles.GetModule(), this.h_, new Atom2.IntPtrProvider(sm_.GetPointer)) : NativeCharMapInterop.NativeMethods.NFont_GetUnicodeKernings2(AtomHandles.GetModule(), this.h_, new Atom2.IntPtrProvider(sm_.GetPointer)));
		} finally {
			// Unpinning in finally releases the pinned buffer even when the native call throws.
			sm_.Unpin();
		}
		codes = sm_.Items;
		return result;
	}
	/// <summary>
	/// Integer options are read at index 0, and the boolean getters treat any nonzero value as
	/// true.
	/// </summary>
	public bool IsOptionA() {
		return this.GetInt(RenderOptionKey.BigEndian, 0) != 0;
	}
	public int GetOptionB() {
		return this.GetInt(RenderOptionKey.BytesPerCode, 0);
	}
	public int GetOptionC() {
		return this.GetInt(RenderOptionKey.CodeSpaceCount, 0);
	}
	public bool IsOptionD() {
		return this.GetInt(RenderOptionKey.Advanced, 0) != 0;
	}
	public bool IsOptionE() {
		return this.GetInt(RenderOptionKey.Bold, 0) != 0;
	}
	public bool IsOptionF() {
		return this.GetInt(RenderOptionKey.Embedded, 0) != 0;
	}
	public bool IsOptionG() {
		return this.GetInt(RenderOptionKey.FixedPitch, 0) != 0;
	}
	public bool IsOptionH() {
		return this.GetInt(RenderOptionKey.Italic, 0) != 0;
	}
	/// <summary>
	/// Name getters read string options at index 0 through GetString.
	/// </summary>
	public string GetNameOptionA() {
		return this.GetString(RenderOptionKey.ID, 0);
	}
	public string GetNameOptionB() {
		return this.GetString(RenderOptionKey.Family, 0);
	}
	public string GetNameOptionC() {
		return this.GetString(RenderOptionKey.Name, 0);
	}
	public int GetOptionI() {
		return this.GetInt(RenderOptionKey.CapHeight, 0);
	}
	public int GetOptionJ() {
		return this.GetInt(RenderOptionKey.AscentHeight, 0);
	}
	public int GetOptionK() {
		return this.GetInt(RenderOptionKey.DescentHeight, 0);
	}
	public int GetOptionL() {
		return this.GetInt(RenderOptionKey.ItalicAngle, 0);
	}
	public int GetOptionM() {
		return this.GetInt(RenderOptionKey.LineSpacing, 0);
	}
	public bool IsOptionN() {
		return this.GetInt(RenderOptionKey.IsSymbolic, 0) != 0;
	}
	public string GetFamilyName() {
		return this.GetString(RenderOptionKey.Font3DefinitionCode, 0);
	}
	/// <summary>
	/// Returns false for an empty family name or one that equals any of four string-table names,
	/// compared case-insensitively with the invariant culture; any other name is usable.
	/// </summary>
	public bool IsUsableName() {
		string font3DefinitionCode = this.GetFamilyName();
		if(font3DefinitionCode.Length == 0) {
			return false;
		}
		if(font3DefinitionCode.Equals(StringTable.GetString(1402939921), StringComparison.InvariantCultureIgnoreCase)) {
			return false;
		}
		if(font3DefinitionCode.Equals(StringTable.GetString(1402678152), StringComparison.InvariantCultureIgnoreCase)) {
			return false;
		}
		if(font3DefinitionCode.Equals(StringTable.GetString(1402939938), StringComparison.InvariantCultureIgnoreCase)) {
			return false;
		}
		if(font3DefinitionCode.Equals(StringTable.GetString(1402678149), StringComparison.InvariantCultureIgnoreCase)) {
			return false;
		}
		return true;
	}
	/// <summary>
	/// Returns the distinct names from the AllNames option, split on a string-table separator, in
	/// first-seen order, with the Name option added at the end if it is non-empty and not already
	/// present.
	/// </summary>
	public StringCollection GetUniqueValues() {
		string @string = this.GetString(RenderOptionKey.AllNames, 0);
		string[] array = AtomText.Split(@string, StringTable.GetString(1402977983));
		StringCollection stringCollection = new StringCollection();
		// StringCollection.Contains compares strings case-sensitively, so names that differ only
		// in case are both kept; parts A, B, A become A, B.
		for(int i = 0; i < array.Length; i++) {
			if(!stringCollection.Contains(array[i])) {
				stringCollection.Add(array[i]);
			}
		}
		// With parts A, B and a Name value of C, the result is A, B, C; an empty Name adds
		// nothing.
		@string = this.GetNameOptionC();
		if(@string != string.Empty && !stringCollection.Contains(@string)) {
			stringCollection.Add(@string);
		}
		return stringCollection;
	}
	/// <summary>
	/// Unlike the other getters, this one passes the caller's index through, so it can read the
	/// BaseName option at any position.
	/// </summary>
	public string GetIndexedString(int idx) {
		return this.GetString(RenderOptionKey.BaseName, idx);
	}
	/// <summary>
	/// SuppressUnmanagedCodeSecurity skips the runtime's per-call stack walk for unmanaged-code
	/// permission on these imports.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	private static class NativeMethods {
		/// <summary>
		/// Each export is imported twice, from the 32-bit and the 64-bit DLL, with suffix 2 marking
		/// the 64-bit import; all use the Cdecl convention, Unicode strings and SetLastError.
		/// </summary>
		[DllImport("ImageGlue9-32.dll", EntryPoint = "NFont_GetToUnicodeEncoding", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern int NFont_GetToUnicodeEncoding(IntPtr context, [MarshalAs(UnmanagedType.LPWStr)] string code, [MarshalAs(UnmanagedType.Bool)] bool bigEndian, ref IntPtr left);
		[DllImport("ImageGlue9-64.dll", EntryPoint = "NFont_GetToUnicodeEncoding", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern int NFont_GetToUnicodeEncoding2(IntPtr context, [MarshalAs(UnmanagedType.LPWStr)] string code, [MarshalAs(UnmanagedType.Bool)] bool bigEndian, ref IntPtr left);
		[DllImport("ImageGlue9-32.dll", EntryPoint = "NFont_GetToCIDEncoding", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern int NFont_GetToCIDEncoding(IntPtr context, [MarshalAs(UnmanagedType.LPWStr)] string code, [MarshalAs(UnmanagedType.Bool)] bool bigEndian, ref IntPtr left);
		[DllImport("ImageGlue9-64.dll", EntryPoint = "NFont_GetToCIDEncoding", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern int NFont_GetToCIDEncoding2(IntPtr context, [MarshalAs(UnmanagedType.LPWStr)] string code, [MarshalAs(UnmanagedType.Bool)] bool bigEndian, ref IntPtr left);
		[DllImport("ImageGlue9-32.dll", EntryPoint = "NFont_GetStandardFont", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern IntPtr NFont_GetStandardFont(IntPtr context, int font);
		[DllImport("ImageGlue9-64.dll", EntryPoint = "NFont_GetStandardFont", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern IntPtr NFont_GetStandardFont2(IntPtr context, int font);
		[DllImport("ImageGlue9-32.dll", EntryPoint = "NFont_GetCount", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern int NFont_GetCount(IntPtr context, ref FontStore.FontType type, ref int num, ref int exclude);
		[DllImport("ImageGlue9-64.dll", EntryPoint = "NFont_GetCount", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern int NFont_GetCount2(IntPtr context, ref FontStore.FontType type, ref int num, ref int exclude);
		[DllImport("ImageGlue9-32.dll", EntryPoint = "NFont_GetFont", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern int NFont_GetFont(IntPtr context, ref FontStore.FontType fontType, NativeCharMapInterop.EnumFontCallback callback, IntPtr data, int exclude);
		[DllImport("ImageGlue9-64.dll", EntryPoint = "NFont_GetFont", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern int NFont_GetFont2(IntPtr context, ref FontStore.FontType fontType, NativeCharMapInterop.EnumFontCallback callback, IntPtr data, int exclude);
		/// <summary>
		/// Overload of the same NFont_GetFont export taking a first pointer and a ref last pointer
		/// in place of a callback and data pointer.
		/// </summary>
		[DllImport("ImageGlue9-32.dll", EntryPoint = "NFont_GetFont", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern int NFont_GetFont(IntPtr context, ref FontStore.FontType fontType, IntPtr first, ref IntPtr last, int exclude);
		[DllImport("ImageGlue9-64.dll", EntryPoint = "NFont_GetFont", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern int NFont_GetFont2(IntPtr context, ref FontStore.FontType fontType, IntPtr first, ref IntPtr last, int exclude);
		[DllImport("ImageGlue9-32.dll", EntryPoint = "NFont_FindFamily", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern int NFont_FindFamily(IntPtr context, IntPtr first, NativeCharMapInterop.EnumFontCallback callback, IntPtr data, [MarshalAs(UnmanagedType.LPWStr)] string familyName, IntPtr match);
		[DllImport("ImageGlue9-64.dll", EntryPoint = "NFont_FindFamily", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern int NFont_FindFamily2(IntPtr context, IntPtr first, NativeCharMapInterop.EnumFontCallback callback, IntPtr data, [MarshalAs(UnmanagedType.LPWStr)] string familyName, IntPtr match);
		/// <summary>
		/// The NFont_FindFamily export is imported with three signatures: callback based, pointer
		/// range with a family name, and pointer range with a string array.
		/// </summary>
		[DllImport("ImageGlue9-32.dll", EntryPoint = "NFont_FindFamily", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern int NFont_FindFamily(IntPtr context, IntPtr first, IntPtr last, ref IntPtr p0, [MarshalAs(UnmanagedType.LPWStr)] string familyName, IntPtr match);
		[DllImport("ImageGlue9-64.dll", EntryPoint = "NFont_FindFamily", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern int NFont_FindFamily2(IntPtr context, IntPtr first, IntPtr last, ref IntPtr p0, [MarshalAs(UnmanagedType.LPWStr)] string familyName, IntPtr match);
		[DllImport("ImageGlue9-32.dll", EntryPoint = "NFont_FindFamily", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern int NFont_FindFamily(IntPtr context, IntPtr first, IntPtr last, ref IntPtr p0, IntPtr s, string[] families);
		[DllImport("ImageGlue9-64.dll", EntryPoint = "NFont_FindFamily", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern int NFont_FindFamily2(IntPtr context, IntPtr first, IntPtr last, ref IntPtr p0, IntPtr s, string[] families);
		[DllImport("ImageGlue9-32.dll", EntryPoint = "NFont_FindName", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern int NFont_FindName(IntPtr context, IntPtr first, NativeCharMapInterop.EnumFontCallback callback, IntPtr data, [MarshalAs(UnmanagedType.LPWStr)] string fontname);
		[DllImport("ImageGlue9-64.dll", EntryPoint = "NFont_FindName", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern int NFont_FindName2(IntPtr context, IntPtr first, NativeCharMapInterop.EnumFontCallback callback, IntPtr data, [MarshalAs(UnmanagedType.LPWStr)] string fontname);
		[DllImport("ImageGlue9-32.dll", EntryPoint = "NFont_FindName", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern int NFont_FindName(IntPtr context, IntPtr first, IntPtr last, ref IntPtr p0, [MarshalAs(UnmanagedType.LPWStr)] string fontname);
		[DllImport("ImageGlue9-64.dll", EntryPoint = "NFont_FindName", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern int NFont_FindName2(IntPtr context, IntPtr first, IntPtr last, ref IntPtr p0, [MarshalAs(UnmanagedType.LPWStr)] string fontname);
		/// <summary>
		/// Returns a FontHandleInfo by value, so that struct's layout is part of this native
		/// contract.
		/// </summary>
		[DllImport("ImageGlue9-32.dll", EntryPoint = "NFont_GetFontWithStyle", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern NativeCharMapInterop.FontHandleInfo NFont_GetFontWithStyle(IntPtr context, IntPtr family, IntPtr start, int styleToMatch, [MarshalAs(UnmanagedType.Bool)] bool embedded);
		[DllImport("ImageGlue9-64.dll", EntryPoint = "NFont_GetFontWithStyle", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern NativeCharMapInterop.FontHandleInfo NFont_GetFontWithStyle2(IntPtr context, IntPtr family, IntPtr start, int styleToMatch, [MarshalAs(UnmanagedType.Bool)] bool embedded);
		[DllImport("ImageGlue9-32.dll", EntryPoint = "NFont_TextWidth", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern int NFont_TextWidth(IntPtr context, IntPtr font, [MarshalAs(UnmanagedType.LPWStr)] string text);
		[DllImport("ImageGlue9-64.dll", EntryPoint = "NFont_TextWidth", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern int NFont_TextWidth2(IntPtr context, IntPtr font, [MarshalAs(UnmanagedType.LPWStr)] string text);
		[DllImport("ImageGlue9-32.dll", EntryPoint = "NFont_GetUnicodeKernings", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern int NFont_GetUnicodeKernings(IntPtr context, IntPtr font, Atom2.IntPtrProvider handler);
		[DllImport("ImageGlue9-64.dll", EntryPoint = "NFont_GetUnicodeKernings", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern int NFont_GetUnicodeKernings2(IntPtr context, IntPtr font, Atom2.IntPtrProvider handler);
		/// <summary>
		/// The result is marshaled from a BSTR; the interop marshaler turns it into a managed
		/// string and frees the native BSTR.
		/// </summary>
		[DllImport("ImageGlue9-32.dll", EntryPoint = "NFont_GetOptionString", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public static extern string NFont_GetOptionString(IntPtr context, IntPtr param0, int option, int idx);
		[DllImport("ImageGlue9-64.dll", EntryPoint = "NFont_GetOptionString", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public static extern string NFont_GetOptionString2(IntPtr context, IntPtr param0, int option, int idx);
		/// <summary>
		/// Integer counterpart of NFont_GetOptionString, taking the same context, handle, option
		/// and index arguments.
		/// </summary>
		[DllImport("ImageGlue9-32.dll", EntryPoint = "NFont_GetOptionInt", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern int NFont_GetOptionInt(IntPtr context, IntPtr param0, int option, int idx);
		[DllImport("ImageGlue9-64.dll", EntryPoint = "NFont_GetOptionInt", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		public static extern int NFont_GetOptionInt2(IntPtr context, IntPtr param0, int option, int idx);
	}
}
