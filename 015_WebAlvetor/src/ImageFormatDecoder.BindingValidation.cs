/*
 * Validates an image dictionary `b`, together with an optional cache entry `e`, and reports each
 * failed rule through `a.AddError`. Most methods clear a local result flag and carry on, so one
 * call can report several errors. The range checks share one pattern: they read two integers from
 * `b`, require each to lie in 0..255 with the first not above the second, and then count entries
 * through `ForEachInRange`. The check fails when that count is below the span.
 * `RegisterFlaggedPath` keeps a de-duplicated `aapa` list of `CacheState` records across calls,
 * and `ResolveCachedTarget` is a static lookup that touches no instance state.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

internal sealed partial class ImageFormatDecoder :
	TokenReaderBase {
	/// <summary>
	/// Returns true at once unless IsAnyKind or IsSecondKind holds. The first phase checks a nested
	/// descriptor dictionary, if one is present. The second phase runs only for the third or fourth
	/// kind, when one key is missing from `b` and HasValidMapping rejects it. In that phase the
	/// code checks either the names embedded in a text value (second kind) or a code range counted
	/// through the `p` callback.
	/// </summary>
	private bool ValidateRangeBinding ( ref BindingSource<ValidationTarget> a, AtomDictionary b, CacheEntry e ) {
		bool g;
		AtomValue i;
		int m;
		// `p` carries AllNamesKnown and the two size fields. Its OnRangeEntry method is handed to
		// ForEachInRange as the callback, so the state lives in this object, not in locals.
		ImageFormatDecoder.RangeCheckState p = new ImageFormatDecoder.RangeCheckState ( );
		if ( !this.IsAnyKind ( ) && !this.IsSecondKind ( ) )
			return true;
		g = true;
		AtomDictionary r = this.ResolveAtom ( b [ StringTable.GetString (
			1990496810 ) ], null ) as AtomDictionary;
		int s, t;
		NameAtom v;
		CacheEntry x;
		string y;
		WebAlvetor.IG.Atoms.Atom @as = null;
		ObjectKey by;
		TextAtom cs;
		bool @do;
		int dw;
		if ( r != null ) {
			@as = this.ResolveAtom ( r [ StringTable.GetString (
				1990480037 ) ], null );
			if ( this.IsSecondKind ( ) && TokenReaderBase.IsEndAtom ( @as ) ) {
				v = this.ResolveAtom ( r [ StringTable.GetString (
					1990480289 ) ], null ) as NameAtom;
				if ( v != null && ContentProcessorBase.IsReservedName ( v.Text ) ) {
					a.AddError ( this, ErrorReporter.NameError ( ),
						StringTable.GetString ( 1990301007 ) );
					g = false;
				}
			}
			if ( !this.ValidateDescriptor ( ref a, b, e,
				r ) ) {
				a.AddError ( this,
					this.IsAnyKind ( ) ? ErrorReporter.DescriptorErrorAny ( ) : ErrorReporter.DescriptorError ( ), StringTable.GetString ( 1990301040 ) );
				g = false;
			}
			@do = false;
			WebAlvetor.IG.Atoms.Atom dx;
			x = this.ResolveEntry ( r [ StringTable.GetString (
				1990479917 ) ], (CacheEntry)null, out dx, ref @do );
			// Fallback lookup: when the first key yields no entry and its atom is absent, a second
			// key is tried. `@do` is reset so the second lookup starts fresh.
			if ( x == null && TokenReaderBase.IsEndAtom ( dx ) ) { @do = false;
				x = this.ResolveEntry ( r [ StringTable.GetString (
					1990480059 ) ], (CacheEntry)null, out dx, ref @do ); }
			// Only entries whose object is a ContentStream have their dictionary passed to
			// MarkChecked with false.
			if ( x != null && x.Object is ContentStream ) this.MarkChecked ( x.Value as AtomDictionary, false );
		}
		if ( !this.IsThirdKind ( ) && !this.IsFourthKind ( ) )
			return g;
		// The `||` short-circuits, so HasValidMapping runs only when the key is absent, and a
		// present key alone ends the method with the result so far.
		if ( !TokenReaderBase.IsEndAtom ( this.ResolveAtom ( b [ StringTable.GetString (
			1990473288 ) ], null ) ) ||
			this.HasValidMapping ( ref a, b ) ) { return g; }
		v = this.ResolveAtom ( b [ StringTable.GetString (
			1990482910 ) ], null ) as NameAtom;
		if ( v != null && this.IsSpecialName ( v.Text ) )
			return g;
		// AllNamesKnown starts true, and either branch below may only turn it false.
		p.AllNamesKnown = true;
		if ( this.IsSecondKind ( ) ) {
			cs = @as as TextAtom;
			if ( cs != null ) {
				char [] dy = null;
				y = cs.Text;
				// At each '/', m moves past the slash and ReadName reads from there. Its out
				// argument moves m on, so the loop resumes after the name. The first unknown name
				// ends the scan.
				for ( m = 0; m < y.Length; m++ ) {
					if ( y [ m ] == '/' ) {
						m++;
						if ( !this.IsKnownName2 ( ContentSource.ReadName ( y, m, y.Length - m, ref dy, out m ) ) ) {
							p.AllNamesKnown = false;
							break;
						}
					}
				}
			}
		} else {
			s = 0;
			t = 0;
			i = this.ResolveAtom ( b [ StringTable.GetString (
				1990473252 ) ], null ) as AtomValue;
			if ( i != null ) {
				s = i.IntegerValue;
				// An out-of-range first bound fails the check and nulls `i`, so the second bound
				// is never read and no range is counted.
				if ( s < 0 || s >= 256 ) {
					g = false;
					i = null;
				} else i = this.ResolveAtom ( b [ StringTable.GetString (
					1990473268 ) ], null ) as AtomValue;
			}
			if ( i != null ) {
				t = i.IntegerValue;
				if ( t < 0 || t >= 256 ) {
					g = false;
					i = null;
				} else if ( s > t )
					i = null;
			}
			if ( i != null ) {
				by = e == null ? new ObjectKey ( (WebAlvetor.IG.Atoms.Atom)b,
					a.Context.Document, this.GetOwner<ValidationTarget> ( ref a ) ) : new ObjectKey ( e.Object );
				// The callback state needs the platform sizes of int and IntPtr before
				// ForEachInRange runs.
				p.IntSize = Marshal.SizeOf ( typeof ( int ) );
				p.PointerSize = Marshal.SizeOf ( typeof ( IntPtr ) );
				// The span is inclusive: bounds 32 and 126 give dw = 95, so fewer than 95 visited
				// entries fail the check.
				dw = t - s + 1;
				if ( this.BoundsSource.GetDocument ( ).ForEachInRange ( this.BoundsSource.GetResources ( ), by.GetKeyBytes ( ), by.GetSource ( ), by.GetAtom ( ),
					(uint)s, (uint)t, new ChildProcCallback ( p.OnRangeEntry ) ) < dw )
					g = false;
			}
		}
		// The mapping error names the same key that was tested for absence above.
		if ( !p.AllNamesKnown ) {
			a.AddError ( this, this.IsAnyKind ( ) ? ErrorReporter.MappingErrorAny ( ) : ErrorReporter.MappingError ( ),
				this.FormatMessage ( StringTable.GetString ( 1990301104 ), new object [] { StringTable.GetString (
					1990473288 ) } ) );
			g = false;
		}
		return g;
	}
	/// <summary>
	/// Checks the descriptor, then reads an integer flags value from it. Bit 32 decides which rules
	/// apply. For example, 36 &amp; 32 is 32, so the bit is set, while 4 &amp; 32 is 0. Outside the
	/// second kind the bit only sets `r`, which later skips the mapping check.
	/// </summary>
	private bool ValidateSingleBinding ( ref BindingSource<ValidationTarget> a, AtomDictionary b, CacheEntry e ) {
		if ( !this.IsAnyKind ( ) && !this.IsSecondKind ( ) )
			return true;
		bool g = true;
		CacheEntry i; AtomDictionary m; AtomValue p; bool r = false;
		m = this.ResolveAtom ( b [ StringTable.GetString (
			1990496810 ) ], null ) as AtomDictionary;
		if ( m != null ) {
			if ( !this.ValidateDescriptor ( ref a, b, e, m ) ) {
				a.AddError ( this,
					this.IsAnyKind ( ) ? ErrorReporter.DescriptorErrorAny ( ) : ErrorReporter.DescriptorError ( ), StringTable.GetString ( 1990301040 ) );
				g = false;
			}
			p = this.ResolveAtom ( m [ StringTable.GetString (
				1990480304 ) ], null ) as AtomValue;
			if ( !this.IsSecondKind ( ) ) {
				if ( p != null &&
					( p.IntegerValue & 32 ) != 0 ) r = true;
			} else {
				ObjectKey s;
				NameAtom t;
				string v;
				bool x = false;
				WebAlvetor.IG.Atoms.Atom y;
				// Resolves an entry with the same fallback key as the range check. Entries that
				// are not ContentStreams are dropped by setting `i` to null.
				i = this.ResolveEntry ( m [ StringTable.GetString (
					1990480043 ) ], (CacheEntry)null, out y, ref x );
				if ( i == null && TokenReaderBase.IsEndAtom ( y ) ) { x = false;
					i = this.ResolveEntry ( m [ StringTable.GetString (
						1990480059 ) ], (CacheEntry)null, out y, ref x ); }
				if ( i != null ) {
					if ( i.Object is ContentStream )
						this.MarkChecked ( i.Value as AtomDictionary,
							false );
					else
						i = null;
				}
				if ( p != null ) {
					if ( ( p.IntegerValue & 32 ) != 0 ) {
						t = this.ResolveAtom ( b [ StringTable.GetString (
							1990482910 ) ], null ) as NameAtom;
						v = t == null ? null : t.Text;
						// With the bit set, the name in `b` must equal one of two fixed strings. A
						// missing name gives null, which matches neither, and an encoding error is
						// reported.
						if ( v != StringTable.GetString ( 1990483137 ) &&
							v != StringTable.GetString (
								1990483184 ) ) {
							a.AddError ( this, ErrorReporter.EncodingError ( ),
								StringTable.GetString ( 1990301138 ) ); g = false;
						}
						r = true;
					} else {
						// Without the bit, the name key must be absent from `b`.
						if ( !TokenReaderBase.IsEndAtom ( this.ResolveAtom ( b [ StringTable.GetString (
							1990482910 ) ], null ) ) ) {
							a.AddError ( this, ErrorReporter.EncodingError ( ),
								StringTable.GetString ( 1990300712 ) ); g = false;
						}
						if ( i != null ) {
							s = e == null ? new ObjectKey ( (WebAlvetor.IG.Atoms.Atom)b,
								a.Context.Document, this.GetOwner<ValidationTarget> ( ref a ) ) : new ObjectKey ( e.Object );
							int dw;
							// Reports an error only when the read succeeds and the value is not 1.
							// A failed read passes silently.
							if ( this.BoundsSource.GetDocument ( ).TryReadValue ( this.BoundsSource.GetResources ( ), s.GetKeyBytes ( ),
								s.GetSource ( ), s.GetAtom ( ), InternedIds.LookupId032, 0, 0, out dw ) && dw != 1 ) {
								a.AddError ( this, ErrorReporter.EncodingError ( ),
									StringTable.GetString ( 1990300754 ) ); g = false;
							}
						}
					}
				}
			}
		}
		if ( !this.IsThirdKind ( ) && !this.IsFourthKind ( ) )
			return g;
		// The non-short-circuit `&` evaluates both operands. The method returns early only outside
		// the second kind and when the flag bit was set.
		if ( !this.IsSecondKind ( ) & r ) { return g; }
		if ( TokenReaderBase.IsEndAtom ( this.ResolveAtom ( b [ StringTable.GetString (
			1990473288 ) ], null ) ) &&
			!this.HasValidMapping ( ref a, b ) ) {
			a.AddError ( this,
				this.IsAnyKind ( ) ? ErrorReporter.MappingErrorAny ( ) : ErrorReporter.MappingError ( ),
				this.FormatMessage ( StringTable.GetString ( 1990301104 ), new object [] { StringTable.GetString (
					1990473288 ) } ) ); g = false;
		}
		return g;
	}
	/// <summary>
	/// Validates a list of names against a code range taken from `b`. The state object `g` gets
	/// Owner and Source before the early return, because its OnRangeEntry callback uses them.
	/// Setting `i` to 0 is how each failed or skipped rule turns off the later range pass.
	/// </summary>
	private bool ValidateIndexedRange ( ref BindingSource<ValidationTarget> a, AtomDictionary b, CacheEntry e ) {
		ImageFormatDecoder.IndexedRangeState g = new ImageFormatDecoder.IndexedRangeState ( );
		g.Owner = this;
		g.Source = e;
		if ( !this.IsAnyKind ( ) && !this.IsSecondKind ( ) )
			return true;
		int i;
		int m;
		int p;
		bool r = true;
		m = 0; p = 0;
		g.Names = this.ResolveAtom ( b [ StringTable.GetString (
			1990473275 ) ], null ) as AtomList;
		// `i` starts as the number of names; a missing or non-list value counts as zero.
		i = g.Names == null ? 0 : g.Names.Count;
		AtomValue s;
		if ( i > 0 ) {
			s = this.ResolveAtom ( b [ StringTable.GetString (
				1990473252 ) ], null ) as AtomValue;
			if ( s != null ) {
				m = s.IntegerValue;
				if ( m < 0 || m >= 256 ) {
					r = false; s = null;
				} else s = this.ResolveAtom ( b [ StringTable.GetString (
					1990473268 ) ], null ) as AtomValue;
			}
			if ( s == null )
				i = 0;
			else {
				p = s.IntegerValue;
				if ( p < 0 || p >= 256 ) {
					r = false; i = 0;
				} else if ( m > p )
					i = 0;
				else if ( i < p - m + 1 ) {
					r = false; i = 0;
				}
			}
		}
		bool t = true;
		// `t` records the mapping rule: it fails only when the key is missing and HasValidMapping
		// rejects `b`.
		if ( this.IsThirdKind ( ) || this.IsFourthKind ( ) ) {
			if ( TokenReaderBase.IsEndAtom ( this.ResolveAtom ( b [ StringTable.GetString (
				1990473288 ) ], null ) ) &&
				!this.HasValidMapping ( ref a, b ) )
				t = false;
		}
		g.Entry = null; g.Dictionary = null;
		int v;
		ObjectKey x;
		// Outside the second kind, a failed mapping is retested below by checking the keys of the
		// resolved dictionary.
		bool y = !t && !this.IsSecondKind ( );
		string @as;
		int by, cs;
		// The `|` resolves the entry when either the range pass or the key check needs it.
		if ( i > 0 | y ) {
			bool @do = false;
			WebAlvetor.IG.Atoms.Atom dw;
			g.Entry = this.ResolveEntry ( b [ StringTable.GetString (
				1990472844 ) ], g.Source, out dw, ref @do );
			// The resolved atom is preferred; if there is none, the value of the cache entry is
			// used instead.
			g.Dictionary = ( dw ?? ( g.Entry == null ? null : g.Entry.Value ) ) as AtomDictionary;
		}
		if ( i > 0 ) {
			x = g.Source == null ? new ObjectKey ( (WebAlvetor.IG.Atoms.Atom)b,
				a.Context.Document, this.GetOwner<ValidationTarget> ( ref a ) ) : new ObjectKey ( g.Source.Object );
			g.IntSize = Marshal.SizeOf ( typeof ( int ) );
			g.PointerSize = Marshal.SizeOf ( typeof ( IntPtr ) );
			by = p - m + 1;
			// The scope is appended to the RangeLocks list, which is created on first use, each
			// time a range pass runs.
			g.Scope = new FormScope ( ref a );
			if ( this.RangeLocks == null )
				this.RangeLocks = new List<FormScope> ( );
			this.RangeLocks.Add ( g.Scope );
			// `i` is reused to hold the number of entries that ForEachInRange visited.
			i = this.BoundsSource.GetDocument ( ).ForEachInRange ( this.BoundsSource.GetResources ( ), x.GetKeyBytes ( ), x.GetSource ( ), x.GetAtom ( ),
				(uint)m, (uint)p, new ChildProcCallback ( g.OnRangeEntry ) );
			if ( i < by )
				r = false;
		}
		// Every key must be non-empty and accepted by IsKnownName3. An empty or missing dictionary
		// leaves t true.
		if ( y ) {
			t = true;
			for ( cs = g.Dictionary == null ? 0 : g.Dictionary.Count, v = 0; v < cs; v++ ) {
				@as = g.Dictionary.GetKeyAt ( v );
				if ( string.IsNullOrEmpty ( @as ) || !this.IsKnownName3 ( @as ) ) {
					t = false; break;
				}
			}
		}
		if ( !t ) {
			a.AddError ( this, this.IsAnyKind ( ) ? ErrorReporter.MappingErrorAny ( ) : ErrorReporter.MappingError ( ),
				this.FormatMessage ( StringTable.GetString ( 1990301104 ), new object [] { StringTable.GetString (
					1990473288 ) } ) );
			r = false;
		}
		return r;
	}
	/// <summary>
	/// Applies only to ContentStream entries. The stream text must parse as an integer equal to an
	/// integer value in `b`, and a missing value counts as 0. For example, text "5" with no value
	/// in `b` fails, because 5 is not 0.
	/// </summary>
	private bool ValidateIntegerLiteral ( ref BindingSource<ValidationTarget> a, AtomDictionary b, CacheEntry e ) {
		if ( ( !this.IsAnyKind ( ) && !this.IsSecondKind ( ) ) ||
			( e == null || !( e.Object is ContentStream ) ) )
			return true;
		string g = e.Object.Data.GetText ( TextEncodingKind.Plain, 0, 0, null );
		// Keeps the stream object reachable until its text has been read.
		GC.KeepAlive (
			e.Object );
		if ( g == null ) {
			a.AddError ( this, this.IsAnyKind ( ) ? ErrorReporter.ValueErrorAny ( ) : ErrorReporter.ValueError ( ),
				StringTable.GetString ( 1990300849 ) );
			return false;
		}
		int i;
		// Text that does not parse as an integer is accepted without further checks.
		if ( !NumberParser.TryParseInt ( g, out i ) )
			return true;
		AtomValue m = this.ResolveAtom ( b [ StringTable.GetString (
			1990496992 ) ], null ) as AtomValue;
		int p = m == null ? 0 : m.IntegerValue;
		if ( i != p ) {
			a.AddError ( this, this.IsAnyKind ( ) ? ErrorReporter.ValueErrorAny ( ) : ErrorReporter.ValueError ( ),
				StringTable.GetString ( 1990300907 ) ); return false;
		}
		return true;
	}
	/// <summary>
	/// Checks the first dictionary of a list in `b` against the name and the two text values found
	/// in its nested dictionary. `IsOneOf` compares the text with the string of each id in turn.
	/// </summary>
	private bool ValidateCompanionPair ( ref BindingSource<ValidationTarget> a, AtomDictionary b ) {
		static bool IsOneOf ( string text, params int [] ids ) {
			foreach ( int id in ids )
				if ( text == StringTable.GetString ( id ) )
					return true;
			return false;
		}
		if ( !this.IsAnyKind ( ) && !this.IsSecondKind ( ) )
			return true;
		string e, i;
		NameAtom m; bool p; TextAtom r; AtomDictionary s; bool t; string v; CacheEntry x; AtomDictionary y; bool @as; AtomDictionary by;
		AtomList cs = this.ResolveAtom ( b [ StringTable.GetString ( 1990473304 ) ], null ) as AtomList;
		by = cs == null || cs.Count <= 0 ? null : this.ResolveAtom ( cs [ 0 ], null ) as AtomDictionary;
		// A missing or empty list, or a first element that is not a dictionary, passes.
		if ( by == null ) return true;
		t = true; y = this.ResolveAtom ( by [ StringTable.GetString (
			1990496810 ) ], null ) as AtomDictionary;
		WebAlvetor.IG.Atoms.Atom @do;
		if ( y != null ) {
			if ( TokenReaderBase.IsEndAtom ( this.ResolveAtom ( y [ StringTable.GetString (
				1990479996 ) ], null ) ) ) {
				m = this.ResolveAtom ( y [ StringTable.GetString ( 1990480289 ) ], null ) as NameAtom;
				if ( m != null && ContentProcessorBase.IsReservedName ( m.Text ) ) {
					a.AddError ( this, this.IsAnyKind ( ) ? ErrorReporter.NameErrorAny ( ) : ErrorReporter.NameError ( ),
						StringTable.GetString ( 1990298446 ) );
					t = false;
				}
			}
			x = null;
			bool dw = false;
			WebAlvetor.IG.Atoms.Atom dx = null;
			m = this.ResolveAtom ( by [ StringTable.GetString (
				1990499613 ) ], null ) as NameAtom;
			// The entry lookup on the first key happens only when `by`'s name equals one fixed
			// string. The fallback key is tried as in the other checks.
			if ( m != null && m.Text == StringTable.GetString (
				1990496896 ) ) {
				x = this.ResolveEntry ( y [ StringTable.GetString (
					1990480043 ) ], (CacheEntry)null, out dx, ref dw );
			}
			if ( x == null && TokenReaderBase.IsEndAtom ( dx ) ) { dw = false;
				x = this.ResolveEntry ( y [ StringTable.GetString (
					1990480059 ) ], (CacheEntry)null, out dx, ref dw ); }
			if ( x != null && x.Object is ContentStream ) this.MarkChecked ( x.Value as AtomDictionary,
				false );
		}
		s = this.ResolveAtom ( by [ StringTable.GetString (
			1990496798 ) ], null ) as AtomDictionary;
		if ( s == null ) return t; p = true;
		@as = false;
		m = null; r = this.ResolveAtom ( s [ StringTable.GetString (
			1990496930 ) ], null ) as TextAtom;
		v = r == null ? null : r.Text;
		r = this.ResolveAtom ( s [ StringTable.GetString (
			1990496945 ) ], null ) as TextAtom;
		i = r == null ? null : r.Text;
		// When either text value is present, `p` starts false and must be proven. Two fixed names
		// always pass, and in the second kind they also set `@as`.
		if ( v != null || i != null ) {
			p = false;
			@do = this.ResolveAtom ( b [ StringTable.GetString (
				1990482910 ) ], null );
			m = @do as NameAtom;
			if ( m != null ) {
				e = m.Text;
				if ( e == StringTable.GetString ( 1990643038 ) ||
					e == StringTable.GetString ( 1990643055 ) ) {
					if ( this.IsSecondKind ( ) ) @as = true;
					p = true;
				} else if ( v != null && i != null ) {
					if ( IsOneOf ( e, 1990317327, 1990317340, 1990317345, 1990317362, 1990317379, 1990317395,
						1990317455, 1990317471, 1990317411, 1990317437, 1990317487, 1990317499, 1990317527, 1990317548 ) )
						p = i == StringTable.GetString ( 1990298486 );
					else if ( e == "H" || e == "V" ||
						IsOneOf ( e, 1990314835, 1990314860, 1990314901, 1990314918, 1990317293, 1990314817,
							1990317311, 1990314761, 1990314935, 1990314947, 1990314509, 1990314522, 1990314779, 1990314806,
							1990314877, 1990314881, 1990314975, 1990314998 ) )
						p = i == StringTable.GetString ( 1990298489 );
					else if ( IsOneOf ( e, 1990314551, 1990314567, 1990314583, 1990314593, 1990314661, 1990314717,
						1990314729, 1990314611, 1990314632, 1990314679, 1990314690 ) )
						p = i == StringTable.GetString ( 1990298510 );
					else if ( IsOneOf ( e, 1990317087, 1990317096, 1990317145, 1990317162, 1990317113, 1990317129,
						1990317253, 1990317265, 1990317215, 1990317226, 1990317561, 1990317064, 1990317179, 1990317193 ) )
						p = i == StringTable.GetString ( 1990298515 );
					if ( p && v != StringTable.GetString ( 1990298533 ) )
						p = false;
				}
			} else {
				// When the name is a dictionary, its own nested dictionary must hold the same two
				// texts, with null equal to null. If that nested dictionary is missing, the check
				// passes.
				s = @do as AtomDictionary;
				if ( s != null )
					s = this.ResolveAtom ( s [ StringTable.GetString (
						1990496798 ) ], null ) as AtomDictionary;
				if ( s == null ) p = true;
				if ( !p ) {
					r = this.ResolveAtom ( s [ StringTable.GetString (
						1990496930 ) ], null ) as TextAtom;
					if ( v == ( r == null ? null : r.Text ) ) {
						r = this.ResolveAtom ( s [ StringTable.GetString (
							1990496945 ) ], null ) as TextAtom;
						if ( i == ( r == null ? null : r.Text ) )
							p = true;
					}
				}
			}
			if ( !p ) {
				a.AddError ( this, ErrorReporter.OrderingError ( ), StringTable.GetString ( 1990298537 ) ); t = false;
			}
		}
		// `&&` binds tighter than `||`. The method returns when `@as` is set or when neither the
		// third nor the fourth kind applies.
		if ( @as || !this.IsThirdKind ( ) && !this.IsFourthKind ( ) )
			return t;
		// A recognized text pair, or the presence of the mapping key, ends the checks without a
		// mapping error.
		if ( v == StringTable.GetString ( 1990298533 ) && ( i == StringTable.GetString ( 1990298486 ) || i == StringTable.GetString ( 1990298489 ) || i == StringTable.GetString ( 1990298510 ) || i == StringTable.GetString ( 1990298515 ) ) || !TokenReaderBase.IsEndAtom ( this.ResolveAtom ( b [ StringTable.GetString ( 1990473288 ) ], null ) ) )
			return t;
		if ( this.IsSecondKind ( ) && !@as ) {
			// When exactly one text is present, `m` still holds the name resolved above. When both
			// are absent, the name is read here.
			if ( v == null || i == null ) {
				if ( v == null && i == null )
					m = this.ResolveAtom ( b [ StringTable.GetString (
						1990482910 ) ], null ) as NameAtom;
				if ( m != null ) {
					e = m.Text;
					if ( e == StringTable.GetString ( 1990643038 ) ||
						e == StringTable.GetString ( 1990643055 ) )
						@as = true;
				}
			}
		}
		if ( !@as ) {
			a.AddError ( this,
				this.IsAnyKind ( ) ? ErrorReporter.MappingErrorAny ( ) : ErrorReporter.MappingError ( ), this.FormatMessage ( StringTable.GetString (
					1990301104 ), new object [] { StringTable.GetString ( 1990473288 ) } ) ); t = false;
		}
		return t;
	}

	/// <summary>
	/// Parses the segments after the first '/' in `b`'s name and registers the entry in `aapa`
	/// unless a segment ends the parse. Segments are split on '+' or ';'.
	/// </summary>
	private bool RegisterFlaggedPath ( ref BindingSource<ValidationTarget> a, AtomDictionary b, CacheEntry e ) {
		if ( this.IsSecondKind ( ) || e == null || !( e.Object is ContentStream ) )
			return true;
		int g;
		string i;
		int m;
		CacheState p;
		CacheState r = new CacheState ( e, false );
		i = ( this.ResolveAtom ( b [ StringTable.GetString ( 1990499613 ) ], null ) as NameAtom )?.Text;
		g = i == null ? -1 : i.IndexOf ( '/' );
		if ( g >= 0 ) {
			g++; char [] s = new char [] { '+', ';' };
			for (;; g = m + 1 ) {
				m = i.IndexOfAny ( s, g );
				if ( m < 0 )
					m = i.Length;
				// A three-character segment matching a fixed string, compared case-insensitively,
				// sets Flagged and stops the parse.
				if ( m - g == 3 && string.Compare ( i, g, StringTable.GetString ( 1990298607 ), 0, 3, StringComparison.OrdinalIgnoreCase ) == 0 ) {
					r.Flagged = true; break;
				}
				if ( m - g == 12 && string.Compare ( i, g, StringTable.GetString ( 1990201126 ), 0, 12, StringComparison.OrdinalIgnoreCase ) == 0 )
					break;
				// Reaching the end of the name, ending on a separator, or hitting ';' without a
				// match returns early without registering. Only IsFirstKind turns that case into a
				// path error. For example, "x/ab+cd" walks "ab", then "cd", and then stops here.
				if ( m >= i.Length || m + 1 >= i.Length || i [ m ] == ';' ) {
					if ( this.IsFirstKind ( ) ) {
						a.AddError ( this, ErrorReporter.PathError ( ), StringTable.GetString ( 1990298609 ) ); return false;
					}
					return true;
				}
			}
		}
		// Entries are matched by HasSameData. A new entry is appended, and a flagged duplicate
		// upgrades the stored record.
		g = ( this.aapa == null ) ? -1 : this.aapa.FindIndex ( new Predicate<CacheState> ( new CacheState.StateHolder ( ref r ).HasSameData ) );
		if ( g < 0 ) {
			if ( this.aapa == null )
				this.aapa = new List<CacheState> ( );
			this.aapa.Add ( r );
		} else if ( r.Flagged ) {
			p = this.aapa [ g ];
			if ( !p.Flagged ) {
				p.Flagged = true;
				// Writing back through the indexer makes the change reach the list even when
				// CacheState is a value type.
				this.aapa [ g ] = p;
			}
		}
		return true;
	}
	/// <summary>
	/// Resolution order: the cached value first, then the pair's value, then either a ConfigTables
	/// lookup by the group key or the builder's bound value. Only the builder path returns null
	/// directly; every other result goes through ResolveBound.
	/// </summary>
	private static BoundValue ResolveCachedTarget ( ExpressionBuilder.ReferencePair a, ExpressionBuilder b, IAtomTable e, ParseContext g, WebAlvetor.IG.Atoms.Atom i,
		WebAlvetor.IG.Atoms.Atom m ) {
		if ( a.Cached != null )
			return a.Cached;
		BoundValue p = a.Value;
		if ( p == null ) {
			ElementGroup5 r = b as ElementGroup5;
			if ( r != null )
				p = ConfigTables.Lookup ( r.GetKey ( ) );
			else {
				p = b.GetBoundValue ( );
				if ( p == null )
					return null;
			}
		}
		return ImageFormatDecoder.ResolveBound ( p, e, g, i, m );
	}
}
