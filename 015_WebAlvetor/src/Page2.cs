using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Text;
using WebAlvetor.IG.Atoms;
using WebAlvetor.ImageGlue.Internal;

/// <summary>
/// A page from within a document.
/// </summary>
[Category("Component")]
internal sealed class Page2 : ParseContext, IEquatable<Page2>
	{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal Rectangle2 mediaBox;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal Rectangle2 cropBox;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal Rectangle2 trimBox;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal Rectangle2 artBox;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal Rectangle2 bleedBox;

	internal Page2( ElementContextKey a, AtomResolver2 b ) : base( a, b )
		{
		}

	#region Public Members

	/// <summary>
	/// True if the Pages are the same
	/// </summary>
	/// <param name="a">The page to test against</param>
	[Category("Settings")]
	[Description("Test whether the two Pages are the same.")]
	public bool Equals( Page2 a ) { return base.Equals( (ParseContext)a ); }

	/// <summary>
	/// The parent of this page.
	/// </summary>
	[Category("Settings")]
	[Description("The parent of this page.")]
	public FontObject2 Parent { get; }

	/// <summary>
	/// The number of degrees to rotate the page before display. Should be a multiple of 90.
	/// </summary>
	[Category("Settings")]
	[Description("The number of degrees to rotate the page before display. Should be a multiple of 90.")]
	public int Rotation
		{
		get { return GetRotate( ); }
		set { Handle.SetInt( PageFunction.SetRotation, 0, value ); GC.KeepAlive( this ); }
		}

	/// <summary>
	/// The page number (one is the first page).
	/// </summary>
	[Category("Settings")]
	[Description("The page number (one is the first page).")]
	public int PageNumber { get; }

	/// <summary>
	/// Adds a reference to the given content stream.
	/// </summary>
	/// <param name="a">The content stream (ignored if null).</param>
	[Category("Settings")]
	public void AddContentRef( ContentStream a )
		{
		if ( a != null ) Document.SetInfo( ID, StringTable.Get( 1990287318 ), a.ID );
		}

	/// <summary>
	/// The names of the page content streams.
	/// </summary>
	[Category("Settings")]
	public string[] GetContentNames( )
		{
		var x = Handle.GetString( PageFunction.ContentNames, 0 );
		GC.KeepAlive( this );
		return NumberParser.Split( x, StringTable.Get( 1990522412 ) );
		}

	/// <summary>
	/// The content streams of this page.
	/// </summary>
	[Category("Settings")]
	public ContentStream[] GetContentStreams( )
		{
		var x = Handle.GetString( PageFunction.ContentStreams, 0 );
		GC.KeepAlive( this );
		return ContentStream.FromIDs( NumberParser.ParseInts( x ), Resolver );
		}

	/// <summary>
	/// The annotations of this page.
	/// </summary>
	[Category("Settings")]
	public Annotation3[] GetAnnotations( )
		{
		var x = Handle.GetString( PageFunction.Annotations, 0 );
		GC.KeepAlive( this );
		return Annotation3.FromIDs( NumberParser.ParseInts( x ), Resolver );
		}

	/// <summary>
	/// The rotation of the page.
	/// </summary>
	[Category("Settings")]
	public int GetRotate( )
		{
		var x = Handle.GetInt( PageFunction.Rotation, 0 );
		GC.KeepAlive( this );
		return x;
		}

	/// <summary>
	/// Returns the content streams as decoded bytes.
	/// </summary>
	/// <returns>
	/// The content data.
	/// </returns>
	[Category("Settings")]
	public byte[] GetContentData( )
		{
		return GetContentData( (ContentStream[])null );
		}

	/// <summary>
	/// Returns the specific content streams as decoded bytes or all of them if chunks are omitted.
	/// </summary>
	/// <returns>
	/// The content data.
	/// </returns>
	/// <param name="chunks">An array of the required stream chunks.</param>
	public byte[] GetContentData( ContentStream[] chunks )
		{
		if ( chunks == null ) chunks = GetContentStreams( );
		if ( chunks.Length == 0 ) return new byte[0];
		int len = 0;
		for ( int k = 0; k < chunks.Length; k++ )
			{
			var cur = chunks[k];
			// A null entry in the array is rejected before any buffer is allocated.
			if ( cur == null ) throw new Exception( StringTable.Get( 1990456314 ) );
			// A null buffer asks only for the decoded length; nothing is copied in this first
			// pass.
			len += cur.GetDataDecoded( null, 0, int.MaxValue );
			}
		int rc2 = 0;
		// The buffer holds every decoded stream plus one separator byte between each pair, so
		// three streams of 10, 20 and 5 bytes give 35 + 2 = 37 bytes. Chunks is known to be
		// non-empty here, so the length is never negative.
		var rt = new byte[len + chunks.Length - 1];
		for ( int z = 0; z < chunks.Length; z++ )
			{
			// A space goes between streams so that a token ending one stream cannot run into a
			// token starting the next.
			if ( z > 0 ) rt[rc2++] = (byte)' ';
			rc2 += chunks[z].GetDataDecoded( rt, rc2, int.MaxValue );
			}
		return rt;
		}

	internal int[] GetContentLengths( ContentStream[] chunks )
		{
		if ( chunks == null ) chunks = GetContentStreams( );
		var len = new int[chunks.Length];
		for ( int z = 0; z < chunks.Length; z++ )
			{
			var cur = chunks[z];
			if ( cur == null ) throw new Exception( StringTable.Get( 1990456314 ) );
			len[z] = cur.GetDataDecoded( null, 0, int.MaxValue );
			}
		return len;
		}

	/// <summary>
	/// Replaces the page content with a stream holding the given data.
	/// </summary>
	/// <param name="data">The content data.</param>
	/// <param name="compress">True to compress the resulting stream.</param>
	/// <returns>The content stream of the page.</returns>
	public ContentStream CreateStream( byte[] data, bool compress )
		{
		return CreateStream( data, 0, data.Length, compress );
		}

	/// <summary>
	/// Replaces the page content with a stream holding the given data.
	/// If the page already holds exactly this content, the existing stream is kept.
	/// </summary>
	/// <param name="data">The content data.</param>
	/// <param name="offset">The offset of the content within the data.</param>
	/// <param name="count">The length of the content.</param>
	/// <param name="compress">True to compress the resulting stream.</param>
	/// <returns>The content stream of the page.</returns>
	public ContentStream CreateStream( byte[] data, int offset, int count, bool compress )
		{
		var host = Document;
		if ( host == null ) throw new NullReferenceException( StringTable.Get( 1990455860 ) );
		var d = new ContentStream( (AtomResolver2)null );
		d.SetData( data, offset, count, true );
		host.ObjectSoup.Add( d );
		if ( compress ) d.Compress( );
		var streams = GetContentStreams( );
		// The new stream is built and registered first so that its final length, after any
		// compression, can be compared with the single existing stream.
		if ( streams.Length == 1 && streams[0].Length == d.Length )
			{
			var existing = streams[0];
			var kinds = existing.Compressions;
			// The existing stream is reused only when its filter chain matches what was requested:
			// exactly one Flate filter when compressing, or none when not.
			if ( compress ? kinds.Length == 1 && kinds[0] == CompressionKind.Flate : kinds.Length == 0 )
				{
				var dec = d.GetData( true );
				var dec2 = existing.GetData( true );
				// Equal lengths are not enough; the decoded bytes must match as well before the
				// new stream is discarded.
				if ( ByteArrayComparer.ArraysEqual( dec, dec2 ) )
					{
					// The unused stream is taken out of the object soup before disposal so no
					// dangling object is left behind.
					host.ObjectSoup.Remove( d );
					d.Dispose( );
					return existing;
					}
				}
			}
		var list = Atom.GetItem( ObjectAtom, StringTable.Get( 1990503908 ) ) as AtomList;
		if ( list == null ) list = (AtomList)Atom.SetItem( ObjectAtom, StringTable.Get( 1990503908 ), new AtomList( ) );
		// Any earlier content references are dropped, so the page ends up with exactly the new
		// stream.
		list.Clear( );
		list.Add( new ReferenceAtom( d ) );
		return d;
		}

	/// <summary>
	/// Search the page text.
	/// </summary>
	/// <param name="colorSpace">The object to search with.</param>
	/// <param name="zoom">The zoom option.</param>
	[Category("Operation")]
	public void SearchText( ColorSpace4 colorSpace, bool zoom )
		{
		SearchText( colorSpace, zoom, false, out _ );
		}

	/// <summary>
	/// Search the page text.
	/// </summary>
	/// <param name="colorSpace">The object to search with.</param>
	/// <param name="zoom">The zoom option.</param>
	/// <param name="measures">The locations found.</param>
	[Category("Operation")]
	public void SearchText( ColorSpace4 colorSpace, bool zoom, out PixMap[] measures )
		{
		SearchText( colorSpace, zoom, true, out int[] ints );
		measures = PixMap.FromInts( ints, Resolver );
		}

	internal void SearchText( ColorSpace4 colorSpace, bool zoom, bool measure, out int[] ints )
		{
		if ( Resolver == null ) throw IGException.Create( StringTable.Get( 1990455905 ) );
		// The search object is added to the resolver on first use so it has an ID that the native
		// call can refer to.
		int k = !Resolver.Contains( colorSpace ) ? Resolver.Add( colorSpace ) : colorSpace.ID;
		int i1 = RenderArgs.FromBool( measure );
		string x = RenderArgs.BuildOptions( null, null, null, null, 0, 0, null, 0, 0, zoom, false );
		var re = Handle.Call( PageFunction.SearchText, k, i1, x );
		GC.KeepAlive( this );
		if ( re != null && measure )
			{
			ints = NumberParser.ParseInts( re );
			}
		else ints = null;
		}

	/// <summary>
	/// Find the word boxes of the page.
	/// </summary>
	/// <param name="zoom">The zoom option.</param>
	[Category("Operation")]
	public void GetWordBoxes( bool zoom )
		{
		GetWordBoxes( zoom, false, out _ );
		}

	/// <summary>
	/// Find the word boxes of the page.
	/// </summary>
	/// <param name="zoom">The zoom option.</param>
	/// <param name="boxes">The word boxes.</param>
	[Category("Operation")]
	public void GetWordBoxes( bool zoom, out PixMap[] boxes )
		{
		GetWordBoxes( zoom, true, out int[] ints );
		boxes = PixMap.FromInts( ints, Resolver );
		}

	internal void GetWordBoxes( bool zoom, bool measure, out int[] ints )
		{
		if ( Resolver == null ) throw IGException.Create( StringTable.Get( 1990455905 ) );
		// Bit 0 carries the zoom option and bit 24 (16777216) asks for the measured boxes to be
		// returned.
		int q = ( zoom ? 1 : 0 ) | ( measure ? 16777216 : 0 );
		string sub = Handle.Call( PageFunction.WordBoxes, 0, q, null );
		GC.KeepAlive( this );
		if ( sub != null && measure )
			{
			ints = NumberParser.ParseInts( sub );
			}
		else ints = null;
		}

	/// <summary>
	/// Flatten the page (burn in annotations and form fields).
	/// </summary>
	[Category("Operation")]
	public void Flatten( )
		{
		if ( Resolver == null ) throw IGException.Create( StringTable.Get( 1990455905 ) );
		Handle.Call( PageFunction.Flatten, 0, 1, null );
		GC.KeepAlive( this );
		}

	/// <summary>
	/// Get the page content in the given format.
	/// </summary>
	/// <param name="format">The format of the returned text.</param>
	/// <param name="textCharInfo">True to include character information.</param>
	/// <returns>The page content.</returns>
	[Category("Operation")]
	public string GetText( ContentFormat format, bool textCharInfo )
		{
		return GetText( format, new BitFlags( textCharInfo, true, true, true, true ), null );
		}

	/// <summary>
	/// Get the page content in the given format.
	/// </summary>
	/// <returns>The page content.</returns>
	[Category("Operation")]
	public string GetText( ContentFormat format, bool textCharInfo, bool svgBoxes, bool svgCompress, bool svgStyles, bool svgImages )
		{
		return GetText( format, new BitFlags( textCharInfo, svgBoxes, svgCompress, svgStyles, svgImages ), null );
		}

	/// <summary>
	/// Get the page content in the given format.
	/// </summary>
	/// <returns>The page content.</returns>
	[Category("Operation")]
	public string GetText( ContentFormat format, bool textCharInfo, bool svgBoxes, bool svgCompress, bool svgStyles, bool svgImages, bool svgBoxesShow, bool svgBoxesCtm )
		{
		return GetText( format, new BitFlags( textCharInfo, svgBoxes, svgCompress, svgStyles, svgImages, svgBoxesShow, svgBoxesCtm ), null );
		}

	/// <summary>
	/// Get the content of the given layers in the given format.
	/// </summary>
	/// <returns>The page content.</returns>
	[Category("Operation")]
	public string GetText( ContentFormat format, bool textCharInfo, bool svgBoxes, bool svgCompress, bool svgStyles, bool svgImages, PageLayer[] layers )
		{
		return GetText( format, new BitFlags( textCharInfo, svgBoxes, svgCompress, svgStyles, svgImages ), ConcatenateBlocks( layers ) );
		}

	internal static string ConcatenateBlocks( PageLayer[] layers )
		{
		using ( var buff = new AtomList( ) )
			{
			if ( layers != null ) foreach ( var cur in layers )
					{
					buff.Add( new ReferenceAtom( cur ) );
					}
			return buff.ToString( );
			}
		}

	internal string GetText( ContentFormat a, BitFlags b, string e )
		{
		var host = Document;
		if ( host == null ) throw new NullReferenceException( StringTable.Get( 1990455953 ) );
		string sub1 = null;
		try
			{
			// When layers are given, the page entry is temporarily replaced with the layer list
			// and restored in the finally block, so the page is left as it was even if export
			// throws.
			if ( e != null )
				{
				sub1 = host.GetInfo( ID, StringTable.Get( 1990645763 ) );
				host.SetInfo( ID, StringTable.Get( 1990645763 ), e );
				}
			int j1 = b.bits;
			string rc = string.Empty;
			switch ( a )
				{
				// Plain text goes through the export writer with the character information flag;
				// the other formats are produced by the native handle using all flag bits.
				case ContentFormat.Text: rc = ExportWriter.Export( host, b.HasBit1( ) ); break;
				case ContentFormat.RawText: rc = Handle.GetString( PageFunction.RawText, j1 ); break;
				case ContentFormat.Svg: rc = Handle.GetString( PageFunction.Svg, j1 ); break;
				case ContentFormat.SvgPlus: rc = Handle.GetString( PageFunction.SvgPlus, j1 ); break;
				case ContentFormat.SvgPlus2: rc = Handle.GetString( PageFunction.SvgPlus2, j1 ); break;
				}
			GC.KeepAlive( this );
			return rc;
			}
		finally
			{
			// The earlier value is restored only when one was saved, which happens only when
			// layers were supplied.
			if ( sub1 != null ) host.SetInfo( ID, StringTable.Get( 1990645763 ), sub1 );
			}
		}

	internal string GetText( string a )
		{
		var op = ContentFormat.Text;
		TryParseFormat( a, ref op );
		return GetText( op, true );
		}

	internal static bool TryParseFormat( string a, ref ContentFormat b )
		{
		if ( string.IsNullOrEmpty( a ) ) return false;
		a = a.Replace( StringTable.Get( 1990521574 ), StringTable.Get( 1990456009 ) );
		return NumberParser.TryParseEnum<ContentFormat>( a, null, ref b );
		}

	/// <summary>
	/// Combine the page content into a single stream.
	/// </summary>
	/// <param name="inPlace">True to combine the streams of this page directly.</param>
	[Category("Operation")]
	public bool EnsureSingleContent( bool inPlace )
		{
		return EnsureSingleContent( inPlace, true, -1 );
		}

	/// <summary>
	/// Combine the page content into a single stream.
	/// </summary>
	/// <param name="inPlace">True to combine the streams of this page directly.</param>
	/// <param name="compress">True to compress the combined stream.</param>
	[Category("Operation")]
	public bool EnsureSingleContent( bool inPlace, bool compress )
		{
		return EnsureSingleContent( inPlace, compress, -1 );
		}

	/// <summary>
	/// Combine the page content into a single stream.
	/// </summary>
	/// <param name="inPlace">True to combine the streams of this page directly.</param>
	/// <param name="compress">True to compress the combined stream.</param>
	/// <param name="level">The compression level.</param>
	/// <returns>True if the page is left with at most one content stream.</returns>
	[Category("Operation")]
	public bool EnsureSingleContent( bool inPlace, bool compress, int level )
		{
		var x = Document;
		// The document's current page is saved and restored in the finally block, because
		// combining out of place works through the document's current page.
		int n = x.PageID;
		try
			{
			if ( !inPlace )
				{
				x.PageID = ID;
				x.CombineContent( level );
				}
			// In place, the streams of this page are merged directly instead of going through the
			// document.
			if ( inPlace ) ConsolidateContent( true, compress, level );
			}
		catch ( Exception a ) { throw IGException.Create( StringTable.Get( 1990456028 ) + ID + StringTable.Get( 1990523426 ), a ); }
		finally
			{
			x.PageID = n;
			}
		// The result is read back from the document rather than trusted from the merge, so it also
		// covers the case where nothing was merged.
		return x.GetInfoInt( ID, StringTable.Get( 1990456061 ) ) <= 1;
		}

	private ContentStream ConsolidateContent( bool inPlace, bool compress, int level )
		{
		var host = Document;
		var streams = GetContentStreams( );

		// Streams with entries other than the plain stream keys are left alone.
		if ( !inPlace && streams.Length > 1 )
			foreach ( var cur in streams )
				foreach ( string key in ( (AtomDictionary)cur.ObjectAtom ).Keys )
					{
					bool known = false;
					if ( key != null )
						{
						switch ( key.Length )
							{
							case 6:
								if ( key[0] == 'F' ) known = key == StringTable.Get( 1990503502 );
								else if ( key[0] == 'L' ) known = key == StringTable.Get( 1990487614 );
								break;
							case 11: known = key == StringTable.Get( 1990472026 ); break;
							case 1: known = key == StringTable.Get( 1990499796 ); break;
							case 7: known = key == StringTable.Get( 1990472052 ); break;
							case 12: known = key == StringTable.Get( 1990472058 ); break;
							case 2: known = key == StringTable.Get( 1990472085 ); break;
							}
						}
					if ( !known ) return null;
					}

		ContentStream d = null;
		// A single stream is kept as it is; only several streams are concatenated into a new one
		// that replaces the page's list.
		if ( streams.Length == 1 )
			{
			d = streams[0];
			}
		else
			{
			var data = GetContentData( );
			d = new ContentStream( host.ObjectSoup, data );
			var list = new AtomList( );
			list.Add( new ReferenceAtom( d ) );
			Atom.SetItem( ObjectAtom, StringTable.Get( 1990503908 ), list );
			}

		// Compression is skipped when the stream is already compressed, so a stream is never
		// compressed twice.
		if ( compress && d != null && !d.IsCompressed ) d.Compress( inPlace, level );
		return d;
		}

	/// <summary>
	/// Get the atoms used by this page.
	/// </summary>
	[Category("Operation")]
	public ISet<Atom> CollectAtoms( string includeRegex, bool includeType3X, bool includeType3XDescendants, bool includeType3XImages, bool includeNonEmbedded, ISet<int> glyphs )
		{
		if ( glyphs == null ) glyphs = new SortedSet<int>( );
		var list = new HashSet<Atom>( );
		CollectResources( ID, includeRegex, includeType3X, includeType3XDescendants, includeType3XImages, includeNonEmbedded, glyphs, list, null );
		return list;
		}

	/// <summary>
	/// Get the objects used by this page.
	/// </summary>
	[Category("Operation")]
	public IList<AtomDictionary> CollectObjects( string includeRegex, bool includeType3X, bool includeType3XDescendants, bool includeType3XImages, bool includeNonEmbedded, ISet<int> glyphs )
		{
		if ( glyphs == null ) glyphs = new SortedSet<int>( );
		var list = new List<AtomDictionary>( );
		CollectResources( ID, includeRegex, includeType3X, includeType3XDescendants, includeType3XImages, includeNonEmbedded, glyphs, list );
		return list;
		}

	/// <summary>
	/// Get the named atoms of the given object.
	/// </summary>
	[Category("Operation")]
	public IDictionary<string, Atom> GetNamedAtoms( int id, string regex )
		{
		ISet<int> glyphs = new SortedSet<int>( );
		IDictionary<string, Atom> dict3 = new Dictionary<string, Atom>( );
		CollectResources( id, regex, false, false, false, true, glyphs, null, dict3 );
		return dict3;
		}

	/// <summary>
	/// Get the named atoms of the given object.
	/// </summary>
	[Category("Operation")]
	public IDictionary<string, Atom> GetNamedAtoms( int id, string regex, bool includeType3X, bool includeType3XDescendants, bool includeType3XImages, bool includeNonEmbedded, ISet<int> glyphs, ISet<Atom> excludedSet )
		{
		if ( glyphs == null ) glyphs = new SortedSet<int>( );
		IDictionary<string, Atom> dict3 = new Dictionary<string, Atom>( );
		CollectResources( id, regex, includeType3X, includeType3XDescendants, includeType3XImages, includeNonEmbedded, glyphs, excludedSet, dict3 );
		return dict3;
		}

	/// <summary>
	/// Create a form object holding a copy of the page content.
	/// </summary>
	[Category("Operation")]
	public FormXObject CreateCopy( )
		{
		var b1 = GetContentData( );
		var form = new FormXObject( Document.ObjectSoup );
		form.BoundingBox = Document.Bounds;
		var entry = Atom.GetItem( ObjectAtom, StringTable.Get( 1990524530 ) );
		if ( entry != null ) Atom.SetItem( form.ObjectAtom, StringTable.Get( 1990524530 ), entry.Clone( ) );
		form.SetData( b1 );
		form.Compress( );
		return form;
		}

	/// <summary>
	/// Replace the form objects drawn by the page with their content.
	/// </summary>
	/// <param name="includeAll">True to include every form object.</param>
	/// <returns>The number of resources removed.</returns>
	[Category("Operation")]
	public int MergeDuplicateResources( bool includeAll )
		{
		return MergeDuplicateResources( includeAll, int.MaxValue );
		}

	/// <summary>
	/// Replace the form objects drawn by the page with their content.
	/// </summary>
	/// <param name="includeAll">True to include every form object.</param>
	/// <param name="maxPasses">The maximum number of passes.</param>
	/// <returns>The number of resources removed.</returns>
	[Category("Operation")]
	public int MergeDuplicateResources( bool includeAll, int maxPasses )
		{
		var doc = Document;
		var page = this;
		bool strict = true;
		int count = 0;
		AtomList ops = null;
		ContentStream stream = null;
		bool first = true;
		for ( int pass = 0; pass < maxPasses; pass++ )
			{
			// A hard cap of 1000 passes stops nested forms that keep producing new forms from
			// looping forever, even when maxPasses is int.MaxValue.
			if ( pass > 1000 )
				{
				if ( strict ) throw new Exception( StringTable.Get( 1990455572 ) );
				return count;
				}

			var entries = page.GetNamedAtoms( page.ID, StringTable.Get( 1990506439 ) );
			var forms = new Dictionary<string, FormXObject>( );
			foreach ( var entry in entries )
				{
				var form = page.ResolveObject( entry.Value ) as FormXObject;
				if ( form != null )
					{
					// Forms with the marked type are left alone unless includeAll is set.
					if ( doc.GetInfo( form.ID, StringTable.Get( 1990455600 ) ) != StringTable.Get( 1990468441 ) || includeAll )
						forms.Add( entry.Key, form );
					}
				}
			// The loop ends when no candidate forms remain; forms drawn by forms inside them are
			// picked up on later passes.
			if ( forms.Count <= 0 ) break;

			// The page content is made into one uncompressed stream and parsed only once; later
			// passes work on the same operator list.
			if ( ops == null )
				{
				if ( !page.EnsureSingleContent( true, false ) )
					{
					if ( strict ) throw new Exception( StringTable.Get( 1990455616 ) );
					return count;
					}
				var streams = page.GetContentStreams( );
				if ( streams.Length > 1 )
					{
					if ( strict ) throw new Exception( StringTable.Get( 1990455687 ) );
					return count;
					}
				stream = streams.Length != 0 ? streams[0] : null;
				if ( stream != null && !stream.Decompress( ) )
					{
					if ( strict ) throw new Exception( StringTable.Get( 1990455748 ) );
					return count;
					}
				// A page with no content stream starts from an empty operator list.
				ops = stream != null ? AtomList.FromBytes( stream.GetData( ) ) : new AtomList( );
				}

			var doOps = ContentScanner.FindOperators( ops, new string[] { StringTable.Get( 1990524196 ) } );
			var used = new HashSet<string>( );
			foreach ( var op in doOps )
				{
				var name = ContentScanner.GetOperand( ops, op.Item2 ) as NameAtom;
				if ( name != null ) used.Add( name.Text );
				}
			// When no drawing operator names a resource, nothing can be replaced and the loop
			// stops.
			if ( used.Count <= 0 ) break;

			var replacements = new Dictionary<string, AtomList>( );
			var removed = new List<string>( );
			foreach ( var obj in forms )
				{
				// Forms that are listed but never drawn are only removed from the resources, not
				// inlined.
				if ( !used.Contains( obj.Key ) )
					{
					removed.Add( obj.Key );
					continue;
					}
				var form = obj.Value;
				if ( !form.Decompress( ) )
					{
					if ( strict ) throw new Exception( StringTable.Get( 1990455797 ) );
					continue;
					}

				// Wrap the form content in its own matrix.
				var box = form.BoundingBox;
				var transform = form.Transform;
				string head = string.Format( transform == null ? StringTable.Get( 1990455365 ) : StringTable.Get( 1990455326 ), new object[] { AtomValue.FormatNumber( box.Left ), AtomValue.FormatNumber( box.Bottom ), AtomValue.FormatNumber( box.Width ), AtomValue.FormatNumber( box.Height ), transform == null ? string.Empty : transform.ToString( ) } );
				string tail = StringTable.Get( 1990498853 );
				int len = form.Length;
				var bytes = new byte[head.Length + len + tail.Length];
				LayerRenderer.CopyAscii( head, 0, bytes, 0, head.Length );
				form.CopyData( 0, bytes, head.Length, len );
				LayerRenderer.CopyAscii( tail, 0, bytes, head.Length + len, tail.Length );
				// The form is compressed again after its bytes are copied, so the shared form
				// object is left compressed.
				form.Compress( );
				var body = AtomList.FromBytes( bytes );

				// Move the form resources to the page, renaming where the names clash.
				foreach ( string s in new string[] { StringTable.Get( 1990482679 ), StringTable.Get( 1990504547 ), StringTable.Get( 1990495151 ), StringTable.Get( 1990506046 ), StringTable.Get( 1990506439 ), StringTable.Get( 1990498619 ) } )
					{
					var table = form.GetEntries( s );
					foreach ( var lexeme in table )
						{
						string prefix = string.Concat( StringTable.Get( 1990455397 ), s, StringTable.Get( 1990458968 ) );
						string original = lexeme.Key;
						string input = null;
						int num = 0;
						while ( true )
							{
							// Trailing digits are stripped before the counter is added, so a name
							// ending in a digit such as X1 is tried as X1, then X1 with a fresh
							// number, not as X11.
							string stem = original.TrimEnd( new char[] { '1', '2', '3', '4', '5', '6', '7', '8', '9', '0' } );
							input = num == 0 ? original : string.Concat( stem, num.ToString( ) );
							string existing = doc.GetInfo( page.ID, string.Concat( prefix, input ) );
							if ( existing == lexeme.Value.ToString( ) ) break;
							if ( existing == string.Empty && ( input == original || !table.ContainsKey( input ) ) )
								{
								doc.SetInfo( page.ID, string.Concat( prefix, input ), lexeme.Value.ToString( ) );
								break;
								}
							num++;
							}
						if ( input != original )
							{
							IList<Tuple<string, int>> hits = null;
							int shift = -1;
							if ( s == StringTable.Get( 1990504547 ) ) hits = ContentScanner.FindOperators( body, new string[] { StringTable.Get( 1990524504 ), StringTable.Get( 1990524314 ) } );
							else if ( s == StringTable.Get( 1990506439 ) ) hits = ContentScanner.FindOperators( body, new string[] { StringTable.Get( 1990524196 ) } );
							else if ( s == StringTable.Get( 1990482679 ) ) hits = ContentScanner.FindOperators( body, new string[] { StringTable.Get( 1990524179 ) } );
							else if ( s == StringTable.Get( 1990506046 ) ) hits = ContentScanner.FindOperators( body, new string[] { StringTable.Get( 1990502174 ) } );
							else if ( s == StringTable.Get( 1990498619 ) )
								{
								hits = ContentScanner.FindOperators( body, new string[] { StringTable.Get( 1990524393 ) } );
								// For this resource kind the name sits two tokens before the
								// operator; for the others it sits just before it.
								shift = -2;
								}
							else if ( s == StringTable.Get( 1990495151 ) ) hits = ContentScanner.FindOperators( body, new string[] { StringTable.Get( 1990524341 ), StringTable.Get( 1990524323 ) } );
							foreach ( var item in hits )
								{
								int at = item.Item2 + shift;
								// A negative index means the operator has no operand slot, and
								// that hit is skipped.
								var operand = at < 0 ? null : body[at] as NameAtom;
								if ( operand != null && operand.Text == original )
									operand.Text = input;
								}
							}
						}
					}
				removed.Add( obj.Key );
				replacements[obj.Key] = body;
				}

			if ( removed.Count <= 0 ) break;

			ParseContext.ClearCache( page );

			// Replace each drawing of a form by its content.
			bool changed = false;
			// Drawing operators are replaced from last to first so the earlier indices stay valid
			// after each splice.
			for ( int k = doOps.Count - 1; k >= 0; k-- )
				{
				int at = doOps[k].Item2 - 1;
				var name = at >= 0 ? ops[at] as NameAtom : null;
				if ( name == null ) continue;
				AtomList body = null;
				replacements.TryGetValue( name.Text, out body );
				if ( body == null ) continue;
				// Each name-plus-operator pair is swapped for the form body, two tokens out.
				ops.RemoveRange( at, 2 );
				ops.InsertRange( at, body );
				changed = true;
				}

			if ( changed )
				{
				var serial = ops.GetBytes( );
				if ( first )
					{
					// The serialized list is written without its first and last byte. On the first
					// change the page content is replaced; later passes overwrite the same stream.
					stream = page.CreateStream( serial, 1, serial.Length - 2, false );
					first = false;
					}
				else
					{
					stream.ClearData( );
					stream.SetData( serial, 1, serial.Length - 2 );
					}
				}
			stream.Compress( );

			var resources = page.Resolve( Atom.GetItem( page.ObjectAtom, StringTable.Get( 1990524530 ) ) );
			var xobjects = page.Resolve( Atom.GetItem( resources, StringTable.Get( 1990506439 ) ) ) as AtomDictionary;
			// Both used and unused forms are dropped from the page's resource dictionary, and the
			// count reports all of them.
			foreach ( string key in removed )
				xobjects.Remove( key );
			count += removed.Count;
			foreach ( var item in replacements )
				item.Value.Release( );
			// A pass with nothing inlined ends the loop, since a further pass would find the same
			// forms.
			if ( replacements.Count <= 0 ) break;
			}
		if ( ops != null )
			{
			ops.Release( );
			ops = null;
			}
		return count;
		}

	/// <summary>
	/// Format the relation between this page and another object.
	/// </summary>
	[Category("Operation")]
	public string Format( ParseContext a, string b, string e )
		{
		return FormatRelation( this, a, StringTable.Get( 1990646460 ), b, e );
		}

	/// <summary>
	/// Add content to the page.
	/// </summary>
	/// <returns>The ID of the added content stream.</returns>
	[Category("Operation")]
	public int InsertContent( string a )
		{
		return InsertContent( Encoding.ASCII.GetBytes( a ) );
		}

	/// <summary>
	/// Insert content into the page at the given position.
	/// </summary>
	/// <returns>The ID of the added content stream.</returns>
	[Category("Operation")]
	public int InsertContent( string a, int index )
		{
		return InsertContent( Encoding.ASCII.GetBytes( a ), index );
		}

	/// <summary>
	/// Add content to the page.
	/// </summary>
	/// <returns>The ID of the added content stream.</returns>
	[Category("Operation")]
	public int InsertContent( byte[] a )
		{
		return InsertContent( new ContentStream( OwnerSoup, a ) );
		}

	/// <summary>
	/// Insert content into the page at the given position.
	/// </summary>
	/// <returns>The ID of the added content stream.</returns>
	[Category("Operation")]
	public int InsertContent( byte[] a, int index )
		{
		return InsertContent( new ContentStream( OwnerSoup, a ), index );
		}

	/// <summary>
	/// Add a content stream to the page.
	/// </summary>
	/// <returns>The ID of the added content stream.</returns>
	[Category("Operation")]
	public int InsertContent( ContentStream a )
		{
		return InsertContent( a, int.MaxValue );
		}

	/// <summary>
	/// Insert a content stream into the page at the given position.
	/// </summary>
	/// <returns>The ID of the added content stream.</returns>
	[Category("Operation")]
	public int InsertContent( ContentStream a, int index )
		{
		var e = Atom.GetItem( ObjectAtom, StringTable.Get( 1990503908 ) );
		var list = a.Resolve( e ) as AtomList;
		// A single content reference that is not a list is turned into a list that keeps the old
		// reference first.
		if ( list == null )
			{
			list = (AtomList)Atom.SetItem( ObjectAtom, StringTable.Get( 1990503908 ), new AtomList( ) );
			if ( e != null ) list.Add( e );
			}
		// An index past the end appends, so int.MaxValue always adds at the end.
		if ( index > list.Count ) index = list.Count;
		list.Insert( index, new ReferenceAtom( a ) );
		return a.ID;
		}

	/// <summary>
	/// Render the given layers of the page to a bitmap.
	/// </summary>
	/// <param name="layers">The layers to render.</param>
	/// <returns>The bitmap, or null if there is nothing to render.</returns>
	public Bitmap RenderToBitmap( PageLayer[] layers )
		{
		var host = Document;
		if ( host == null ) throw new NullReferenceException( StringTable.Get( 1990455408 ) );
		// Null or empty layers give a null bitmap before any document state is touched.
		if ( layers == null || layers.Length == 0 ) return null;

		var rect = host.Rect.String;
		var alpha = host.Rendering.SaveAlpha;
		var source = host.GetInfo( ID, StringTable.Get( 1990645763 ) );
		try
			{
			Rectangle2 bounds = null;
			var cmd = new AtomList( );
			foreach ( var layer in layers )
				{
				// The render area is the union of all layer bounds.
				if ( bounds == null ) bounds = layer.TransformedBounds;
				else bounds.Union( layer.TransformedBounds );
				cmd.Add( new ReferenceAtom( layer ) );
				}

			// Page units are 72 per inch, so a 144-unit width at 150 dpi gives 300 pixels. An
			// empty or inverted area gives null.
			var width = bounds.Width * host.Rendering.DotsPerInchX / 72d;
			var height = bounds.Height * host.Rendering.DotsPerInchY / 72d;
			if ( width <= 0d || height <= 0d ) return null;

			host.Rect.String = bounds.String;
			host.SetInfo( ID, StringTable.Get( 1990645763 ), cmd.ToString( ) );
			return host.Rendering.GetBitmap( );
			}
		finally
			{
			// The page entry, document rectangle and alpha setting are restored even when
			// rendering throws.
			host.SetInfo( ID, StringTable.Get( 1990645763 ), source );
			host.Rect.String = rect;
			host.Rendering.SaveAlpha = alpha;
			}
		}

	internal Provider CreateLink( LinkBuilder a, string b, Atom c, Atom d )
		{
		var ok = a.Create( Handle, b, c.Data, d.Data );
		GC.KeepAlive( this );
		GC.KeepAlive( c );
		GC.KeepAlive( d );
		return ok;
		}

	internal string PlaceImage( int a, AtomDictionary b, PlacementMode e, Atom g, double[] i, ParseContext m, Atom p, double r, double s, Rectangle2 t, out int v, out int x, out bool y, out nint z, out nint w, out int c, out bool d )
		{
		var ret = LayerRenderer.PlaceImage( Handle, a, b != null ? b.Data : default( AtomData ), (int)e, g != null ? g.Data : default( AtomData ), i, m != null ? m.Handle : default( ElementContextKey ), p != null ? p.Data : default( AtomData ), r, s, t.Handle, out v, out x, out y, out z, out w, out c, out d );
		GC.KeepAlive( this );
		GC.KeepAlive( b );
		GC.KeepAlive( g );
		GC.KeepAlive( m );
		GC.KeepAlive( p );
		GC.KeepAlive( t );
		return ret;
		}

	internal string PlacePage( int a, AtomDictionary b, PlacementMode e, ParseContext g, Atom i, double m, double p, Rectangle2 r, out int s, out int t, out bool v, out nint x, out nint y, out int c, out bool d )
		{
		var ret = LayerRenderer.PlacePage( Handle, a, b != null ? b.Data : default( AtomData ), (int)e, g != null ? g.Handle : default( ElementContextKey ), i != null ? i.Data : default( AtomData ), m, p, r.Handle, out s, out t, out v, out x, out y, out c, out d );
		GC.KeepAlive( this );
		GC.KeepAlive( b );
		GC.KeepAlive( g );
		GC.KeepAlive( i );
		GC.KeepAlive( r );
		return ret;
		}

	internal void QueryFont( ParseContext a, Atom b, int e, out int g, out int i, out string m )
		{
		Handle.QueryFont( a != null ? a.Handle : default( ElementContextKey ), b != null ? b.Data : default( AtomData ), e, out g, out i, out m );
		GC.KeepAlive( this );
		GC.KeepAlive( a );
		GC.KeepAlive( b );
		}

	internal bool GetGlyphAdvance( FontDecoderHandle a, byte[] b, ParseContext e, Atom g, int i, int m, int p, out int r )
		{
		var ok = a.GetAdvance( Handle, b, e != null ? e.Handle : default( ElementContextKey ), g != null ? g.Data : default( AtomData ), i, m, p, out r );
		GC.KeepAlive( this );
		GC.KeepAlive( e );
		GC.KeepAlive( g );
		return ok;
		}

	internal void EncodeText( FontDecoderHandle a, byte[] b, ParseContext e, Atom g, string i, out nint m, out int p )
		{
		a.Encode( Handle, b, e != null ? e.Handle : default( ElementContextKey ), g != null ? g.Data : default( AtomData ), i, i.Length, out m, out p );
		GC.KeepAlive( this );
		GC.KeepAlive( e );
		GC.KeepAlive( g );
		}

	internal int DecodeGlyph( FontDecoderHandle a, byte[] b, ParseContext e, Atom g, uint i, out char m, out string p, out bool r, out nint s )
		{
		var ret = a.DecodeGlyph( Handle, b, e != null ? e.Handle : default( ElementContextKey ), g != null ? g.Data : default( AtomData ), i, out m, out p, out r, out s );
		GC.KeepAlive( this );
		GC.KeepAlive( e );
		GC.KeepAlive( g );
		return ret;
		}

	internal int EnumerateGlyphs( FontDecoderHandle a, byte[] b, ParseContext e, Atom g, int i, uint[] m, int p, ChildProcCallback r )
		{
		var ret = a.EnumerateGlyphs( Handle, b, e != null ? e.Handle : default( ElementContextKey ), g != null ? g.Data : default( AtomData ), i, m, p, r );
		GC.KeepAlive( this );
		GC.KeepAlive( e );
		GC.KeepAlive( g );
		return ret;
		}

	internal int EnumerateGlyphRange( FontDecoderHandle a, byte[] b, ParseContext e, Atom g, uint i, uint m, ChildProcCallback p )
		{
		var ret = a.EnumerateRange( Handle, b, e != null ? e.Handle : default( ElementContextKey ), g != null ? g.Data : default( AtomData ), i, m, p );
		GC.KeepAlive( this );
		GC.KeepAlive( e );
		GC.KeepAlive( g );
		return ret;
		}

	internal string ReadDictionary( TokenReaderBase a, nint b, uint e, ref uint g, out AtomDictionary i )
		{
		var p = LayerRenderer.Execute( a, StringTable.Get( 1990455469 ), Handle, PageFunction.ReadDictionary, 0, b, e, ref g, out nint m );
		GC.KeepAlive( this );
		if ( p != null || m == IntPtr.Zero )
			{
			i = null;
			return p;
			}
		i = Atom.FromData( new AtomData( m ) ) as AtomDictionary;
		return null;
		}

	internal string ReadDictionary( TokenReaderBase a, ParseContext[] b, ref uint e, out AtomDictionary g, out int i )
		{
		var handles = new nint[b.Length];
		for ( int s = 0; s < b.Length; s++ )
			handles[s] = b[s].Handle.ToPointer( );
		var r = LayerRenderer.Execute( a, StringTable.Get( 1990455469 ), Handle, PageFunction.ReadDictionary, 1, handles, ref e, out nint p, out i );
		GC.KeepAlive( this );
		if ( r != null || p == IntPtr.Zero )
			{
			g = null;
			return r;
			}
		g = Atom.FromData( new AtomData( p ) ) as AtomDictionary;
		return null;
		}

	private static int CombineFlags( int a, bool b, bool e )
		{
		// Bit 2 and bit 3 carry the two options; the low bits pass in the caller's mode, 0 to 3.
		if ( b ) a |= 4;
		if ( e ) a |= 8;
		return a;
		}

	internal string ReadPixMap( TokenReaderBase a, bool b, bool e, nint g, uint i, ref uint m, out PixMap p )
		{
		var s = LayerRenderer.Execute( a, StringTable.Get( 1990455512 ), Handle, PageFunction.ReadImage, CombineFlags( 0, b, e ), g, i, ref m, out nint r );
		GC.KeepAlive( this );
		if ( s != null || r == IntPtr.Zero )
			{
			p = null;
			return s;
			}
		p = PixMapFactory.FromHandle( new ElementContextKey( r ), null ) as PixMap;
		return null;
		}

	internal string ReadImageDictionary( TokenReaderBase a, bool b, nint e, uint g, ref uint i, out AtomDictionary m )
		{
		var r = LayerRenderer.Execute( a, StringTable.Get( 1990457116 ), Handle, PageFunction.ReadImage, CombineFlags( 1, b, false ), e, g, ref i, out nint p );
		GC.KeepAlive( this );
		if ( r != null || p == IntPtr.Zero )
			{
			m = null;
			return r;
			}
		m = Atom.FromData( new AtomData( p ) ) as AtomDictionary;
		return null;
		}

	internal string ReadPixMap( TokenReaderBase a, bool b, bool e, ParseContext[] g, ref uint i, out PixMap m, out int p )
		{
		var handles = new nint[g.Length];
		for ( int v = 0; v < g.Length; v++ )
			handles[v] = g[v].Handle.ToPointer( );
		var t = LayerRenderer.Execute( a, StringTable.Get( 1990455512 ), Handle, PageFunction.ReadImage, CombineFlags( 2, b, e ), handles, ref i, out nint s, out p );
		if ( t != null || s == IntPtr.Zero )
			{
			m = null;
			return t;
			}
		m = PixMapFactory.FromHandle( new ElementContextKey( s ), null ) as PixMap;
		return null;
		}

	internal string ReadImageDictionary( TokenReaderBase a, bool b, ParseContext[] e, ref uint g, out AtomDictionary i, out int m )
		{
		var handles = new nint[e.Length];
		for ( int t = 0; t < e.Length; t++ )
			handles[t] = e[t].Handle.ToPointer( );
		var s = LayerRenderer.Execute( a, StringTable.Get( 1990457116 ), Handle, PageFunction.ReadImage, CombineFlags( 3, b, false ), handles, ref g, out nint r, out m );
		if ( s != null || r == IntPtr.Zero )
			{
			i = null;
			return s;
			}
		i = Atom.FromData( new AtomData( r ) ) as AtomDictionary;
		return null;
		}

	/// <summary>
	/// The page's media box.
	/// </summary>
	[Category("Settings")]
	[Description("The MediaBox for the page.")]
	public Rectangle2 MediaBox
		{
		get
			{
			if ( Document == null )
				{
				if ( mediaBox == null ) mediaBox = new Rectangle2( );
				// With no document the box comes straight from the native handle, and null is
				// returned when it has none.
				if ( !Handle.GetMediaBox( mediaBox.Handle ) ) return null;
				GC.KeepAlive( this );
				return mediaBox;
				}
			if ( mediaBox == null ) mediaBox = new Rectangle2( new FieldBinding( this, StringTable.Get( 1990457174 ), StringTable.Get( 1990457190 ) ) );
			return mediaBox.Refresh( );
			}

		set
			{
			if ( value == null ) throw new NullReferenceException( );
			// Reading the property first ensures the backing rectangle exists before it is
			// assigned.
			var x = MediaBox;
			mediaBox.Assign( value );
			}
		}

	/// <summary>
	/// Absolute crop box.
	/// </summary>
	[Category("Settings")]
	[Description("The CropBox for the page.")]
	public Rectangle2 CropBox
		{
		get
			{
			if ( Document == null )
				{
				if ( cropBox == null ) cropBox = new Rectangle2( );
				if ( !Handle.GetCropBox( cropBox.Handle ) ) return null;
				GC.KeepAlive( this );
				return cropBox;
				}
			if ( cropBox == null ) cropBox = new Rectangle2( new FieldBinding( this, StringTable.Get( 1990457204 ), StringTable.Get( 1990457190 ) ) );
			return cropBox.Refresh( );
			}

		set
			{
			if ( value == null ) throw new NullReferenceException( );
			var x = CropBox;
			cropBox.Assign( value );
			}
		}

	/// <summary>
	/// Absolute trim box.
	/// </summary>
	[Category("Settings")]
	[Description("The TrimBox for the page.")]
	public Rectangle2 TrimBox
		{
		get
			{
			if ( Document == null )
				{
				if ( trimBox == null ) trimBox = new Rectangle2( );
				if ( !Handle.GetTrimBox( trimBox.Handle ) ) return null;
				GC.KeepAlive( this );
				return trimBox;
				}
			if ( trimBox == null ) trimBox = new Rectangle2( new FieldBinding( this, StringTable.Get( 1990457211 ), null ) );
			return trimBox.Refresh( );
			}

		set
			{
			var x = TrimBox;
			trimBox.Assign( value );
			}
		}

	/// <summary>
	/// Absolute art box.
	/// </summary>
	[Category("Settings")]
	[Description("The ArtBox for the page.")]
	public Rectangle2 ArtBox
		{
		get
			{
			if ( Document == null )
				{
				if ( artBox == null ) artBox = new Rectangle2( );
				if ( !Handle.GetArtBox( artBox.Handle ) ) return null;
				GC.KeepAlive( this );
				return artBox;
				}
			if ( artBox == null ) artBox = new Rectangle2( new FieldBinding( this, StringTable.Get( 1990457226 ), null ) );
			return artBox.Refresh( );
			}

		set
			{
			var x = ArtBox;
			artBox.Assign( value );
			}
		}

	/// <summary>
	/// Absolute bleed box.
	/// </summary>
	[Category("Settings")]
	[Description("The BleedBox for the page.")]
	public Rectangle2 BleedBox
		{
		get
			{
			if ( Document == null )
				{
				if ( bleedBox == null ) bleedBox = new Rectangle2( );
				if ( !Handle.GetBleedBox( bleedBox.Handle ) ) return null;
				GC.KeepAlive( this );
				return bleedBox;
				}
			if ( bleedBox == null ) bleedBox = new Rectangle2( new FieldBinding( this, StringTable.Get( 1990457240 ), null ) );
			return bleedBox.Refresh( );
			}

		set
			{
			var x = BleedBox;
			bleedBox.Assign( value );
			}
		}

	/// <summary>
	/// The page thumbnail, or null.
	/// </summary>
	[Category("Settings")]
	[Description("The Thumbnail for the page.")]
	public PixMap Thumbnail
		{
		get { return GetAttribute( StringTable.Get( 1990457256 ) ) as PixMap; }
		set { SetAttribute( StringTable.Get( 1990457256 ), value ); }
		}

	/// <summary>
	/// Rotate the page content by a multiple of 90 degrees.
	/// </summary>
	/// <param name="degrees">The angle in degrees.</param>
	[Category("Operation")]
	public void Rotate( int degrees )
		{
		var host = Document;
		string e = string.Empty;
		// The angle is normalised into 0 to 359, so -90 becomes 270; anything that is not a
		// multiple of 90 throws.
		degrees %= 360;
		if ( degrees < 0 ) degrees = 360 + degrees;
		int n = host.PageID;
		try
			{
			host.PageID = ID;
		switch ( degrees )
			{
			case 0:
				return;
			case 90:
				e = string.Format( StringTable.Get( 1990457277 ), host.MediaBox.Height );
				break;
			case 180:
				e = string.Format( StringTable.Get( 1990457297 ), host.MediaBox.Width, host.MediaBox.Height );
				break;
			case 270:
				e = string.Format( StringTable.Get( 1990457343 ), host.MediaBox.Width );
				break;
			default:
				throw new ArgumentException( StringTable.Get( 1990456851 ) );
			}
			}
		finally
			{
			host.PageID = n;
			}
		ApplyTransform( new AffineMatrix( e ) );
		// Rotation is reduced by the same angle that was applied to the content, keeping the
		// displayed page unchanged. For example 90 minus 270 gives -180, stored as 180.
		int g = ( Rotation - degrees ) % 360;
		if ( g < 0 ) g = 360 + g;
		Rotation = g;
		}

	/// <summary>
	/// Apply a transformation to the page content and its boxes.
	/// </summary>
	/// <param name="matrix">The transformation.</param>
	[Category("Operation")]
	public void ApplyTransform( AffineMatrix matrix )
		{
		var host = Document;
		int n = host.PageID;
		try
			{
			host.PageID = ID;
		// The transform is applied by adding a layer on top and then setting layer 1, so the
		// content is wrapped on both sides.
		host.Layer = host.LayerCount + 1;
		host.SetInfo( host.GetLayerID( ), StringTable.Get( 1990645844 ), StringTable.Get( 1990456918 ) + matrix.ToString( ) + StringTable.Get( 1990498834 ) );
		host.Layer = 1;
		host.SetInfo( host.GetLayerID( ), StringTable.Get( 1990645844 ), StringTable.Get( 1990337197 ) );
		// Each box found on the page or one of its parents is transformed and then written to the
		// page itself.
		foreach ( string key in new string[] { StringTable.Get( 1990456920 ), StringTable.Get( 1990456949 ), StringTable.Get( 1990456961 ), StringTable.Get( 1990456990 ), StringTable.Get( 1990281392 ) } )
			{
			string value = GetInheritedValue( host, ID, key );
			if ( !string.IsNullOrEmpty( value ) )
				{
				var rect = Rectangle2.FromPoints( matrix.TransformRect( new Rectangle2( value ).ToPoints( ) ) );
				host.SetInfo( ID, key, rect.String );
				}
			}
			}
		finally
			{
			host.PageID = n;
			}
		}

	private static string GetInheritedValue( Document3 doc, int id, string key )
		{
		string value = string.Empty;
		// The parent chain is followed for at most 99 steps, so a cycle cannot loop forever. An
		// empty string means no value was found.
		for ( int i = 1; i < 100; i++ )
			{
			value = doc.GetInfo( id, key );
			if ( value.Length > 0 ) break;
			id = doc.GetInfoInt( id, StringTable.Get( 1990204941 ) );
			if ( id == 0 ) break;
			}
		return value;
		}

	internal PixMap CreateSnapshot( bool a )
		{
		return Diagnostics2.Snapshot( this, MediaBox, a );
		}

	[Category("Settings")]
	[Description("Dispose of the Page.")]
	protected override void Dispose2( bool disposing )
		{
		// Each cached box is disposed and cleared before the base object is disposed.
		if ( mediaBox != null )
			{
			mediaBox.Dispose( );
			mediaBox = null;
			}
		if ( cropBox != null )
			{
			cropBox.Dispose( );
			cropBox = null;
			}
		if ( trimBox != null )
			{
			trimBox.Dispose( );
			trimBox = null;
			}
		if ( artBox != null )
			{
			artBox.Dispose( );
			artBox = null;
			}
		if ( bleedBox != null )
			{
			bleedBox.Dispose( );
			bleedBox = null;
			}
		base.Dispose2( disposing );
		}

	#endregion // Public Members

	internal enum ContentFormat : int { Text = 0, RawText = 1, Svg = 2, SvgPlus = 3, SvgPlus2 = 4 }
	}
