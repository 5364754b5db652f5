using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using WebAlvetor.IG.Internal;

[StructLayout(LayoutKind.Auto)]
[SecuritySafeCritical]
internal partial struct FontHandle : INativeHandle, IEquatable<FontHandle>
{
	/// <summary>
	/// The native font pointer. Zero means no font, which is also the value of default(FontHandle).
	/// </summary>
	private IntPtr handle;

	/// <summary>
	/// The pointer is stored as is, with no check or ownership change, and copies of the struct
	/// share it.
	/// </summary>
	internal FontHandle(IntPtr pointer)
	{
		handle = pointer;
	}

	[SpecialName]
	public bool IsNull()
	{
		return handle == IntPtr.Zero;
	}

	///<summary>Gets the unmanaged pointer.</summary>
	///<returns>An unmanaged pointer to this instance.</returns>
	internal IntPtr GetHandle()
	{
		return handle;
	}

	///<summary>Determines whether the specified object is equal to the current object.</summary>
	///<param name="obj">The object to be compared with the current object. </param>
	///<returns>true if the specified object  is equal to the current object; otherwise, false.</returns>
	public override bool Equals(object obj)
	{
		// Only a boxed FontHandle can be equal. Any other type, including a raw IntPtr, compares
		// false.
		return (obj is FontHandle) && (this == ((FontHandle)obj));
	}

	///<summary>Returns the hash code for this instance.</summary>
	///<returns>A 32-bit signed integer hash code.</returns>
	public override int GetHashCode()
	{
		// Hashes the pointer alone, consistent with == so that it can serve as a dictionary key.
		return handle.GetHashCode();
	}


	/// <summary>
	/// Identity is the native pointer, so two handles wrapping the same font are equal.
	/// </summary>
	public static bool operator ==(FontHandle left, FontHandle right)
	{
		return left.handle == right.handle;
	}

	///<summary>Indicates whether the current object is equal to another object of the same type.</summary>
	///<param name="other">An object to compare with this object.</param>
	///<returns>true if the current object is equal to the other parameter; otherwise, false.</returns>
	public bool Equals(FontHandle other)
	{
		return this == other;
	}

	///<summary>Returns an array of fonts.</summary>
	///<returns>An array of fonts.</returns>
	///<param name="factory">An instance of a font factory.</param>
	///<param name="existing">A collection of fonts to evaluate.</param>
	///<param name="count">The number of fonts to evaluate.</param>
	///<typeparam name="XFontT">The type of the font.</typeparam>
	///<typeparam name="XFontFactoryT">The type of the font factory.</typeparam>
	public static XFontT[] EnumerateFonts<XFontT, XFontFactoryT>(XFontFactoryT factory, XFontT[] existing, int count) where XFontT : class, IFontObject<FontHandle> where XFontFactoryT : IFontFactory<XFontT, FontHandle>
	{
		// The cache holds the state the native callback writes into. Its Result array has exactly
		// count slots.
		FontCache<XFontT, XFontFactoryT> cache = new FontCache<XFontT, XFontFactoryT>(factory, existing, count);
		EnumerateFonts(new FontEnumCallback(cache.OnFontEnumerated), IntPtr.Zero, 0);
		return cache.Result;
	}

	///<summary>Gets the kerning pairs of the font.</summary>
	///<param name="kernings">Receives the kerning data.</param>
	///<returns>The result code of the native call.</returns>
	public int GetKernings(out int[] kernings)
	{
		// The native call reports the kerning data through the collector's Pin callback. The array
		// is read only after the call returns.
		AtomHandle.ArrayCollector<int> collector = new AtomHandle.ArrayCollector<int>();
		NativeLoader.EnsureLoaded();

		int result;
		try
		{
			// The 32- and 64-bit libraries export the same entry point, and Product.Uses32Bit
			// picks the one matching the process.
			result = Product.Uses32Bit ? NativeMethods.GetUnicodeKernings32(NativeContext.GetFactory(), handle, new AtomHandle.CountCallback(collector.Pin)) : NativeMethods.GetUnicodeKernings64(NativeContext.GetFactory(), handle, new AtomHandle.CountCallback(collector.Pin));
		}
		finally
		{
			// Unpin runs even if the native call throws, so the collector is never left pinned.
			collector.Unpin();
		}
		// Items is read after Unpin, once the native side can no longer write to it.
		kernings = collector.Items;
		return result;
	}

