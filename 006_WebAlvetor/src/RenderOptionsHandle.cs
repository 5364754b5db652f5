/*
 * Wraps a native render-options object behind an IntPtr and exposes its settings as typed get/set
 * pairs, each tied to one LookupKeys2 constant. Every native call chooses the 32-bit or 64-bit
 * import in NativeMethods by checking Product.Uses32Bit. Booleans are stored as ints and tag lists
 * as one comma-joined string. A string-to-string metadata map lives in a nested ExtraStore, which
 * parses the native string on first read and writes it back only when Save is called. Commit
 * deletes the native object and drops the holder reference, so it is the last call made on a
 * handle.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;
using System.Collections.Generic;
using WebAlvetor.IG;
using WebAlvetor.IG.Internal;

[StructLayout( LayoutKind.Auto )]
[System.Security.SecuritySafeCritical]
internal partial struct RenderOptionsHandle : IStateCommittable, IValidatable {
	/// <summary>
	/// Equality, hashing and every native call use this value. A zero value marks the empty case,
	/// for which no ExtraStore is created.
	/// </summary>
	private IntPtr handle;
	/// <summary>
	/// ExtraStore is a class held inside a struct, so every copy of one RenderOptionsHandle shares
	/// the same store and sees the same loaded or assigned metadata. The field is null when the
	/// handle was zero at construction.
	/// </summary>
	private ExtraStore extras;

	/// <summary>
	/// Registers the handle with NativeHandleHolder, which pairs with the ReleaseReference call in
	/// Commit.
	/// </summary>
	internal RenderOptionsHandle( IntPtr nativeHandle ) {
		handle = nativeHandle;
		extras = ( ( handle == System.IntPtr.Zero ) ? ( null ) : ( new ExtraStore() ) );
		NativeHandleHolder.AddReference( handle );
	}
	/// <summary>
	/// Sets the same fields as the other constructor but takes no NativeHandleHolder reference. The
	/// bool is never read and serves only to pick this overload.
	/// </summary>
	internal RenderOptionsHandle( bool unreferenced, IntPtr nativeHandle ) {
		handle = nativeHandle;
		extras = ( ( handle == System.IntPtr.Zero ) ? ( null ) : ( new ExtraStore() ) );
	}

	[System.Runtime.CompilerServices.SpecialName]
	public bool IsSatisfied() {
		// Returns true only for a zero handle. Any wrapped native object gives false.
		return ( handle == System.IntPtr.Zero );
	}

	internal IntPtr GetHandle() {
		return handle;
	}

	public override bool Equals( System.Object other ) {
		// Compares handles only, so two wrappers around the same pointer are equal even if they
		// came from different constructors or hold different extras stores. An object of any other
		// type, or null, gives false.
		return( ( ( ( other is RenderOptionsHandle ) ) && ( ( ( ( ( RenderOptionsHandle )other ).handle == this.handle ) ) ) ) );
	}

	public override int GetHashCode() {
		// Hashes the same single field that Equals compares, so equal values always hash alike.
		return handle.GetHashCode();
	}

	public static bool operator ==( RenderOptionsHandle left, RenderOptionsHandle right ) {
		return ( ( left.handle == right.handle ) );
	}

	public static bool operator !=( RenderOptionsHandle left, RenderOptionsHandle right ) {
		return !( ( left.handle == right.handle ) );
	}

	/// <summary>
	/// Deletes the native object first and then releases the holder reference. Neither this struct
	/// nor its copies clear their handle field afterwards, so no other member should be called on
	/// this handle once Commit has run.
	/// </summary>
	public void Commit() {
		if ( Product.Uses32Bit ) {
			NativeMethods.NRenderOpts_Delete( handle );
		} else {
			NativeMethods.NRenderOpts_Delete64( handle );
		}

		NativeHandleHolder.ReleaseReference( handle );
	}

#region Properties
	/// <summary>
	/// Calls ErrorThrower.Default before the native call, as SetString and SetInt also do, then
	/// sends the key and value to whichever import Product.Uses32Bit selects.
	/// </summary>
	private void SetDouble( int key, double value ) {
		ErrorThrower.Default();
		if ( Product.Uses32Bit ) {
			NativeMethods.NRenderOpts_SetDouble( handle, key, value );
		} else {
			NativeMethods.NRenderOpts_SetDouble64( handle, key, value );
		}
	}

	/// <summary>
	/// The string is marshalled as Unicode, per the import's CharSet. A null value, such as the one
	/// SetTags sends for a null list, is passed as a null pointer.
	/// </summary>
	private void SetString( int key, string value ) {
		ErrorThrower.Default();
		if ( Product.Uses32Bit ) {
			NativeMethods.NRenderOpts_SetString( handle, key, value );
		} else {
			NativeMethods.NRenderOpts_SetString64( handle, key, value );
		}
	}

	private void SetInt( int key, int value ) {
		ErrorThrower.Default();
		if ( Product.Uses32Bit ) {
			NativeMethods.NRenderOpts_SetInt( handle, key, value );
		} else {
			NativeMethods.NRenderOpts_SetInt64( handle, key, value );
		}
	}

	/// <summary>
	/// Stores true as 1 and false as 0 through the int slot, so every boolean option shares the int
	/// setter's native path.
	/// </summary>
	private void SetBool( int key, bool value ) {
		SetInt( key, value ? 1 : 0 );
	}

	private bool GetBool( int key ) {
		// Any non-zero int reads as true, so a stored 2 or -1 also comes back true, not only the 1
		// that SetBool writes.
		return GetInt( key ) != 0;
	}
	/// <summary>
	/// Passes rect's native pointer rather than its fields, so rect's native object must still
	/// exist when this call runs.
	/// </summary>
	public void SetCropBox( NativeRect rect ) {
		if ( Product.Uses32Bit ) {
			NativeMethods.NRenderOpts_SetCropBox( handle, rect.GetHandle() );
		} else {
			NativeMethods.NRenderOpts_SetCropBox64( handle, rect.GetHandle() );
		}
	}
	/// <summary>
	/// Each pair below ties one option to a fixed LookupKeys2 key and a typed helper. The key alone
	/// decides which native value is touched, so reusing a key would make two options read and
	/// write the same slot.
	/// </summary>
	public double GetGamma() { return GetDouble( LookupKeys2.LookupKey059 ); }
	public void SetGamma( double value ) { SetDouble( LookupKeys2.LookupKey059, value ); }
	public double GetContrast() { return GetDouble( LookupKeys2.LookupKey060 ); }
	public void SetContrast( double value ) { SetDouble( LookupKeys2.LookupKey060, value ); }
	public double GetSaturation() { return GetDouble( LookupKeys2.LookupKey061 ); }
	public void SetSaturation( double value ) { SetDouble( LookupKeys2.LookupKey061, value ); }
	public double GetExposure() { return GetDouble( LookupKeys2.LookupKey062 ); }
	public void SetExposure( double value ) { SetDouble( LookupKeys2.LookupKey062, value ); }
	public string GetProfile() { return GetString( LookupKeys2.LookupKey066 ); }
	public void SetProfile( string value ) { SetString( LookupKeys2.LookupKey066, value ); }
	public int GetQuality() { return GetInt( LookupKeys2.LookupKey063 ); }
	public void SetQuality( int value ) { SetInt( LookupKeys2.LookupKey063, value ); }
	public int GetThreads() { return GetInt( LookupKeys2.LookupKey064 ); }
	public void SetThreads( int value ) { SetInt( LookupKeys2.LookupKey064, value ); }
	public int GetPasses() { return GetInt( LookupKeys2.LookupKey065 ); }
	public void SetPasses( int value ) { SetInt( LookupKeys2.LookupKey065, value ); }
	public bool GetAntialias() { return GetBool( LookupKeys2.LookupKey069 ); }
	public void SetAntialias( bool value ) { SetBool( LookupKeys2.LookupKey069, value ); }
	public bool GetSharpen() { return GetBool( LookupKeys2.LookupKey070 ); }
	public void SetSharpen( bool value ) { SetBool( LookupKeys2.LookupKey070, value ); }
	public bool GetDenoise() { return GetBool( LookupKeys2.LookupKey071 ); }
	public void SetDenoise( bool value ) { SetBool( LookupKeys2.LookupKey071, value ); }
	public bool GetFlatten() { return GetBool( LookupKeys2.LookupKey072 ); }
	public void SetFlatten( bool value ) { SetBool( LookupKeys2.LookupKey072, value ); }
	public int GetDepth() { return GetInt( LookupKeys2.LookupKey073 ); }
	public void SetDepth( int value ) { SetInt( LookupKeys2.LookupKey073, value ); }
	public bool GetInvert() { return GetBool( LookupKeys2.LookupKey074 ); }
	public void SetInvert( bool value ) { SetBool( LookupKeys2.LookupKey074, value ); }
	public bool GetGrayscale() { return GetBool( LookupKeys2.LookupKey076 ); }
	public void SetGrayscale( bool value ) { SetBool( LookupKeys2.LookupKey076, value ); }
	public bool GetPreview() { return GetBool( LookupKeys2.LookupKey075 ); }
	public void SetPreview( bool value ) { SetBool( LookupKeys2.LookupKey075, value ); }
	public int GetRotation() { return GetInt( LookupKeys2.LookupKey067 ); }
	public void SetRotation( int value ) { SetInt( LookupKeys2.LookupKey067, value ); }
	public string GetAuthor() { return GetString( LookupKeys2.LookupKey079 ); }
	public void SetAuthor( string value ) { SetString( LookupKeys2.LookupKey079, value ); }
	public string GetComment() { return GetString( LookupKeys2.LookupKey080 ); }
	public void SetComment( string value ) { SetString( LookupKeys2.LookupKey080, value ); }
	public string GetCopyright() { return GetString( LookupKeys2.LookupKey081 ); }
	public void SetCopyright( string value ) { SetString( LookupKeys2.LookupKey081, value ); }
	public string GetKeywords() { return GetString( LookupKeys2.LookupKey082 ); }
	public void SetKeywords( string value ) { SetString( LookupKeys2.LookupKey082, value ); }
	public bool GetAutoscale() { return GetBool( LookupKeys2.LookupKey077 ); }
	public void SetAutoscale( bool value ) { SetBool( LookupKeys2.LookupKey077, value ); }
	public bool GetEmbed() { return GetBool( LookupKeys2.LookupKey078 ); }
	public void SetEmbed( bool value ) { SetBool( LookupKeys2.LookupKey078, value ); }
	public string GetLabel() { return GetString( LookupKeys2.LookupKey068 ); }
	public void SetLabel( string value ) { SetString( LookupKeys2.LookupKey068, value ); }
	public string GetLocale() { return GetString( LookupKeys2.LookupKey085 ); }
	public void SetLocale( string value ) { SetString( LookupKeys2.LookupKey085, value ); }
	public bool GetStrip() { return GetBool( LookupKeys2.LookupKey084 ); }
	public void SetStrip( bool value ) { SetBool( LookupKeys2.LookupKey084, value ); }
	public bool GetProgressive() { return GetBool( LookupKeys2.LookupKey086 ); }
	public void SetProgressive( bool value ) { SetBool( LookupKeys2.LookupKey086, value ); }
	public int GetWidth() { return GetInt( LookupKeys2.LookupKey088 ); }
	public void SetWidth( int value ) { SetInt( LookupKeys2.LookupKey088, value ); }
	public bool GetLossless() { return GetBool( LookupKeys2.LookupKey089 ); }
	public void SetLossless( bool value ) { SetBool( LookupKeys2.LookupKey089, value ); }
	public bool GetCrop() { return GetBool( LookupKeys2.LookupKey091 ); }
	public void SetCrop( bool value ) { SetBool( LookupKeys2.LookupKey091, value ); }
	public string GetPath() { return GetString( LookupKeys2.LookupKey083 ); }
	/// <summary>
	/// For a zero handle this returns null without any native call. Otherwise the first call parses
	/// the native string, and later calls return the same cached dictionary by reference, so edits
	/// made to it are what Save writes back.
	/// </summary>
	public IDictionary<string, string> GetMetadata() { return extras == null ? null : extras.Load( this ); }
	/// <summary>
	/// Keeps the dictionary by reference and counts it as loaded, and nothing reaches the native
	/// side until Save. This needs a handle that was non-zero at construction, since extras is null
	/// otherwise.
	/// </summary>
	public void SetMetadata( IDictionary<string, string> value ) { extras.Assign( value ); }
	/// <summary>
	/// Splits the stored string on every comma. A list written as "a","b" is stored as "a,b" and
	/// reads back as two items. A single tag "x,y" also reads back as two items. An empty list is
	/// stored as "" and reads back as one empty string.
	/// </summary>
	public IList<string> GetTags() { string s = GetString( LookupKeys2.LookupKey109 ); return s == null ? ( null ) : ( s.Split(',') ); }
	/// <summary>
	/// A null list is stored as a null string, so GetTags returns null for it rather than an empty
	/// list.
	/// </summary>
	public void SetTags( IList<string> value ) { SetString( LookupKeys2.LookupKey109, value == null ? ( null ) : ( string.Join( ",", value ) ) ); }
	public int GetHeight() { return GetInt( LookupKeys2.LookupKey092 ); }
	public void SetHeight( int value ) { SetInt( LookupKeys2.LookupKey092, value ); }
	public string GetEncoding() { return GetString( LookupKeys2.LookupKey093 ); }
	public void SetEncoding( string value ) { SetString( LookupKeys2.LookupKey093, value ); }
	public string GetSoftware() { return GetString( LookupKeys2.LookupKey095 ); }
	public void SetSoftware( string value ) { SetString( LookupKeys2.LookupKey095, value ); }
	public string GetCreator() { return GetString( LookupKeys2.LookupKey094 ); }
	public void SetCreator( string value ) { SetString( LookupKeys2.LookupKey094, value ); }
	public string GetDescription() { return GetString( LookupKeys2.LookupKey096 ); }
	public void SetDescription( string value ) { SetString( LookupKeys2.LookupKey096, value ); }
	public bool GetAscending() { return GetBool( LookupKeys2.LookupKey097 ); }
	public void SetAscending( bool value ) { SetBool( LookupKeys2.LookupKey097, value ); }
	public bool GetReverse() { return GetBool( LookupKeys2.LookupKey098 ); }
	public void SetReverse( bool value ) { SetBool( LookupKeys2.LookupKey098, value ); }
	public string GetMode() { return GetString( LookupKeys2.LookupKey099 ); }
	public void SetMode( string value ) { SetString( LookupKeys2.LookupKey099, value ); }
	public string GetPalette() { return GetString( LookupKeys2.LookupKey100 ); }
	public void SetPalette( string value ) { SetString( LookupKeys2.LookupKey100, value ); }
	public bool GetTransparent() { return GetBool( LookupKeys2.LookupKey101 ); }
	public void SetTransparent( bool value ) { SetBool( LookupKeys2.LookupKey101, value ); }
	public double GetThreshold() { return GetDouble( LookupKeys2.LookupKey102 ); }
	public void SetThreshold( double value ) { SetDouble( LookupKeys2.LookupKey102, value ); }
	public double GetRadius() { return GetDouble( LookupKeys2.LookupKey103 ); }
	public void SetRadius( double value ) { SetDouble( LookupKeys2.LookupKey103, value ); }
	public string GetFilter() { return GetString( LookupKeys2.LookupKey104 ); }
	public void SetFilter( string value ) { SetString( LookupKeys2.LookupKey104, value ); }
	public int GetLayers() { return GetInt( LookupKeys2.LookupKey105 ); }
	public void SetLayers( int value ) { SetInt( LookupKeys2.LookupKey105, value ); }
	public bool GetDither() { return GetBool( LookupKeys2.LookupKey106 ); }
	public void SetDither( bool value ) { SetBool( LookupKeys2.LookupKey106, value ); }
	public int GetColumns() { return GetInt( LookupKeys2.LookupKey107 ); }
	public void SetColumns( int value ) { SetInt( LookupKeys2.LookupKey107, value ); }
	public int GetRows() { return GetInt( LookupKeys2.LookupKey108 ); }
	public void SetRows( int value ) { SetInt( LookupKeys2.LookupKey108, value ); }
	public int GetTiles() { return GetInt( LookupKeys2.LookupKey110 ); }
	public void SetTiles( int value ) { SetInt( LookupKeys2.LookupKey110, value ); }
	public int GetMargin() { return GetInt( LookupKeys2.LookupKey111 ); }
	public void SetMargin( int value ) { SetInt( LookupKeys2.LookupKey111, value ); }
#endregion
	/// <summary>
	/// Writes the metadata back only if it was read or assigned since construction. Otherwise the
	/// native value is left as it was. Like SetMetadata, this relies on extras being non-null.
	/// </summary>
	public void Save() { extras.Serialize( this ); }
	/// <summary>
	/// Caches the parsed metadata map and tracks whether it has been read or replaced, so the
	/// native string is parsed at most once per store.
	/// </summary>
	private sealed class ExtraStore {
		/// <summary>
		/// Becomes true after the first Load or after any Assign. It stops Load from parsing again
		/// and is the condition Serialize checks before it writes.
		/// </summary>
		private bool loaded;
		private IDictionary<string, string> values;
		public ExtraStore() {
		}
		public IDictionary<string, string> Load( RenderOptionsHandle options ) {
			if ( ! loaded ) {
				// The flag is set before the native read, so if GetString throws, later calls
				// return the current values (null) and do not retry.
				loaded = true;
				// This key holds the whole map as one string of entries separated by ';', each
				// entry split into key and value on '='.
				string s = options.GetString( LookupKeys2.LookupKey090 );
				if ( ! string.IsNullOrEmpty( s ) ) {
					Dictionary<string, string> d = null;
					char[][] cc = new char[ 2 ][];
					foreach( string ps in Utilities.SplitLazy( s, ";", cc, 1 ) ) {
						using ( IEnumerator<string> e = Utilities.SplitLazy( ps, "=", cc, 0 ).GetEnumerator() ) {
							// Pieces with no key part, or with no part after '=', are skipped. A
							// key that Serialize wrote alone for a null value is therefore dropped
							// when the map is read back.
							if ( ! e.MoveNext() ) continue;
							string k = e.Current;
							if ( ! e.MoveNext() ) continue;
							string v = e.Current;
							// The dictionary is only created when the first usable pair appears. A
							// string with no usable pair leaves values null, not empty.
							if (d == null) {
								values = d = new Dictionary<string, string>();
							}
							// If a key appears more than once, the last value parsed for it is
							// kept.
							d[ k ] = v;
						}
					}
				}
			}
			return values;
		}
		public void Assign( IDictionary<string, string> newValues ) {
			// Replaces the map without merging. Assigning null makes the next Serialize write an
			// empty string.
			values = newValues;
			loaded = true;
		}
		public void Serialize( RenderOptionsHandle options ) {
			// If the map was never loaded or assigned, nothing is written, so native metadata that
			// was never read stays intact.
			if ( ! loaded ) return;
			// A null or empty map writes "", which clears the stored metadata.
			string s = string.Empty;
			if ( values != null && values.Count > 0 ) {
				System.Text.StringBuilder b = new System.Text.StringBuilder();
				// These are handed by ref to the escape helpers and carried across loop
				// iterations, so the calls for every entry use the same variables.
				char[] k0 = null;
				char[] k1 = null;
				foreach( KeyValuePair< string, string > p in values ) {
					if ( p.Value == null ) {
						// For a null value, the key is escaped for '=', then escaped again for
						// ';', and written with no '=' before the trailing ';'.
						Utilities.EscapeAppend( b, Utilities.Escape( p.Key, '=', ref k0 ), ';', ref k1 );
						b.Append( ";" );
					} else {
						// The key is escaped for '=' while the value is not. The joined pair is
						// then escaped for ';'. Every entry, the last included, ends with ';', so
						// two pairs come out as key=value;key=value;.
						Utilities.EscapeAppend( b, Utilities.Escape( p.Key, '=', ref k0 ) + "=" + p.Value, ';', ref k1 );
						b.Append( ';' );
					}
				}
				s = b.ToString();
			}
			options.SetString( LookupKeys2.LookupKey090, s );
		}
	}

	/// <summary>
	/// Each entry point is imported twice under the same EntryPoint name, once from the 32-bit
	/// library and once from the 64-bit one. The managed name has a 64 suffix for the 64-bit
	/// import, and callers pick between them with Product.Uses32Bit.
	/// </summary>
	[System.Security.SuppressUnmanagedCodeSecurity]
	private static class NativeMethods {
		[DllImport( "ImageGlue9-32.dll", EntryPoint="NRenderOpts_Delete", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
		public static extern void NRenderOpts_Delete( IntPtr handle );

		[DllImport( "ImageGlue9-64.dll", EntryPoint="NRenderOpts_Delete", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
		public static extern void NRenderOpts_Delete64( IntPtr handle );

		[DllImport( "ImageGlue9-32.dll", EntryPoint="NRenderOpts_SetDouble", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
		public static extern void NRenderOpts_SetDouble( IntPtr handle, int key, double value );

		[DllImport( "ImageGlue9-64.dll", EntryPoint="NRenderOpts_SetDouble", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
		public static extern void NRenderOpts_SetDouble64( IntPtr handle, int key, double value );

		[DllImport( "ImageGlue9-32.dll", EntryPoint="NRenderOpts_SetString", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
		public static extern void NRenderOpts_SetString( IntPtr handle, int key, string value );

		[DllImport( "ImageGlue9-64.dll", EntryPoint="NRenderOpts_SetString", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
		public static extern void NRenderOpts_SetString64( IntPtr handle, int key, string value );

		[DllImport( "ImageGlue9-32.dll", EntryPoint="NRenderOpts_SetInt", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
		public static extern void NRenderOpts_SetInt( IntPtr handle, int key, int value );

		[DllImport( "ImageGlue9-64.dll", EntryPoint="NRenderOpts_SetInt", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
		public static extern void NRenderOpts_SetInt64( IntPtr handle, int key, int value );

		[DllImport( "ImageGlue9-32.dll", EntryPoint="NRenderOpts_GetDouble", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
		public static extern double NRenderOpts_GetDouble( IntPtr handle, int key );

		[DllImport( "ImageGlue9-64.dll", EntryPoint="NRenderOpts_GetDouble", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
		public static extern double NRenderOpts_GetDouble64( IntPtr handle, int key );

		/// <summary>
		/// The returned string is marshalled from a BSTR, which the marshaller copies into a
		/// managed string and then frees.
		/// </summary>
		[DllImport( "ImageGlue9-32.dll", EntryPoint="NRenderOpts_GetString", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
		[return:MarshalAs( UnmanagedType.BStr )]
		public static extern string NRenderOpts_GetString( IntPtr handle, int key );

		[DllImport( "ImageGlue9-64.dll", EntryPoint="NRenderOpts_GetString", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
		[return:MarshalAs( UnmanagedType.BStr )]
		public static extern string NRenderOpts_GetString64( IntPtr handle, int key );

		[DllImport( "ImageGlue9-32.dll", EntryPoint="NRenderOpts_GetInt", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
		public static extern int NRenderOpts_GetInt( IntPtr handle, int key );

		[DllImport( "ImageGlue9-64.dll", EntryPoint="NRenderOpts_GetInt", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
		public static extern int NRenderOpts_GetInt64( IntPtr handle, int key );

		[DllImport( "ImageGlue9-32.dll", EntryPoint="NRenderOpts_SetCropBox", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
		public static extern void NRenderOpts_SetCropBox( IntPtr handle, IntPtr rect );

		[DllImport( "ImageGlue9-64.dll", EntryPoint="NRenderOpts_SetCropBox", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
		public static extern void NRenderOpts_SetCropBox64( IntPtr handle, IntPtr rect );
	}
}
