/*
 * Wraps a pointer to a native font decoder object in a value type that compares and hashes by that
 * pointer alone. The private constructor stores the pointer and passes it to ComRuntime.aeje.
 * Synchronize deletes the native object through the 32- or 64-bit binding that Product.Uses32Bit
 * selects, then hands the same pointer to ComRuntime.aejf. The nested NativeFontDecoder class
 * binds each native entry point once per DLL with identical signatures. Because this is a struct,
 * every copy carries the same pointer, so Synchronize on one copy acts on the native object that
 * all copies refer to.
 */
using System;
using System.Runtime.InteropServices;

	[StructLayout(LayoutKind.Auto)]
	[System.Security.SecuritySafeCritical]
	internal struct FontDecoderHandle : ISyncTarget, IHandleReleaser
	{
		/// <summary>
		/// IntPtr.Zero means no native object; default(FontDecoderHandle) skips the constructor and
		/// so holds this value.
		/// </summary>
		private IntPtr abih;

		private FontDecoderHandle(
			IntPtr ptr
			)
		{
			abih = ptr;
			// Only pointers wrapped through this constructor reach ComRuntime.aeje. Synchronize
			// later passes the same value to ComRuntime.aejf.
			ComRuntime.aeje(abih);
		}

		public bool IsInvalid
		{
			get
			{
				return (abih==IntPtr.Zero);
			}
		}

		public override bool Equals(
			object o
			)
		{
			// Only a boxed FontDecoderHandle can match; any other object, including null, gives
			// false. A match is decided by the pointer comparison in the == operator.
			return (o is FontDecoderHandle)&&(this==(FontDecoderHandle)o);
		}

		public override int GetHashCode()
		{
			// Hashes the pointer alone, so handles that are equal under == also produce the same
			// hash code.
			return abih.GetHashCode();
		}

		public static bool operator ==(
			FontDecoderHandle cfl1,
			FontDecoderHandle cfl2
			)
		{
			// Copies of one handle are equal, as are two handles built from the same address. Two
			// invalid handles are also equal, since both hold IntPtr.Zero.
			return cfl1.abih==cfl2.abih;
		}

		public static bool operator !=(
			FontDecoderHandle cfl1,
			FontDecoderHandle cfl2
			)
		{
			return !(cfl1==cfl2);
		}

		public void Synchronize()
		{
			// Chooses between the two DLL bindings. Either way the result of ComRuntime.aejd()
			// goes in as the first argument and the wrapped pointer as the second.
			if (WebAlvetor.IG.Internal.Product.Uses32Bit)
			{
				NativeFontDecoder.NFontDecoderDeleteX86(
					ComRuntime.aejd(),
					abih
					);
			}
			else
			{
				NativeFontDecoder.NFontDecoderDeleteX64(
					ComRuntime.aejd(),
					abih
					);
			}
			// Runs only after the native delete returns, with the pointer that was just deleted.
			// abih is not cleared, so IsInvalid still reports false afterwards.
			ComRuntime.aejf(abih);
		}

		/// <summary>
		/// Under code access security, this attribute drops the full stack walk for the
		/// unmanaged-code permission on every call made through this class.
		/// </summary>
		[System.Security.SuppressUnmanagedCodeSecurity()]
		private static class NativeFontDecoder
		{
			/// <summary>
			/// ExactSpelling stops the runtime from searching for A- or W-suffixed names.
			/// CharSet.Unicode marshals strings and chars as UTF-16. SetLastError lets callers read
			/// the native error code with Marshal.GetLastWin32Error after a call.
			/// </summary>
			[DllImport("ImageGlue9-32.dll", ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, EntryPoint="NFontDecoder_New")]
			internal static extern IntPtr NFontDecoderNewX86(
				IntPtr Events
				);

			[DllImport("ImageGlue9-64.dll", ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, EntryPoint="NFontDecoder_New")]
			internal static extern IntPtr NFontDecoderNewX64(
				IntPtr Events
				);

			[DllImport("ImageGlue9-32.dll", ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, EntryPoint="NFontDecoder_Delete")]
			internal static extern void NFontDecoderDeleteX86(
				IntPtr Events,
				IntPtr Object
				);

			[DllImport("ImageGlue9-64.dll", ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, EntryPoint="NFontDecoder_Delete")]
			internal static extern void NFontDecoderDeleteX64(
				IntPtr Events,
				IntPtr Object
				);

			/// <summary>
			/// The bool return uses the default four-byte Win32 BOOL marshalling. FontDataOffset
			/// and FontDataLength are IntPtr, so they are 32 bits wide in the x86 binding and 64
			/// bits wide in the x64 one. The byte array is passed as a pointer to its first
			/// element.
			/// </summary>
			[DllImport("ImageGlue9-32.dll", ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, EntryPoint="NFontDecoder_GetFontPropInt32")]
			internal static extern bool NFontDecoderGetFontPropInt32X86(
				IntPtr Cipher,
				IntPtr Object,
				byte[] FontData,
				IntPtr FontDataOffset,
				IntPtr FontDataLength,
				Int32 Size,
				Int32 Prop,
				Int32 Value,
				out Int32 ResultValue
				);

			[DllImport("ImageGlue9-64.dll", ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, EntryPoint="NFontDecoder_GetFontPropInt32")]
			internal static extern bool NFontDecoderGetFontPropInt32X64(
				IntPtr Cipher,
				IntPtr Object,
				byte[] FontData,
				IntPtr FontDataOffset,
				IntPtr FontDataLength,
				Int32 Size,
				Int32 Prop,
				Int32 Value,
				out Int32 ResultValue
				);

			/// <summary>
			/// Str goes out as a UTF-16 pointer, with its length passed separately in StrLen.
			/// Result comes back as a bare native pointer with ResultLen beside it, and the
			/// marshaller neither copies nor frees that memory.
			/// </summary>
			[DllImport("ImageGlue9-32.dll", ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, EntryPoint="NFontDecoder_ToFontChar")]
			internal static extern bool NFontDecoderToFontCharX86(
				IntPtr Cipher,
				IntPtr Object,
				byte[] FontData,
				IntPtr FontDataOffset,
				IntPtr FontDataLength,
				string Str,
				Int32 StrLen,
				out IntPtr Result,
				out Int32 ResultLen
				);

			[DllImport("ImageGlue9-64.dll", ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, EntryPoint="NFontDecoder_ToFontChar")]
			internal static extern bool NFontDecoderToFontCharX64(
				IntPtr Cipher,
				IntPtr Object,
				byte[] FontData,
				IntPtr FontDataOffset,
				IntPtr FontDataLength,
				string Str,
				Int32 StrLen,
				out IntPtr Result,
				out Int32 ResultLen
				);

			/// <summary>
			/// CharacterName is marshalled as a BSTR: the marshaller converts it to a managed
			/// string and frees the native BSTR. Character arrives as one two-byte UTF-16 unit,
			/// IsSymbolType as a four-byte BOOL, and Content as a raw pointer.
			/// </summary>
			[DllImport("ImageGlue9-32.dll", ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, EntryPoint="NFontDecoder_GetGlyph")]
			internal static extern Int32 NFontDecoderGetGlyphX86(
				IntPtr Cipher,
				IntPtr Object,
				byte[] FontData,
				IntPtr FontDataOffset,
				IntPtr FontDataLength,
				uint GlyphIndex,
				out char Character,
				[MarshalAs(UnmanagedType.BStr)] out string CharacterName,
				out bool IsSymbolType,
				out IntPtr Content
				);

			[DllImport("ImageGlue9-64.dll", ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, EntryPoint="NFontDecoder_GetGlyph")]
			internal static extern Int32 NFontDecoderGetGlyphX64(
				IntPtr Cipher,
				IntPtr Object,
				byte[] FontData,
				IntPtr FontDataOffset,
				IntPtr FontDataLength,
				uint GlyphIndex,
				out char Character,
				[MarshalAs(UnmanagedType.BStr)] out string CharacterName,
				out bool IsSymbolType,
				out IntPtr Content
				);

			/// <summary>
			/// Widths is a blittable array that is pinned for the call, so values the native side
			/// writes into it are visible to the caller; Widths_Size carries its length. The
			/// marshaller keeps the Callback delegate alive only for the duration of the call, so
			/// its function pointer must not be used after the call returns.
			/// </summary>
			[DllImport("ImageGlue9-32.dll", ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, EntryPoint="NFontDecoder_GetEmbeddedGlyphWidths")]
			internal static extern Int32 NFontDecoderGetEmbeddedGlyphWidthsX86(
				IntPtr Cipher,
				IntPtr Object,
				byte[] FontData,
				IntPtr FontDataOffset,
				IntPtr FontDataLength,
				Int32 Size,
				uint[] Widths,
				Int32 Widths_Size,
				ChildProcCallback Callback
				);

			[DllImport("ImageGlue9-64.dll", ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, EntryPoint="NFontDecoder_GetEmbeddedGlyphWidths")]
			internal static extern Int32 NFontDecoderGetEmbeddedGlyphWidthsX64(
				IntPtr Cipher,
				IntPtr Object,
				byte[] FontData,
				IntPtr FontDataOffset,
				IntPtr FontDataLength,
				Int32 Size,
				uint[] Widths,
				Int32 Widths_Size,
				ChildProcCallback Callback
				);

			/// <summary>
			/// The same delegate lifetime rule applies here. FirstChar and LastChar are passed to
			/// native code as unsigned values.
			/// </summary>
			[DllImport("ImageGlue9-32.dll", ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, EntryPoint="NFontDecoder_GetGlyphNames")]
			internal static extern Int32 NFontDecoderGetGlyphNamesX86(
				IntPtr Cipher,
				IntPtr Object,
				byte[] FontData,
				IntPtr FontDataOffset,
				IntPtr FontDataLength,
				uint FirstChar,
				uint LastChar,
				ChildProcCallback Callback
				);

			[DllImport("ImageGlue9-64.dll", ExactSpelling=true, SetLastError=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl, EntryPoint="NFontDecoder_GetGlyphNames")]
			internal static extern Int32 NFontDecoderGetGlyphNamesX64(
				IntPtr Cipher,
				IntPtr Object,
				byte[] FontData,
				IntPtr FontDataOffset,
				IntPtr FontDataLength,
				uint FirstChar,
				uint LastChar,
				ChildProcCallback Callback
				);
		}
	}