	///<summary>Gets the font weight.</summary>
	///<returns>Font weight.</returns>
	public int GetWeight()
	{
		return GetOptionInt(FontOptionIds.Weight, 0);
	}

	///<summary>Determines whether the font is bold.</summary>
	///<returns>True if font is bold; otherwise false.</returns>
	public bool IsBold()
	{
		// The native option is treated as a flag, and any non-zero value means true.
		return GetOptionInt(FontOptionIds.Bold, 0) != 0;
	}

	///<summary>Determines whether font is an italic.</summary>
	///<returns>True if the font is Italic; otherwise false.</returns>
	public bool IsItalic()
	{
		return GetOptionInt(FontOptionIds.Italic, 0) != 0;
	}

	///<summary>Determines whether the font is underlined.</summary>
	///<returns>True if the font is underlined; otherwise false.</returns>
	public bool IsUnderline()
	{
		return GetOptionInt(FontOptionIds.Underline, 0) != 0;
	}

	///<summary>Determines whether the font is struckout.</summary>
	///<returns>True if the font is struckout; otherwise false.</returns>
	public bool IsStrikeout()
	{
		return GetOptionInt(FontOptionIds.Strikeout, 0) != 0;
	}

	///<summary>Determines whether the font is monospaced.</summary>
	///<returns>True if the font is monospaced; otherwise false.</returns>
	public bool IsFixedPitch()
	{
		return GetOptionInt(FontOptionIds.FixedPitch, 0) != 0;
	}

	///<summary>Gets the font name.</summary>
	///<returns>Font name.</returns>
	public string FullName()
	{
		return GetOptionString(FontOptionIds.FullName, 0);
	}

	///<summary>Gets the PostScript name of the font.</summary>
	///<returns>PostScript name.</returns>
	public string PostScriptName()
	{
		return GetOptionString(FontOptionIds.PostScriptName, 0);
	}

	///<summary>Gets the file name of the font.</summary>
	///<returns>File name of the font.</returns>
	public string FileName()
	{
		return GetOptionString(FontOptionIds.FileName, 0);
	}

	///<summary>Gets the ascender of the font.</summary>
	///<returns>Ascender of the font.</returns>
	public int Ascender()
	{
		return GetOptionInt(FontOptionIds.Ascender, 0);
	}

	///<summary>Gets the descender of the font.</summary>
	///<returns>Descender of the font.</returns>
	public int Descender()
	{
		return GetOptionInt(FontOptionIds.Descender, 0);
	}

	///<summary>Gets the line gap of the font.</summary>
	///<returns>Line gap of the font.</returns>
	public int LineGap()
	{
		return GetOptionInt(FontOptionIds.LineGap, 0);
	}

	///<summary>Gets the emsquare size for the font.</summary>
	///<returns>Emsquare size for the font.</returns>
	public int UnitsPerEm()
	{
		return GetOptionInt(FontOptionIds.UnitsPerEm, 0);
	}

	///<summary>Gets the cap height of the font.</summary>
	///<returns>Cap height of the font.</returns>
	public int CapHeight()
	{
		return GetOptionInt(FontOptionIds.CapHeight, 0);
	}

	///<summary>Determines whether an embedding bit has been set.</summary>
	///<returns>True or false.</returns>
	public bool IsEmbeddable()
	{
		return GetOptionInt(FontOptionIds.Embeddable, 0) != 0;
	}

	///<summary>Gets the licence text of the font.</summary>
	///<returns>Licence text of the font.</returns>
	public string LicenseText()
	{
		return GetOptionString(FontOptionIds.License, 0);
	}

