/*
 * Models a dictionary-backed element with many keys, exposing typed getters and setters for scalar
 * entries and cached fields for nested elements. Accept drives a ContentVisitor through the keys
 * in a fixed order, visiting nested elements and arrays, checking some scalar values and reporting
 * any exception to the visitor. GetKeyKind sorts a key into ElementFlags after consulting the base
 * class. For one key it adds a flag only when ApplyFrameFlag finds no table, a source outside
 * three values and a frame with area. The static CombineFlags overloads fold strings into a flag
 * set, and ResetElements drops the cached nested fields.
 */
using System; using System.Text; using System.Diagnostics; using System.Diagnostics.CodeAnalysis; using System.ComponentModel; using System.Collections.Generic; using System.Drawing; using WebAlvetor.IG.Atoms; using WebAlvetor.IG.Elements;

#pragma warning disable 1634, 1591, 3016, 3024

	internal partial class PageElement2 : Element {
		
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected RectangleElement Frame;
	
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected StyleRule Body;
	
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected SequenceElement2 Table;
	
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ArrayElement<Element> Children;
	
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<double> Values;
	
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected Element Legend;
	
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ArrayElement<SimpleElement3> Entries;
	
		/// <summary>
		/// New instances own their atom by default; the Element-based constructor may change this
		/// through its CreateMode.
		/// </summary>
		public PageElement2() { SetOwnsAtom(true); }

		public PageElement2( Atom atom, IndirectObject type ) : this() { if ( !Initialize( atom, type ) ) { throw new ArgumentException( ManifestStrings.ResolveString(-42071591) ); } }

		public PageElement2( IndirectObject type ) : this() { if ( !Initialize( type ) ) { throw new ArgumentException( ManifestStrings.ResolveString(-42070523) ); } }

		/// <summary>
		/// Dereference sets ownership to true, matching the default here, and Normalized clears it;
		/// Reference keeps the ownership set by the parameterless constructor.
		/// </summary>
		public PageElement2( Element e, CreateMode s = CreateMode.Reference ) : this() { if ( s == CreateMode.Dereference ) { SetOwnsAtom( true ); } if ( s == CreateMode.Normalized ) { SetOwnsAtom( false ); } AttachDocument( e.GetDocument() ); }
		
		/// <summary>
		/// Initialization succeeds only when the underlying atom is a dictionary, so the key
		/// getters and setters work on a DictAtom.
		/// </summary>
		public override bool Initialize( Atom atom, IndirectObject type ) => base.Initialize( atom, type ) && GetAtom() is DictAtom;

		internal override void CollectKeys( List<string> s ) {
			base.CollectKeys( s );
			s.AddRange( new string[] { ManifestStrings.ResolveString(-42070989), ManifestStrings.ResolveString(-42059854), ManifestStrings.ResolveString(-42071027), ManifestStrings.ResolveString(-42071035), ManifestStrings.ResolveString(-42071022), ManifestStrings.ResolveString(-42070943) } );
		}
		
		public override ElementFlags GetKeyKind( string s ) {
			ElementFlags items = base.GetKeyKind( s );
			// The base classification wins: a non-zero base kind is returned unchanged, and a null
			// key returns the zero kind before any string comparison.
			if ( items != 0 ) { return items; }
			if ( s == null ) { return items; }
			if ( s == ManifestStrings.ResolveString(-42045466) || s == ManifestStrings.ResolveString(-42070989) || s == ManifestStrings.ResolveString(-42059854) || s == ManifestStrings.ResolveString(-42058550) || s == ManifestStrings.ResolveString(-42070954) || s == ManifestStrings.ResolveString(-42070943) ) { return ElementFlags.items; }
			// The single-letter keys "M", "F" and "C" are classified as headers, while "P" shares
			// the properties kind with one other key.
			if ( s == "M" || s == "F" || s == "C" ) { return ElementFlags.headers; }
			// This key's kind is compressed, with attachment added when ApplyFrameFlag's
			// conditions hold, so the result depends on the current table, source and frame
			// values.
			if ( s == ManifestStrings.ResolveString(-42070976) ) { return ApplyFrameFlag( ElementFlags.compressed ); }
			if ( s == ManifestStrings.ResolveString(-42071035) ) { return ElementFlags.compressed; }
			if ( s == "P" || s == ManifestStrings.ResolveString(-42071022) ) { return ElementFlags.properties; }
			if ( s == ManifestStrings.ResolveString(-42070965) ) { return ElementFlags.classes; }
			if ( s == ManifestStrings.ResolveString(-42070047) ) { return ElementFlags.fields; }
			if ( s == ManifestStrings.ResolveString(-42070951) || s == ManifestStrings.ResolveString(-42046200) || s == ManifestStrings.ResolveString(-42046207) || s == ManifestStrings.ResolveString(-42045463) || s == ManifestStrings.ResolveString(-42070916) ) { return ElementFlags.permitted; }
			// Keys matched by no branch return the zero kind.
			return items;
		}
		
		protected internal static ElementFlags CombineFlags( IList<string> list, ElementFlags total ) {
			// Folds each string of the list into total through the single-item overload; a null or
			// empty list returns total unchanged. For example, a list holding one of the three
			// field strings plus the defaults string yields total | fields | defaults.
			if ( list != null ) { foreach ( string item in list ) { total = CombineFlags( item, total ); } }
			return total;
		}
		
		protected internal static ElementFlags CombineFlags( string item, ElementFlags total ) {
			// Only four specific strings contribute: three add fields and one adds defaults. Any
			// other string leaves total as it was, and a duplicate just sets the same bit again.
			if ( item == ManifestStrings.ResolveString(-42070877) || item == ManifestStrings.ResolveString(-42070850) || item == ManifestStrings.ResolveString(-42070897) ) { total |= ElementFlags.fields; }
			else if ( item == ManifestStrings.ResolveString(-42070894) ) { total |= ElementFlags.defaults; }
			return total;
		}

		public override void Accept( ContentVisitor xw ) {
			try {
				// A declining visitor skips the body; finally still clears the visitor and ends
				// the element.
				if ( !xw.BeginElement( this ) ) { return; }
				base.Accept( xw );
				SetVisitor( xw );
				xw.BeginKey( ManifestStrings.ResolveString(-42045466) );
				string blah = GetTitle();
				// The title goes to ProcessOperator only when it is non-null and differs from one
				// specific string.
				if ( blah != ManifestStrings.ResolveString(-42070802) && blah != null ) { xw.ProcessOperator( blah ); }
				xw.BeginKey( ManifestStrings.ResolveString(-42070989) );
				string v1 = GetSource();
				// A null source, like a null frame below, is signalled with BeginBlock.
				if ( v1 == null ) { xw.BeginBlock(); }
				xw.BeginKey( ManifestStrings.ResolveString(-42059854) );
				RectangleElement blah1 = GetFrame();
				if ( blah1 == null ) { xw.BeginBlock(); }
				if ( blah1 != null ) { blah1.Accept( xw ); }
				xw.BeginKey( ManifestStrings.ResolveString(-42058550) );
				string v2 = GetCaption();
				xw.BeginKey( ManifestStrings.ResolveString(-42071027) );
				StyleRule blah2 = GetBody();
				if ( blah2 != null ) {
					// A body without a reference is preceded by EndBlock on the current visitor; a
					// referenced body is visited without that call, and a null body is skipped.
					if ( blah2.GetReference() == null && GetVisitor() != null ) { GetVisitor().EndBlock(); }
					blah2.Accept( xw );
				}
				xw.BeginKey( ManifestStrings.ResolveString(-42070965) );
				string v3 = GetFooter();
				xw.BeginKey( ManifestStrings.ResolveString(-42046231) );
				string v4 = GetHeading();
				xw.BeginKey( ManifestStrings.ResolveString(-42070790) );
				int? v5 = GetColumnCount();
				xw.BeginKey( ManifestStrings.ResolveString(-42070976) );
				SequenceElement2 blah3 = GetTable();
				// A null table is skipped without BeginBlock.
				if ( blah3 != null ) { blah3.Accept( xw ); }
				xw.BeginKey( ManifestStrings.ResolveString(-42071035) );
				string v6 = GetSubtitle();
				xw.BeginKey( ManifestStrings.ResolveString(-42070954) );
				ArrayElement<Element> blah4 = GetChildren();
				if ( blah4 != null ) {
					int c8 = blah4.Count;
					try {
						// Each array field holds this element's visitor only while its entries are
						// walked, and finally resets it to null; null entries are skipped.
						Children.SetVisitor( GetVisitor() );
						for ( int f = 0; f < c8; f++ ) {
							Element eu = blah4[f];
							if ( eu != null ) { eu.Accept( xw ); }
						}
					} finally {
						Children.SetVisitor( null );
					}
				}
				xw.BeginKey( ManifestStrings.ResolveString(-42070798) );
				IList<double> blah5 = GetValues();
				if ( blah5 != null ) {
					int c9 = blah5.Count;
					try {
						Values.SetVisitor( GetVisitor() );
						for ( int g = 0; g < c9; g++ ) {
							double aw = blah5[g];
							// Only values outside the closed range 0 to 1 are reported through
							// ProcessOperator. For example, 0.5 and 1.0 pass silently, while -0.2
							// and 1.5 are each reported as their ToString text.
							if ( aw < 0d ) { xw.ProcessOperator( aw.ToString() ); }
							if ( aw > 1d ) { xw.ProcessOperator( aw.ToString() ); }
						}
					} finally {
						Values.SetVisitor( null );
					}
				}
				xw.BeginKey( ManifestStrings.ResolveString(-42071022) );
				int? v7 = GetRowCount();
				xw.BeginKey( ManifestStrings.ResolveString(-42070047) );
				Element blah6 = GetLegend();
				// A legend of any Element type is visited through its own Accept; null is skipped.
				if ( blah6 != null ) { blah6.Accept( xw ); }
				xw.BeginKey( ManifestStrings.ResolveString(-42070943) );
				int? v8 = GetSpacing();
				xw.BeginKey( ManifestStrings.ResolveString(-42070951) );
				ArrayElement<SimpleElement3> blah7 = GetEntries();
				if ( blah7 != null ) {
					int c10 = blah7.Count;
					try {
						// Entries follow the same pattern as children: the visitor is lent to the
						// array, each non-null entry is visited, and finally clears it.
						Entries.SetVisitor( GetVisitor() );
						for ( int h = 0; h < c10; h++ ) {
							SimpleElement3 bpn = blah7[h];
							if ( bpn != null ) { bpn.Accept( xw ); }
						}
					} finally {
						Entries.SetVisitor( null );
					}
				}
				xw.BeginKey( ManifestStrings.ResolveString(-42046200) );
				double? v9 = GetScale();
				xw.BeginKey( ManifestStrings.ResolveString(-42046207) );
				double? v10 = GetOffset();
				xw.BeginKey( ManifestStrings.ResolveString(-42045463) );
				string v11 = GetAlignment();
				// The alignment is compared with seventeen accepted strings.
				bool known = v11 == ManifestStrings.ResolveString(-42046101)
					|| v11 == ManifestStrings.ResolveString(-42046014)
					|| v11 == ManifestStrings.ResolveString(-42046178)
					|| v11 == ManifestStrings.ResolveString(-42046086)
					|| v11 == ManifestStrings.ResolveString(-42046143)
					|| v11 == ManifestStrings.ResolveString(-42070838)
					|| v11 == ManifestStrings.ResolveString(-42046036)
					|| v11 == ManifestStrings.ResolveString(-42045971)
					|| v11 == ManifestStrings.ResolveString(-42045992)
					|| v11 == ManifestStrings.ResolveString(-42045509)
					|| v11 == ManifestStrings.ResolveString(-42046089)
					|| v11 == ManifestStrings.ResolveString(-42046126)
					|| v11 == ManifestStrings.ResolveString(-42046019)
					|| v11 == ManifestStrings.ResolveString(-42046067)
					|| v11 == ManifestStrings.ResolveString(-42046051)
					|| v11 == ManifestStrings.ResolveString(-42045966)
					|| v11 == ManifestStrings.ResolveString(-42048983);
				// A non-null alignment matching none of the accepted strings is reported through
				// ProcessOperator; a null alignment is accepted without a report.
				if ( v11 != null && !known ) { xw.ProcessOperator( v11 ); }
				xw.BeginKey( ManifestStrings.ResolveString(-42070916) );
				string v12 = GetNote();
			} catch ( Exception data ) {
				// Exceptions anywhere in the walk go to ReportError instead of propagating.
				xw.ReportError( this, data );
			} finally {
				SetVisitor( null );
				xw.EndElement( this );
			}
		}
		
		private ElementFlags ApplyFrameFlag( ElementFlags a ) {
			// A table, or a source equal to one of three specific strings, keeps the flags as
			// passed.
			if ( GetTable() != null ) { return a; }
			string v1 = GetSource();
			if ( v1 == ManifestStrings.ResolveString(-42070821) || v1 == ManifestStrings.ResolveString(-42070825) || v1 == ManifestStrings.ResolveString(-42070748) ) { return a; }
			RectangleElement v2 = GetFrame();
			// Attachment is added only when a frame exists whose first and third coordinates
			// differ and whose second and fourth differ. Coordinates are compared as
			// NumberAtom.FormatNumber text, so values that format the same count as equal. For
			// example, coordinates 0,0,100,50 add attachment, while 0,0,0,50 do not.
			if ( v2 == null || NumberAtom.FormatNumber( v2.GetCoordinates()[0] ) == NumberAtom.FormatNumber( v2.GetCoordinates()[2] ) || NumberAtom.FormatNumber( v2.GetCoordinates()[1] ) == NumberAtom.FormatNumber( v2.GetCoordinates()[3] ) ) { return a; }
			return a | ElementFlags.attachment;
		}

		/// <summary>
		/// Each getter and setter pair reads or writes one dictionary key through the base helpers.
		/// Title, source, subtitle and alignment use string values, and caption, footer, heading
		/// and note use name values. Column count, row count and spacing are nullable ints, and
		/// scale and offset are nullable doubles.
		/// </summary>
		public string GetTitle() => GetStringValue( ManifestStrings.ResolveString(-42045466) );
		public void SetTitle( string a ) { SetStringValue( ManifestStrings.ResolveString(-42045466), a ); }
		public string GetSource() => GetStringValue( ManifestStrings.ResolveString(-42070989) );
		public void SetSource( string a ) { SetStringValue( ManifestStrings.ResolveString(-42070989), a ); }
		public string GetCaption() => GetNameValue( ManifestStrings.ResolveString(-42058550) );
		public void SetCaption( string a ) { SetNameValue( ManifestStrings.ResolveString(-42058550), a ); }
		public string GetFooter() => GetNameValue( ManifestStrings.ResolveString(-42070965) );
		public void SetFooter( string a ) { SetNameValue( ManifestStrings.ResolveString(-42070965), a ); }
		public string GetHeading() => GetNameValue( ManifestStrings.ResolveString(-42046231) );
		public void SetHeading( string a ) { SetNameValue( ManifestStrings.ResolveString(-42046231), a ); }
		public int? GetColumnCount() => GetIntValue( ManifestStrings.ResolveString(-42070790) );
		public void SetColumnCount( int? a ) { SetIntValue( ManifestStrings.ResolveString(-42070790), a ); }
		public string GetSubtitle() => GetStringValue( ManifestStrings.ResolveString(-42071035) );
		public void SetSubtitle( string a ) { SetStringValue( ManifestStrings.ResolveString(-42071035), a ); }
		public int? GetRowCount() => GetIntValue( ManifestStrings.ResolveString(-42071022) );
		public void SetRowCount( int? a ) { SetIntValue( ManifestStrings.ResolveString(-42071022), a ); }
		public int? GetSpacing() => GetIntValue( ManifestStrings.ResolveString(-42070943) );
		public void SetSpacing( int? a ) { SetIntValue( ManifestStrings.ResolveString(-42070943), a ); }
		public double? GetScale() => GetDoubleValue( ManifestStrings.ResolveString(-42046200) );
		public void SetScale( double? a ) { SetDoubleValue( ManifestStrings.ResolveString(-42046200), a ); }
		public double? GetOffset() => GetDoubleValue( ManifestStrings.ResolveString(-42046207) );
		public void SetOffset( double? a ) { SetDoubleValue( ManifestStrings.ResolveString(-42046207), a ); }
		public string GetAlignment() => GetStringValue( ManifestStrings.ResolveString(-42045463) );
		public void SetAlignment( string a ) { SetStringValue( ManifestStrings.ResolveString(-42045463), a ); }
		public string GetNote() => GetNameValue( ManifestStrings.ResolveString(-42070916) );
		public void SetNote( string a ) { SetNameValue( ManifestStrings.ResolveString(-42070916), a ); }

		/// <summary>
		/// Runs the base reset first, then clears all seven cached nested fields.
		/// </summary>
		public override void ResetElements() {
			base.ResetElements();
			Frame = null;
			Body = null;
			Table = null;
			Children = null;
			Values = null;
			Legend = null;
			Entries = null;
		}
		
		/// <summary>
		/// Holds two static ElementFactory slots shared by every instance.
		/// </summary>
		private static class PageStyles {
			
		public static Element.ElementFactory DefaultStyle;
		
		public static Element.ElementFactory FallbackStyle;
	
		}
		
	}
