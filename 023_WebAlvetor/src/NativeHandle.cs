/*
 * Wraps a raw pointer to a native font object as a comparable value type, and reads its style
 * flags, metrics and names through integer and string property lookups keyed by FontProperty.
 * Equality and hashing depend only on the pointer, so handles can serve as dictionary keys when
 * enumeration matches native fonts against font objects built earlier. Enumeration runs through a
 * callback: the native side reports one FontReference per index, and EnumerationState either
 * reuses a cached object with the same handle or asks the factory for a new one. Each native entry
 * point is imported twice, once from the 32-bit library and once from the 64-bit one, and callers
 * pick between them by Product.Uses32Bit.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Text;
using System.Runtime.InteropServices;
using WebAlvetor.ImageGlue.Internal;

/// <summary>
/// Handle to a native font object, with getters for its style,
/// metrics and name properties
/// </summary>
[StructLayout(LayoutKind.Auto)]
[System.Security.SecuritySafeCritical]
internal partial struct NativeHandle:INativeHandle,IEquatable<NativeHandle> {

	/// <summary>
	/// The only state of the struct. Equality, hashing, IsNull and GetHandle all read it, so two
	/// handles built from the same pointer are interchangeable.
	/// </summary>
	private IntPtr m_ptr;

	/// <summary>
	/// Stores the pointer without checking it, so a zero pointer gives a handle whose IsNull
	/// returns true.
	/// </summary>
	internal NativeHandle(IntPtr ptr) {
		m_ptr=ptr;
	}

	public bool IsNull() {
		return m_ptr==IntPtr.Zero;
	}

	internal IntPtr GetHandle() {
		return m_ptr;
	}

	/// <summary>
	/// Returns true if the handle points to the same object.
	/// </summary>
	public override bool Equals(object o) {
		// Any argument that is not a boxed NativeHandle, null included, yields false. Otherwise
		// the comparison falls to the pointer-based == operator.
		return (o is NativeHandle)?this==(NativeHandle)o:false;
	}

	/// <summary>
	/// Returns the hash function of the pointer.
	/// </summary>
	public override int GetHashCode() {
		// Hashes the same pointer that == compares, so equal handles always hash alike. The
		// Dictionary in EnumerationState relies on this.
		return m_ptr.GetHashCode();
	}

	/// <summary>
	/// Returns true if handles are equal.
	/// </summary>
	public static bool operator ==(NativeHandle a,NativeHandle b) {
		return a.m_ptr==b.m_ptr;
	}

	/// <summary>
	/// Returns true if handles are not equal.
	/// </summary>
	public static bool operator !=(NativeHandle a,NativeHandle b) {
		return a.m_ptr!=b.m_ptr;
	}

	/// <summary>
	/// Returns true if handles are equal.
	/// </summary>
	public bool Equals(NativeHandle o) {
		return this==o;
	}

	/// <summary>
	/// Enumerates fonts into an array, reusing cached font objects where the handles match
	/// </summary>
	public static XFontT[] EnumerateFonts<XFontT,XFontFactoryT>(FontInterop.FontInfo a,XFontFactoryT b,XFontT[] cache,int count) 
		where XFontT:class,IFontObject<NativeHandle>
		where XFontFactoryT:IFontFactory<XFontT,NativeHandle> {

		// The state object owns the result array of length count. Its FillResults method fills
		// that array slot by slot as the callback fires, so the array is returned only after
		// enumeration ends.
		EnumerationState<XFontT,XFontFactoryT> r=new EnumerationState<XFontT,XFontFactoryT>(b,cache,count);
		// FillResults ignores the native user pointer and keeps its state on the delegate's target
		// object, so a zero user pointer is passed here.
		EnumerateFonts(a,new FontEnumerationCallback(r.FillResults),IntPtr.Zero,0);
		// Slots whose reported handle was zero, or that the callback never reached, stay null.
		return r.result;
	}

	/// <summary>
	/// Returns the unicode kernings of the font
	/// </summary>
	public int GetKernings(out int[] outid) {
		// The allocator callback built from cache.Pin is how the native routine obtains storage
		// for the kerning values, so the array is filled during the call rather than returned by
		// it.
		InteropBuffers.PinnedArray<int> cache=new InteropBuffers.PinnedArray<int>();
		// The error trap brackets the native call and is ended with a normal outcome only after
		// the buffer has been unpinned.
		ErrorTrap ginst=ErrorTrap.Begin();
		// Uses32Bit selects the import from the 32-bit or the 64-bit library. Both take the shared
		// instance from AtomLifetime, this font's pointer and the allocator.
		int ret=(WebAlvetor.IG.Internal.Product.Uses32Bit
			?NativeFontMethods.GetUnicodeKernings(AtomLifetime.GetInstance(),m_ptr,new InteropBuffers.AllocateCallback(cache.Pin))
			:NativeFontMethods.GetUnicodeKernings2(AtomLifetime.GetInstance(),m_ptr,new InteropBuffers.AllocateCallback(cache.Pin)));
		// Unpinning comes before reading Items, so outid receives the array after the native side
		// has finished writing it. The return value is the native result, passed through
		// unchanged.
		cache.Unpin();
		ginst.End(CallOutcome.Normal);
		outid=cache.Items;
		return ret;
	}

	/// <summary>
	/// Every boolean style getter reads an integer property with parameter 0 and treats any
	/// non-zero value as true. For example, 2 gives true and 0 gives false.
	/// </summary>
	public bool IsBold() {
		return this.GetStyleInt(FontProperty.Bold,0)!=0;
	}

	/// <summary>
	/// Returns the weight of glyphs in the font
	/// </summary>
	public int GetWeight() {
		return this.GetStyleInt(FontProperty.Weight,0);
	}

	public int GetFlags() {
		return this.GetStyleInt(FontProperty.Flags,0);
	}

	public bool IsItalic() {
		return this.GetStyleInt(FontProperty.Italic,0)!=0;
	}

	public bool IsFixedPitch() {
		return this.GetStyleInt(FontProperty.FixedPitch,0)!=0;
	}

	public bool IsSymbolic() {
		return this.GetStyleInt(FontProperty.Symbolic,0)!=0;
	}

	public bool IsEmbeddable() {
		return this.GetStyleInt(FontProperty.Embeddable,0)!=0;
	}

	public bool IsSerif() {
		return this.GetStyleInt(FontProperty.Serif,0)!=0;
	}

	/// <summary>
	/// Returns the name of the font family
	/// </summary>
	public string GetFamilyName() {
		return this.GetStyleString(FontProperty.FamilyName,0);
	}

	public string GetStyleName() {
		return this.GetStyleString(FontProperty.StyleName,0);
	}

	public string GetPostScriptName() {
		return this.GetStyleString(FontProperty.PostScriptName,0);
	}

	/// <summary>
	/// Metric getters return the raw integer from the property lookup with no scaling or sign
	/// change, so a descent comes back in whatever sign the native side reports.
	/// </summary>
	public int GetAscent() {
		return this.GetStyleInt(FontProperty.Ascent,0);
	}

	public int GetDescent() {
		return this.GetStyleInt(FontProperty.Descent,0);
	}

	public int GetLineGap() {
		return this.GetStyleInt(FontProperty.LineGap,0);
	}

	public int GetCapHeight() {
		return this.GetStyleInt(FontProperty.CapHeight,0);
	}

	public int GetXHeight() {
		return this.GetStyleInt(FontProperty.XHeight,0);
	}

	public bool IsRegular() {
		return this.GetStyleInt(FontProperty.Regular,0)!=0;
	}

	public string GetDisplayName() {
		return this.GetStyleString(FontProperty.DisplayName,0);
	}

	/// <summary>
	/// Returns false if the display name is empty or one of the placeholder names
	/// </summary>
	public bool HasValidName() {
		// An empty display name fails at once. Otherwise the name is compared, ignoring case under
		// the invariant culture, with four placeholder names read from the resource table, and any
		// match fails.
		string name=this.GetDisplayName();
		if (name.Length==0) return false;
		if (name.Equals(ResourceStrings.GetString(-1749483291),StringComparison.InvariantCultureIgnoreCase)) return false;
		if (name.Equals(ResourceStrings.GetString(-1749218784),StringComparison.InvariantCultureIgnoreCase)) return false;
		if (name.Equals(ResourceStrings.GetString(-1749482698),StringComparison.InvariantCultureIgnoreCase)) return false;
		if (name.Equals(ResourceStrings.GetString(-1749218763),StringComparison.InvariantCultureIgnoreCase)) return false;
		return true;
	}

	/// <summary>
	/// Returns the distinct family names of the font, followed by its PostScript name
	/// </summary>
	public StringCollection GetFamilyNames() {
		// The family names arrive as one string and are split on a separator taken from the
		// resource table.
		string res=this.GetStyleString(FontProperty.FamilyNames,0);
		string[] bits=AtomStringReader.Split(res,ResourceStrings.GetString(-1749448965));
		StringCollection ret=new StringCollection();
		// Duplicates are dropped and first-seen order is kept. StringCollection.Contains compares
		// case-sensitively, so names that differ only in case both stay. For example, the pieces
		// "Arial", "Arial Bold", "Arial" give "Arial", "Arial Bold".
		for (int i=0;i<bits.Length;i++) {
			if (!ret.Contains(bits[i])) ret.Add(bits[i]);
		}
		// The PostScript name goes last, and only if it is non-empty and not already listed. In
		// the example, a PostScript name "ArialMT" makes a third entry, while "Arial" would add
		// nothing.
		res=this.GetPostScriptName();
		if (res!=string.Empty && !ret.Contains(res)) ret.Add(res);
		return ret;
	}

	/// <summary>
	/// Returns a name of the font
	/// </summary>
	public string GetName(int index) {
		// Unlike the other string getters, this passes the caller's index as the lookup parameter
		// instead of 0.
		return this.GetStyleString(FontProperty.Name,index);
	}

	/// <summary>
	/// Callback target that gathers every non-null FontReference reported to it into References.
	/// The list stays null until the first such reference arrives.
	/// </summary>
	internal sealed class ReferenceCollector {
		public List<NativeHandle.FontReference> References;
		public int Collect(IntPtr o,NativeHandle.FontReference p,int index) {
			// References with a zero handle are skipped without any record.
			if (p.Handle!=IntPtr.Zero) {
				try {
					if (this.References==null) {
						this.References=new List<NativeHandle.FontReference>();
					}
					this.References.Add(p); 
				} catch (IGException ex) {
					// An IGException that ErrorTrap captures is swallowed and collection
					// continues. One it does not capture is rethrown.
					if (!ErrorTrap.TryCaptureError(ex)) throw;
				}
			}
			// Always returns 1 regardless of index, unlike FillResults, which returns the next
			// index or -1.
			return 1;
		}
	}

	/// <summary>
	/// Per-enumeration state for EnumerateFonts. The factory makes new font objects, the cache
	/// holds objects from an earlier enumeration by position, and result receives one object per
	/// reported index.
	/// </summary>
	private sealed class EnumerationState<T,F> 
		where T:class,IFontObject<NativeHandle>
		where F:IFontFactory<T,NativeHandle> {

		public F factory;
		public T[] cache;
		public T[] result;
		/// <summary>
		/// Built lazily the first time a cached object at its own position fails to match. It holds
		/// the cache entries from that index to the end, keyed by handle.
		/// </summary>
		public Dictionary<NativeHandle,T> LookupIndex;

		public EnumerationState(F factory,T[] cache,int count) {
			this.factory=factory;
			this.cache=cache;
			this.result=new T[count];
		}

		public int FillResults(IntPtr o,NativeHandle.FontReference p,int index) {
			try {
				// The next index to request, or -1 once the result array is full. With a result of
				// length 3, index 1 gives 2 and index 2 gives -1.
				int next=index+1>=this.result.Length?-1:index+1;
				// A zero handle leaves the slot null but still lets enumeration continue.
				if (p.Handle==IntPtr.Zero) return next;
				if (this.cache==null) { 
					this.result[index]=this.factory.Create(p);
				} else {
					NativeHandle candidate=new NativeHandle(p.Handle);
					// The positional shortcut applies only while no lookup index exists. For
					// example, if cache entries match at 0 and 1 but not at 2, slots 0 and 1 reuse
					// their entries directly. Index 2 then builds the dictionary from cache[2]
					// onward, and every later index goes through the dictionary.
					if (this.LookupIndex==null && index<this.cache.Length) {
						if (this.cache[index]!=null && candidate==this.cache[index].NPtr) { 
							this.result[index]=this.cache[index];
							return next;
						}
						for (int ii=index;ii<this.cache.Length;ii++) {
							if (this.cache[ii]!=null) {
								if (this.LookupIndex==null) this.LookupIndex=new Dictionary<NativeHandle,T>();
								// Dictionary.Add throws ArgumentException if two cache entries
								// from this index on share a handle. That exception is not an
								// IGException, so the catch below does not handle it.
								this.LookupIndex.Add(this.cache[ii].NPtr,this.cache[ii]);
							}
						}
					}
					// TryGetValue writes straight into the result slot and sets it to null on a
					// miss, after which the factory fills it. An index beyond the cache, with no
					// dictionary built, also goes to the factory.
					if (this.LookupIndex==null || !this.LookupIndex.TryGetValue(candidate,out this.result[index])) { 
						this.result[index]=this.factory.Create(p);
					}
				}
				return next;
			} catch (IGException ex) {
				// A captured IGException ends enumeration by falling through to -1. An uncaptured
				// one is rethrown.
				if (!ErrorTrap.TryCaptureError(ex)) throw;
			}
			return -1;
		}
	}

	/// <summary>
	/// Value pairing a font pointer with a one-byte flag. It is passed by value to the enumeration
	/// callbacks and returned by GetFontWithStyle.
	/// </summary>
	internal struct FontReference {
		public IntPtr Handle;
		public byte Flags;

		/// <summary>
		/// Flags is assigned before SetEnabled because a struct constructor must assign every field
		/// before it can call an instance method.
		/// </summary>
		public FontReference(NativeHandle font,bool enabled) {
			Flags=0;
			Handle=font.GetHandle();
			SetEnabled(enabled);
		}

		public bool IsEnabled() {
			// Any non-zero byte counts as enabled, though SetEnabled only ever writes 0 or 1.
			return Flags!=0;
		}

		public void SetEnabled(bool enabled) {
			Flags=(byte)(enabled?1:0);
		}
	}

	/// <summary>
	/// Each extern appears twice with the same entry point, once bound to the 32-bit library and
	/// once to the 64-bit one. All use cdecl and UTF-16 strings, and record the last native error.
	/// SuppressUnmanagedCodeSecurity skips the code-access security stack walk on these calls.
	/// </summary>
	[System.Security.SuppressUnmanagedCodeSecurity]
	private static class NativeFontMethods {
		[DllImport("libImageGlue9-32.so",EntryPoint="NFont_GetToUnicodeEncoding",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)]
		public static extern int GetToUnicodeEncoding(IntPtr instance,string name,bool option,ref IntPtr result);
		[DllImport("libImageGlue9-64.so",EntryPoint="NFont_GetToUnicodeEncoding",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)]
		public static extern int GetToUnicodeEncoding2(IntPtr instance,string name,bool option,ref IntPtr result);
		[DllImport("libImageGlue9-32.so",EntryPoint="NFont_GetToCIDEncoding",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)]
		public static extern int GetToCIDEncoding(IntPtr instance,string name,bool option,ref IntPtr result);
		[DllImport("libImageGlue9-64.so",EntryPoint="NFont_GetToCIDEncoding",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)]
		public static extern int GetToCIDEncoding2(IntPtr instance,string name,bool option,ref IntPtr result);
		[DllImport("libImageGlue9-32.so",EntryPoint="NFont_GetStandardFont",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)]
		public static extern IntPtr GetStandardFont(IntPtr instance,int index);
		[DllImport("libImageGlue9-64.so",EntryPoint="NFont_GetStandardFont",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)]
		public static extern IntPtr GetStandardFont2(IntPtr instance,int index);
		[DllImport("libImageGlue9-32.so",EntryPoint="NFont_GetCount",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)]
		public static extern int GetCount2(IntPtr instance,ref FontInterop.FontInfo info,ref int count,ref int total);
		[DllImport("libImageGlue9-64.so",EntryPoint="NFont_GetCount",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)]
		public static extern int GetCount(IntPtr instance,ref FontInterop.FontInfo info,ref int count,ref int total);
		/// <summary>
		/// The enumeration and search entry points come in two shapes. One takes a managed
		/// FontEnumerationCallback delegate with a plain user pointer; the other takes a raw
		/// function pointer with the user pointer passed by reference.
		/// </summary>
		[DllImport("libImageGlue9-32.so",EntryPoint="NFont_GetFont",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)]
		public static extern int GetFont2(IntPtr instance,ref FontInterop.FontInfo info,NativeHandle.FontEnumerationCallback callback,IntPtr userData,int param);
		[DllImport("libImageGlue9-64.so",EntryPoint="NFont_GetFont",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)]
		public static extern int GetFont(IntPtr instance,ref FontInterop.FontInfo info,NativeHandle.FontEnumerationCallback callback,IntPtr userData,int param);
		[DllImport("libImageGlue9-32.so",EntryPoint="NFont_GetFont",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)]
		public static extern int GetFont2(IntPtr instance,ref FontInterop.FontInfo info,IntPtr callback,ref IntPtr userData,int param);
		[DllImport("libImageGlue9-64.so",EntryPoint="NFont_GetFont",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)]
		public static extern int GetFont(IntPtr instance,ref FontInterop.FontInfo info,IntPtr callback,ref IntPtr userData,int param);
		[DllImport("libImageGlue9-32.so",EntryPoint="NFont_FindFamily",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)]
		public static extern int FindFamily2(IntPtr instance,IntPtr collection,NativeHandle.FontEnumerationCallback callback,IntPtr userData,string name,IntPtr aliases);
		[DllImport("libImageGlue9-64.so",EntryPoint="NFont_FindFamily",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)]
		public static extern int FindFamily(IntPtr instance,IntPtr collection,NativeHandle.FontEnumerationCallback callback,IntPtr userData,string name,IntPtr aliases);
		[DllImport("libImageGlue9-32.so",EntryPoint="NFont_FindFamily",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)]
		public static extern int FindFamily2(IntPtr instance,IntPtr collection,IntPtr callback,ref IntPtr userData,string name,IntPtr aliases);
		[DllImport("libImageGlue9-64.so",EntryPoint="NFont_FindFamily",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)]
		public static extern int FindFamily(IntPtr instance,IntPtr collection,IntPtr callback,ref IntPtr userData,string name,IntPtr aliases);
		[DllImport("libImageGlue9-32.so",EntryPoint="NFont_FindFamily",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)]
		public static extern int FindFamily2(IntPtr instance,IntPtr collection,IntPtr callback,ref IntPtr userData,IntPtr name,string[] aliases);
		[DllImport("libImageGlue9-64.so",EntryPoint="NFont_FindFamily",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)]
		public static extern int FindFamily(IntPtr instance,IntPtr collection,IntPtr callback,ref IntPtr userData,IntPtr name,string[] aliases);
		[DllImport("libImageGlue9-32.so",EntryPoint="NFont_FindName",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)]
		public static extern int FindName(IntPtr instance,IntPtr collection,NativeHandle.FontEnumerationCallback callback,IntPtr userData,string name);
		[DllImport("libImageGlue9-64.so",EntryPoint="NFont_FindName",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)]
		public static extern int FindName2(IntPtr instance,IntPtr collection,NativeHandle.FontEnumerationCallback callback,IntPtr userData,string name);
		[DllImport("libImageGlue9-32.so",EntryPoint="NFont_FindName",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)]
		public static extern int FindName(IntPtr instance,IntPtr collection,IntPtr callback,ref IntPtr userData,string name);
		[DllImport("libImageGlue9-64.so",EntryPoint="NFont_FindName",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)]
		public static extern int FindName2(IntPtr instance,IntPtr collection,IntPtr callback,ref IntPtr userData,string name);
		[DllImport("libImageGlue9-32.so",EntryPoint="NFont_GetFontWithStyle",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)]
		public static extern NativeHandle.FontReference GetFontWithStyle(IntPtr instance,IntPtr collection,IntPtr font,int style,bool exact);
		[DllImport("libImageGlue9-64.so",EntryPoint="NFont_GetFontWithStyle",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)]
		public static extern NativeHandle.FontReference GetFontWithStyle2(IntPtr instance,IntPtr collection,IntPtr font,int style,bool exact);
		[DllImport("libImageGlue9-32.so",EntryPoint="NFont_TextWidth",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)]
		public static extern int GetTextWidth2(IntPtr instance,IntPtr font,string text);
		[DllImport("libImageGlue9-64.so",EntryPoint="NFont_TextWidth",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)]
		public static extern int GetTextWidth(IntPtr instance,IntPtr font,string text);
		[DllImport("libImageGlue9-32.so",EntryPoint="NFont_GetUnicodeKernings",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)]
		public static extern int GetUnicodeKernings(IntPtr instance,IntPtr font,InteropBuffers.AllocateCallback allocator);
		[DllImport("libImageGlue9-64.so",EntryPoint="NFont_GetUnicodeKernings",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)]
		public static extern int GetUnicodeKernings2(IntPtr instance,IntPtr font,InteropBuffers.AllocateCallback allocator);
		/// <summary>
		/// The native UTF-16 string result is marshaled into a managed string.
		/// </summary>
		[DllImport("libImageGlue9-32.so",EntryPoint="NFont_GetOptionString",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)]
		[return: MarshalAs(UnmanagedType.LPWStr)]
		public static extern string GetOptionString2(IntPtr instance,IntPtr font,int option,int param);
		[DllImport("libImageGlue9-64.so",EntryPoint="NFont_GetOptionString",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)]
		[return: MarshalAs(UnmanagedType.LPWStr)]
		public static extern string GetOptionString(IntPtr instance,IntPtr font,int option,int param);
		[DllImport("libImageGlue9-32.so",EntryPoint="NFont_GetOptionInt",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)]
		public static extern int GetOptionInt(IntPtr instance,IntPtr font,int option,int param);
		[DllImport("libImageGlue9-64.so",EntryPoint="NFont_GetOptionInt",ExactSpelling=true,CharSet=CharSet.Unicode,SetLastError=true,CallingConvention=CallingConvention.Cdecl)]
		public static extern int GetOptionInt2(IntPtr instance,IntPtr font,int option,int param);
	}

	/// <summary>
	/// Signature shared by FillResults and Collect. The native caller supplies its user pointer,
	/// one font reference and that reference's index, and reads back an int.
	/// </summary>
	internal delegate int FontEnumerationCallback(IntPtr userData,NativeHandle.FontReference font,int index);
}