	/// <summary>
	/// Returns false for empty licence text or for any of four fixed values, compared ignoring
	/// case. Any other text counts as licensed.
	/// </summary>
	public bool IsLicensed()
	{
		string text = LicenseText();
		if (text.Length == 0)
		{
			return false;
		}
		// A match here means the font carries no usable licence text.
		if (text.Equals(StringDecoder.Decode(1619440191), StringComparison.InvariantCultureIgnoreCase))
		{
			return false;
		}
		if (text.Equals(StringDecoder.Decode(1619180345), StringComparison.InvariantCultureIgnoreCase))
		{
			return false;
		}
		if (text.Equals(StringDecoder.Decode(1619440232), StringComparison.InvariantCultureIgnoreCase))
		{
			return false;
		}
		if (text.Equals(StringDecoder.Decode(1619180334), StringComparison.InvariantCultureIgnoreCase))
		{
			return false;
		}
		return true;
	}

	///<summary>Gets the names of the font.</summary>
	///<returns>Names of the font.</returns>
	public System.Collections.Specialized.StringCollection GetAliases()
	{
		string text = GetOptionString(FontOptionIds.Aliases, 0);
		// The native aliases come back as one string joined by a separator and are split here.
		string[] array = StringUtil.Split(text, StringDecoder.Decode(1619509730));
		System.Collections.Specialized.StringCollection stringCollection = new System.Collections.Specialized.StringCollection();
		for (int i = 0; i < array.Length; i++)
		{
			// Duplicates are dropped while first-seen order is kept. StringCollection.Contains
			// compares case-sensitively, so names that differ only in case are both kept.
			if (!stringCollection.Contains(array[i]))
			{
				stringCollection.Add(array[i]);
			}
		}
		// The font's file name is added as a further alias unless it is empty or already listed.
		text = FileName();
		if (text != string.Empty && !stringCollection.Contains(text))
		{
			stringCollection.Add(text);
		}
		return stringCollection;
	}

	///<summary>Gets a name record of the font.</summary>
	///<param name="index">Index of the record to return.</param>
	///<returns>Requested name record.</returns>
	public string GetNameRecord(int index)
	{
		// The record index goes in the second argument, which the other option getters leave at 0.
		return GetOptionString(FontOptionIds.NameRecord, index);
	}

	private sealed class ResultHolder
	{
		public System.Collections.Generic.List<FontHandle> Entries;

		public ResultHolder()
		{

		}
	}

	/// <summary>
	/// Builds the result array for one enumeration pass. Wrappers from the previous array are
	/// reused by native pointer, and new ones come from the factory. Slots past Source.Length are
	/// always looked up or created.
	/// </summary>
	private sealed class FontCache<TFont, TFactory> where TFont : class, IFontObject<FontHandle> where TFactory : IFontFactory<TFont, FontHandle>
	{
		public TFactory Factory;

		public TFont[] Source;

		public TFont[] Result;

		public System.Collections.Generic.Dictionary<FontHandle, TFont> IndexByPointer;

		public FontCache(TFactory factory, TFont[] source, int count)
		{
			Factory = factory;
			Source = source;
			Result = new TFont[count];
		}

		public int OnFontEnumerated(IntPtr factory, IntPtr fontPtr, int index)
		{
			// The returned value is the next index to deliver, or -1 once the last slot of Result
			// is filled. With count 3, index 2 returns -1 and index 1 returns 2.
			int next = ((index + 1) >= Result.Length) ? -1 : (index + 1);
			// A zero pointer leaves Result[index] null but keeps the enumeration going, so callers
			// must allow null entries.
			if (fontPtr == IntPtr.Zero)
			{
				return next;
			}
			FontHandle font = new FontHandle(fontPtr);
			// Fast path: while every font so far has matched its own slot in Source, compare only
			// the wrapper at the same index. Once the dictionary exists, this path is skipped for
			// all later indices.
			if (IndexByPointer == null && index < Source.Length)
			{
				// The same native font at the same position reuses the existing wrapper, so no
				// factory call and no dictionary are needed.
				if (Source[index] != null && font == Source[index].NPtr)
				{
					Result[index] = Source[index];
					return next;
				}
				// On the first mismatch, only Source[index..] is indexed. Earlier slots already
				// matched their own positions and are left out of the lookup.
				for (int i = index; i < Source.Length; i++)
				{
					if (Source[i] != null)
					{
						if (IndexByPointer == null)
						{
							IndexByPointer = new System.Collections.Generic.Dictionary<FontHandle, TFont>();
						}
						// Add throws if two non-null source wrappers share the same pointer, so
						// Source must not hold duplicates from index onward.
						IndexByPointer.Add(Source[i].NPtr, Source[i]);
					}
				}
			}
			// TryGetValue writes straight into the result slot and sets it to null on a miss,
			// which the factory call then overwrites.
			if (IndexByPointer == null || !IndexByPointer.TryGetValue(font, out Result[index]))
			{
				Result[index] = Factory.CreateFont(font);
			}
			return next;
		}
	}

