/*
 * Collects, for each font face, the glyph ids that shaped text needs, then turns each face's
 * collected glyphs into one built glyph run. ShapeText is the gathering step: it shapes the text
 * natively and records the glyph ids in a CacheEntry keyed by the face's apik() string.
 * BuildGlyphRun is the finishing step: it fetches the outline and advance of every recorded id,
 * assigns each glyph a character code, emits its path through a ShapeResult and swaps the
 * CacheEntry in _entries for the finished CacheEntryBase. Once a face is finished it is no longer
 * reshaped, and FindRunEntry returns it. Native buffers obtained along the way are released in
 * finally blocks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using WebAlvetor.ImageGlue.Internal;

/// <summary>
/// Shapes text through the native context and caches the glyph runs built for each font face.
/// </summary>
internal sealed class GlyphRunCache : TextShaperBase
{
	/* Fields */

	private NativeHandle _handle;
	private NativeContext _context;
	/// <summary>
	/// Maps apik() keys either to an unfinished CacheEntry that is still collecting glyph ids or to
	/// the finished entry that replaces it.
	/// </summary>
	private Dictionary<string,CacheEntryBase> _entries;

	private sealed class CacheEntry : CacheEntryBase
	{
		private FontFace _face;

		public CacheEntry( FontFace face )
		{
			_face = face;
			// A sorted dictionary keeps the recorded ids unique and in ascending order.
			aofa = new System.Collections.Generic.SortedDictionary<uint,ctw>( );
		}

		public FontFace GetRunContext( )
		{
			return _face;
		}

		public CacheEntryBase AttachSource( ss source )
		{
			aoez = source;
			// The returned object is a plain CacheEntryBase, not a CacheEntry, and the type tests
			// in ShapeText, FindRunEntry and BuildGlyphRun are what mark a face as finished.
			return new CacheEntryBase( this );
		}

		public void AddSlots( System.IntPtr slots, int count )
		{
			for ( int i = 0; i < count; ++i )
			{
				// Reads count ids at offsets 0, 4, 8 and so on. An id seen twice just overwrites
				// its null placeholder, so each id is stored once.
				uint id = (uint)atj.sec( slots, 4 * i );
				aofa[id] = null;
			}
		}
	}

	/* Constructors */

	/// <summary>
	/// Initializes a new instance of the GlyphRunCache class.
	/// </summary>
	public GlyphRunCache( NativeContext context )
	{
		absc( TextShaperBase.abri( ) );
		abse(TextShaperBase.abrk());
		absa(new czb(context));
		_context = context;
		// Ordinal comparison makes keys case-sensitive and independent of culture.
		_entries = new Dictionary<string,CacheEntryBase>( StringComparer.Ordinal );
	}

	/* Public methods */

	/// <summary>
	/// Sets the native context and callback.
	/// </summary>
	public void Rebind( NativeContext context, cfc callback )
	{
		absa( new czb( context ) );
		_context = context;
		// Entries already collected are kept across a rebind.
		absx( callback );
	}

	/* Extensibility */

	/// <summary>
	/// Dispose.
	/// </summary>
	protected override void ReleaseNative( bool disposing )
	{
		// ShapeText treats egw() being true as having no handle, so resetting to a new
		// NativeHandle lets a later ShapeText create a fresh one.
		if ( !_handle.egw( ) )
		{
			_handle.egy( );
			_handle = new NativeHandle( );
		}
		base.ReleaseNative( disposing );
	}

	/// <summary>
	/// Gets the native context.
	/// </summary>
	protected override NativeContext GetNativeContext( )
	{
		return _context;
	}

	/// <summary>
	/// Records the glyphs needed to render the text.
	/// </summary>
	protected override string ShapeText(string text)
	{
		// Empty text, or a face state that fails any of the three checks below, skips recording
		// and only defers to the base.
		if ( text.Length <= 0 )
			return base.ShapeText( text );

		cir tHandle = absi( );
		if ( tHandle.ages( ) == null || !(tHandle.ageu()>0) || tHandle.agfe()==0 )
			return base.ShapeText(text);

		// we potentially need a graphics context which might not have existed when we were created
		if ( _handle.egw( ) )
		{
			_handle = NativeHandle.sdh( );
			// If sdh still yields a handle that egw() flags, this throws instead of calling native
			// code without a handle.
			if ( _handle.egw( ) )
				throw IGException.Create( StringTable.anny(1402964251) );
		}

		// look up an existing entry for the font face
		CacheEntry entry = null;
		FontFace face = tHandle.ages( );
		CacheEntryBase existing;
		if ( _entries.TryGetValue( face.apik( ), out existing ) )
		{
			entry = existing as CacheEntry;
			// A finished entry means the run is already built, so no new glyphs are recorded for
			// this face.
			if ( entry == null )
				return base.ShapeText( text );
			// Reusing the stored face means the native calls and BuildGlyphRun all use the same
			// FontFace instance.
			face = entry.GetRunContext( );
		}

		// gets the glyph slots needed
		IntPtr slots = IntPtr.Zero;
		int count;
		try
		{
			ShapeNative(face, text, out slots, out count);

			// An entry is created only when shaping returned at least one slot, so text that
			// yields no glyphs never adds an entry.
			if ( slots != IntPtr.Zero && count > 0 )
			{
				if ( entry == null )
				{
					entry = new CacheEntry(face);
					_entries.Add( face.apik( ), entry );
				}
				entry.AddSlots( slots, count );
			}
		}
		finally
		{
			// The slots are freed here whether recording succeeded or threw.
			if ( slots != IntPtr.Zero )
				NativeHandle2.acda( slots );
		}

		// defer to base
		return base.ShapeText( text );
	}

	/// <summary>
	/// Gets the glyph slots needed to render the text in the font face.
	/// </summary>
	public void ShapeNative( FontFace face, string text, out IntPtr slots, out int count )
	{
		_context.ufc(_handle, face.apil(), face.apii(), face.apif(), text, out slots, out count);
		// Keeps this instance reachable until the native call has returned.
		System.GC.KeepAlive(this);
	}

	/// <summary>
	/// Gets the finished entry for the font face, if any.
	/// </summary>
	public CacheEntryBase FindRunEntry(FontFace face)
	{
		CacheEntryBase entry;
		_entries.TryGetValue( face.apik( ), out entry );
		// Returns null both when the face is unknown and when it is still collecting glyph ids.
		return entry is CacheEntry ? null : entry;
	}

	/// <summary>
	/// Builds the glyph run for the font face.
	/// </summary>
	public CacheEntryBase BuildGlyphRun(RenderTarget target, ref ushort index, FontFace face)
	{
		CacheEntryBase entry;
		if ( !_entries.TryGetValue( face.apik( ), out entry ) )
			return null;

		CacheEntry cached = entry as CacheEntry;
		// An entry that is already finished is returned as is, without being rebuilt.
		if ( cached == null )
			return entry;

		bool symbolic = false;
		List<GlyphRecord> extras = null;
		bau<char,GlyphRecord> glyphs = new bau<char,GlyphRecord>( cached.aofc().Count );

		face = cached.GetRunContext( );

		try
		{
			// we look up and render the glyphs
			foreach ( uint id in cached.aofc().Keys )
			{
				GlyphRecord glyph = new GlyphRecord( );
				char code;
				glyph.GlyphId = id;
				// A glyph with a Ligature string cannot be keyed by a single code, so it is set
				// aside in extras. Every other glyph is keyed by the code that ufd returns.
				glyph.Advance = _context.ufd(_handle, face.apil(), face.apii(), face.apif(), id, out code, out glyph.Ligature, out glyph.HasOverhang, out glyph.DataPointer);

				if ( glyph.Ligature == null )
				{
					if ( !symbolic )
						symbolic = code > 127;
					glyphs.uxq( code, glyph );
				}
				else
				{
					symbolic = true;
					if ( extras == null )
						extras = new List<GlyphRecord>( );

					extras.Add( glyph );
				}
			}

			// we fit any remaining glyphs into empty slots
			if ( extras != null )
			{
				// Extras get codes from the Unicode Private Use Area, U+E000 to U+F8FF, skipping
				// codes for which glyphs.uyb returns a non-negative value. For example, if U+E000
				// and U+E001 are taken, the first extra gets U+E002.
				char slot = '\uE000';
				for ( int j = 0; j < extras.Count; ++j )
				{
					while ( glyphs.uyb( slot ) >= 0 )
					{
						++slot;
						if ( slot > '\uF8FF' )
							break;
					}
					// Once the range is used up, the remaining extras get no code and stay in
					// extras.
					if ( slot > '\uF8FF' )
						break;

					GlyphRecord extra = extras[j];
					// Clearing the moved record means the finally block frees its DataPointer only
					// once, through glyphs.
					extras[j] = new GlyphRecord( );
					glyphs.uxq( slot, extra );
				}
			}
			glyphs.uyn( );

			// determine characteristics of the typeface
			int style;
			int unused;
			string family;
			_context.ufa( face.apii(), face.apif(), 1, out style, out unused, out family );
			family = TextShaperBase.abrz( family );

			ShapeResult typeface = new ShapeResult( );
			// Bits 1 and 2 of style set two separate flags.
			typeface.akuv( ( style & 1 ) != 0 );
			typeface.akux( ( style & 2 ) != 0 );
			typeface.akuz( family );
			typeface.akvb( symbolic );
			typeface.akvd( true );
			// The count is clamped to 65535. For example, 70000 glyphs gives 65535.
			typeface.akvf((ushort)(glyphs.Count<65535 ? glyphs.Count : 65535));

			// The caller's index is advanced before use, so an index of 3 builds this run as 4 and
			// leaves 4 with the caller.
			index = (ushort)( index + 1 );
			ShapeResult.cxh state;
			typeface.akvg( target, index, out state );

			for ( ushort slotIndex = 0, slotCount = typeface.akve( ); slotIndex < slotCount; ++slotIndex )
			{
				GlyphRecord glyph = glyphs.uxo( slotIndex );

				apl points = null;
				byte encoding = ( glyph.DataPointer == IntPtr.Zero ? (byte)0 : atj.seb( glyph.DataPointer ) );
				// A zero data pointer reads as encoding 0. Encodings 0 and 5 or above produce a
				// rectangle, while 1 to 4 are read as point data.
				if ( encoding <= 0 || encoding >= 5 )
				{
					// no points - rectangle
					typeface.akvi( target, ref state );
				}
				else
				{
					// has points
					PathBuilder pen = new PathBuilder( );
					int offset = 0;
					if ( encoding == 1 )
					{
						// first move is free
						atj.seb( glyph.DataPointer, ++offset );
						pen.jjl( BitConverter.Int64BitsToDouble( atj.sed( glyph.DataPointer, ++offset ) ) );
						pen.jjn( -BitConverter.Int64BitsToDouble( atj.sed( glyph.DataPointer, offset += 8 ) ) );
						offset += 8;
					}

					typeface.akvj( target, ref state, pen.jjs( ) );
					// Segments are emitted until EmitPathSegment meets an opcode it does not
					// handle.
					while ( EmitPathSegment( target, typeface, ref state, glyph.DataPointer, ref offset, pen ) )
					{
					}

					typeface.akvm(target, ref state, out points);
				}

				// Glyphs that fall within the akve() count are stored with their slot index and
				// outline points.
				cached.aofc( )[ glyph.GlyphId ] = new ctw( slotIndex, points, glyph.Advance, glyph.HasOverhang );
			}

			// add chars for miss
			for ( int it = typeface.akve( ); it < glyphs.Count; ++it )
			{
				GlyphRecord glyph = glyphs.uxo( it );
				// Glyphs beyond akve() keep their advance and overhang but get 65535 as their slot
				// and no points.
				cached.aofc( )[ glyph.GlyphId ] = new ctw( 65535, null, glyph.Advance, glyph.HasOverhang );
			}

			// add chars for clashes that were missed
			if ( extras != null )
			{
				for (int it2 = 0; it2 < extras.Count; ++it2)
				{
					GlyphRecord glyph = extras[ it2 ];
					cached.aofc( )[ glyph.GlyphId ] = new ctw( 65535, null, glyph.Advance, glyph.HasOverhang );
				}
			}

			// encoding vector
			char[] encodingVector = new char[typeface.akve( )];
			// When akve() covers every glyph, all codes are copied at once. Otherwise only the
			// first akve() codes are taken through uxm.
			if ( typeface.akve( ) >= glyphs.Count )
				glyphs.uxi( ).CopyTo( encodingVector, 0 );
			else for ( int y = 0 ; y < typeface.akve( ) ; ++y )
				encodingVector[ y ] = glyphs.uxm( y );

			// assemble
			entry = cached.AttachSource( typeface.akvh( target, ref state, encodingVector ) );
		}
		finally
		{
			int cj, cjt;
			IntPtr data;

			// clear all glyphs
			for ( cj = 0, cjt = glyphs.Count; cj < cjt; ++cj )
			{
				// Runs even when building threw, so every glyph buffer returned by ufd is
				// released.
				data = glyphs.uxo( cj ).DataPointer;
				if ( data != IntPtr.Zero )
					NativeHandle2.acda( data );
			}

			// clear extra glyphs
			if ( extras != null )
			{
				for ( cj = 0, cjt = extras.Count; cj < cjt; ++cj )
				{
					data = extras[ cj ].DataPointer;
					if ( data != IntPtr.Zero )
						NativeHandle2.acda( data );
				}
			}
		}

		// This point is reached only when building completed. The CacheEntry under the face key is
		// then replaced by the finished entry, so a throw leaves the face still collecting.
		System.GC.KeepAlive( this );

		// store in font set
		_entries[ face.apik( ) ] = entry;
		return entry;
	}

	/* Render */

	private static bool EmitPathSegment( RenderTarget target, ShapeResult typeface, ref ShapeResult.cxh state, IntPtr data, ref int offset, PathBuilder pen )
	{
		// opcode
		byte opcode = atj.seb( data, offset++ );

		// Each opcode is followed by 8-byte doubles, with y negated as it is read. Opcode 1 skips
		// a reserved byte and then reads a point, 17 bytes in all. Opcode 2 reads one point (16
		// bytes), 3 reads a control point and an end point (32), and 4 reads two control points
		// and an end point (48).
		switch ( opcode )
		{
			case 1:
				atj.seb( data, offset ); // reserved
				pen.jjl( BitConverter.Int64BitsToDouble( atj.sed( data, ++offset ) ) );
				pen.jjn( -BitConverter.Int64BitsToDouble( atj.sed( data, offset += 8 ) ) );
				offset += 8;
				// Opcode 1 starts a new contour through akvk, while opcodes 2 to 4 add segments
				// through akvl.
				typeface.akvk( target, ref state, pen.jjs( ) );
				return true;							// first point in contour
			case 2:
				pen.jjj( true );
				pen.jjl( BitConverter.Int64BitsToDouble( atj.sed( data, offset ) ) );
				pen.jjn( -BitConverter.Int64BitsToDouble( atj.sed( data, offset += 8 ) ) );
				offset += 8;
				typeface.akvl( target, ref state, pen );
				return true;								// line to
			case 3:
				pen.jjj( false );
				pen.jjp( BitConverter.Int64BitsToDouble( atj.sed( data, offset ) ) );
				pen.jjr( -BitConverter.Int64BitsToDouble( atj.sed( data, offset += 8 ) ) );
				pen.jjl( BitConverter.Int64BitsToDouble( atj.sed( data, offset += 8 ) ) );
				pen.jjn( -BitConverter.Int64BitsToDouble( atj.sed( data, offset += 8 ) ) );
				offset += 8;
				typeface.akvl( target, ref state, pen );
				return true;
			case 4:									// cubic Bezier
				double c1x = BitConverter.Int64BitsToDouble( atj.sed( data, offset ) );
				double c1y = -BitConverter.Int64BitsToDouble( atj.sed( data, offset += 8 ) );
				double c2x = BitConverter.Int64BitsToDouble( atj.sed( data, offset += 8 ) );
				double c2y = -BitConverter.Int64BitsToDouble( atj.sed( data, offset += 8 ) );
				double endX = BitConverter.Int64BitsToDouble( atj.sed( data, offset += 8 ) );
				double endY = -BitConverter.Int64BitsToDouble( atj.sed( data, offset += 8 ) );
				offset += 8;

				// calculate midpoints
				double x0, x1, x2, x3;
				// The cubic is emitted as four quadratic pieces. Each piece uses one of x0..x3 and
				// y0..y3 as its control and ends midway between that value and the next, and the
				// last piece ends at the cubic's end point.
				PathBuilder.jju( pen.jjk( ), c1x, c2x, endX, out x0, out x1, out x2, out x3 );
				double y0, y1, y2, y3;
				PathBuilder.jju( pen.jjm( ), c1y, c2y, endY, out y0, out y1, out y2, out y3 );

				// first half
				pen.jjj( false );
				pen.jjp( x0 );
				pen.jjr( y0 );
				pen.jjl( ( x0 + x1 ) / 2 );
				pen.jjn( ( y0 + y1 ) / 2 );
				typeface.akvl( target, ref state, pen );

				// middle
				pen.jjp( x1 );
				pen.jjr( y1 );
				pen.jjl( ( x1 + x2 ) / 2 );
				pen.jjn( ( y1 + y2 ) / 2 );
				typeface.akvl( target, ref state, pen );

				// end half
				pen.jjp( x2 );
				pen.jjr( y2 );
				pen.jjl( ( x2 + x3 ) / 2 );
				pen.jjn( ( y2 + y3 ) / 2 );
				typeface.akvl( target, ref state, pen );

				// end point
				pen.jjp( x3 );
				pen.jjr( y3 );
				pen.jjl( endX );
				pen.jjn( endY );
				typeface.akvl( target, ref state, pen );
				return true;
			default:
				break;
		}
		// Any other opcode, including 0, returns false and ends the path, with offset already
		// moved past it.
		return false;
	}

	/* Structures */

	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
	private struct GlyphRecord
	{
		public uint GlyphId;
		public string Ligature;
		public bool HasOverhang;
		/// <summary>
		/// Native glyph data owned by this record until BuildGlyphRun's finally block frees it.
		/// </summary>
		public IntPtr DataPointer;
		public int Advance;
	}
}