	/// <summary>
	/// Each entry point has a 32-bit and a 64-bit binding with identical signatures. Strings are
	/// passed as UTF-16, and the calling convention is Cdecl.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	private static class NativeMethods
	{
		[DllImport("ImageGlue8-32.dll", EntryPoint = "NFont_GetToUnicodeEncoding", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int GetToUnicodeEncoding32(IntPtr factory, string name, bool custom, ref IntPtr table);

		[DllImport("ImageGlue8-64.dll", EntryPoint = "NFont_GetToUnicodeEncoding", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int GetToUnicodeEncoding64(IntPtr factory, string name, bool custom, ref IntPtr table);

		[DllImport("ImageGlue8-32.dll", EntryPoint = "NFont_GetToCIDEncoding", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int GetToCidEncoding32(IntPtr factory, string name, bool custom, ref IntPtr table);

		[DllImport("ImageGlue8-64.dll", EntryPoint = "NFont_GetToCIDEncoding", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int GetToCidEncoding64(IntPtr factory, string name, bool custom, ref IntPtr table);

		[DllImport("ImageGlue8-32.dll", EntryPoint = "NFont_GetStandardFont", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern IntPtr GetStandardFont32(IntPtr factory, int standardFont);

		[DllImport("ImageGlue8-64.dll", EntryPoint = "NFont_GetStandardFont", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern IntPtr GetStandardFont64(IntPtr factory, int standardFont);

		[DllImport("ImageGlue8-32.dll", EntryPoint = "NFont_GetCount", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int GetCount32(IntPtr factory, ref int count);

		[DllImport("ImageGlue8-64.dll", EntryPoint = "NFont_GetCount", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int GetCount64(IntPtr factory, ref int count);

		[DllImport("ImageGlue8-32.dll", EntryPoint = "NFont_GetFont", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int GetFont32(IntPtr factory, FontHandle.FontEnumCallback callback, IntPtr userData, int flags);

		[DllImport("ImageGlue8-64.dll", EntryPoint = "NFont_GetFont", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int GetFont64(IntPtr factory, FontHandle.FontEnumCallback callback, IntPtr userData, int flags);

		/// <summary>
		/// This binds the same native NFont_GetFont export as the delegate form above, but takes a
		/// raw function pointer and a by-reference user-data slot.
		/// </summary>
		[DllImport("ImageGlue8-32.dll", EntryPoint = "NFont_GetFont", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int GetFont32(IntPtr factory, IntPtr callback, ref IntPtr userData, int flags);

		[DllImport("ImageGlue8-64.dll", EntryPoint = "NFont_GetFont", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int GetFont64(IntPtr factory, IntPtr callback, ref IntPtr userData, int flags);

		[DllImport("ImageGlue8-32.dll", EntryPoint = "NFont_FindFamily", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int FindFamily32(IntPtr factory, FontHandle.FontEnumCallback callback, IntPtr userData, string familyName, IntPtr style);

		[DllImport("ImageGlue8-64.dll", EntryPoint = "NFont_FindFamily", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int FindFamily64(IntPtr factory, FontHandle.FontEnumCallback callback, IntPtr userData, string familyName, IntPtr style);

		[DllImport("ImageGlue8-32.dll", EntryPoint = "NFont_FindFamily", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int FindFamily32(IntPtr factory, IntPtr callback, ref IntPtr userData, string familyName, IntPtr style);

		[DllImport("ImageGlue8-64.dll", EntryPoint = "NFont_FindFamily", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int FindFamily64(IntPtr factory, IntPtr callback, ref IntPtr userData, string familyName, IntPtr style);

		[DllImport("ImageGlue8-32.dll", EntryPoint = "NFont_FindFamily", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int FindFamily32(IntPtr factory, IntPtr callback, ref IntPtr userData, IntPtr style, string[] familyNames);

		[DllImport("ImageGlue8-64.dll", EntryPoint = "NFont_FindFamily", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int FindFamily64(IntPtr factory, IntPtr callback, ref IntPtr userData, IntPtr style, string[] familyNames);

		[DllImport("ImageGlue8-32.dll", EntryPoint = "NFont_FindName", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int FindName32(IntPtr factory, FontHandle.FontEnumCallback callback, IntPtr userData, string name);

		[DllImport("ImageGlue8-64.dll", EntryPoint = "NFont_FindName", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int FindName64(IntPtr factory, FontHandle.FontEnumCallback callback, IntPtr userData, string name);

		[DllImport("ImageGlue8-32.dll", EntryPoint = "NFont_FindName", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int FindName32(IntPtr factory, IntPtr callback, ref IntPtr userData, string name);

		[DllImport("ImageGlue8-64.dll", EntryPoint = "NFont_FindName", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int FindName64(IntPtr factory, IntPtr callback, ref IntPtr userData, string name);

		[DllImport("ImageGlue8-32.dll", EntryPoint = "NFont_GetFontWithStyle", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern IntPtr GetFontWithStyle32(IntPtr factory, IntPtr font, int size, bool italic);

		[DllImport("ImageGlue8-64.dll", EntryPoint = "NFont_GetFontWithStyle", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern IntPtr GetFontWithStyle64(IntPtr factory, IntPtr font, int size, bool italic);

		[DllImport("ImageGlue8-32.dll", EntryPoint = "NFont_TextWidth", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int TextWidth32(IntPtr factory, IntPtr font, string text);

		[DllImport("ImageGlue8-64.dll", EntryPoint = "NFont_TextWidth", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int TextWidth64(IntPtr factory, IntPtr font, string text);

		[DllImport("ImageGlue8-32.dll", EntryPoint = "NFont_GetUnicodeKernings", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int GetUnicodeKernings32(IntPtr factory, IntPtr font, AtomHandle.CountCallback callback);

		[DllImport("ImageGlue8-64.dll", EntryPoint = "NFont_GetUnicodeKernings", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int GetUnicodeKernings64(IntPtr factory, IntPtr font, AtomHandle.CountCallback callback);

		/// <summary>
		/// The native side returns a BSTR. The marshaller turns it into a managed string and frees
		/// the native copy.
		/// </summary>
		[DllImport("ImageGlue8-32.dll", EntryPoint = "NFont_GetOptionString", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public static extern string GetOptionString32(IntPtr factory, IntPtr font, int option, int flags);

		[DllImport("ImageGlue8-64.dll", EntryPoint = "NFont_GetOptionString", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public static extern string GetOptionString64(IntPtr factory, IntPtr font, int option, int flags);

		[DllImport("ImageGlue8-32.dll", EntryPoint = "NFont_GetOptionInt", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int GetOptionInt32(IntPtr factory, IntPtr font, int option, int flags);

		[DllImport("ImageGlue8-64.dll", EntryPoint = "NFont_GetOptionInt", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int GetOptionInt64(IntPtr factory, IntPtr font, int option, int flags);
	}

	/// <summary>
	/// The native side passes the factory, the font pointer and the current index. The return value
	/// tells it which index to deliver next, and -1 stops it.
	/// </summary>
	private delegate int FontEnumCallback(IntPtr factory, IntPtr font, int index);
}
