/*
 * Defines three element types that check their construction input, report flags for named keys,
 * expose typed get/set pairs over named entries and write themselves through an ElementWriter.
 * Every Serialize follows one shape: ask the writer to begin this element and stop if it declines,
 * let the base write first, call algk with the writer, then announce each key and write its value
 * or children. The finally block then calls algk(null) and closes the element on the writer.
 * Exceptions raised while writing are caught and handed to the writer's
 * __n5af374e949600c2c55db5594. Keys are StringTable.adwg entries, and the accessors and flag
 * lookups share the same entries, so changing one id changes both.
 */
using System;
using System.Collections.Generic;

using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

	internal sealed partial class StructuredElement : Element
		{
		/// <summary>
		/// Cached child arrays and the parent group. ResetState clears all four, so their contents
		/// do not survive a reset.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never )] protected ArrayElement<ElementGroup6> Items ;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never )] protected ArrayElement<ElementGroup6> Notes ;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never )] protected ArrayElement<ElementGroup6> Sections ;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never )] protected ElementGroup6                ParentItem ;
		public                                                                                                StructuredElement()
			{
			}
		/// <summary>
		/// Building from an atom is rejected with ArgumentException unless IsAcceptableFor approves
		/// the atom in this context.
		/// </summary>
		public                                                                                                 StructuredElement(Atom a, ParseContext b ) : this()
			{
			if ( !IsAcceptableFor(a, b ) ) {  throw new ArgumentException(StringTable.adwg(1990498551)) ; }
			}
		public                                                                                      StructuredElement(ParseContext a ) : this()
			{
			if ( !__nd9102399f31803ef01d79549(a ) ) {  throw new ArgumentException(StringTable.adwg(1990500139)) ; }
			}
		/// <summary>
		/// Copy-style construction: Enabled or Disabled calls algc before copying, and Default
		/// leaves algc untouched. The source's algm() result is passed to
		/// __ne206b58d82add01ce440cdd3.
		/// </summary>
		public                                                                                      StructuredElement(Element a, InitMode b = InitMode.Default ) : this()
			{
			switch ( b )
				{
				case InitMode.Enabled: algc(true ) ; break ;
				case InitMode.Disabled: algc(false ) ; break ;
				}
			__ne206b58d82add01ce440cdd3(a.algm() ) ;
			}
		public override bool                                                                        IsAcceptableFor(Atom a, ParseContext b )
			{
			// Both checks must pass. The base test runs first, and then algo() must be an
			// AtomDictionary; any other type or null makes this false.
			return base.IsAcceptableFor(a, b ) && algo() as AtomDictionary != null ;
			}
		internal override void                                                                                CollectAttributeNames(List<string> a )
			{
			base.CollectAttributeNames(a ) ;
			// Adds two keys after the base names. Both are also listed as Container in
			// LookupFlags.
			a.AddRange(new string[] { StringTable.adwg(1990475314), StringTable.adwg(1990475332) } ) ;
			}
		public override ElementFlags                                                                             LookupFlags(string a )
			{
			ElementFlags b = base.LookupFlags(a ) ;
			// Any nonzero base flag wins outright, so the key tests below only apply to keys the
			// base leaves unflagged.
			if ( b != 0 ) { return b ; }
			// All six recognised keys yield only Container, and any other key returns 0.
			if ( a == StringTable.adwg(1990524616) )
				{
				b |= ElementFlags.Container ;
				}
			else if ( a == StringTable.adwg(1990480541) )
				{
				b |= ElementFlags.Container ;
				}
			else if ( a == StringTable.adwg(1990475314) )
				{
				b |= ElementFlags.Container ;
				}
			else if ( a == StringTable.adwg(1990475332) )
				{
				b |= ElementFlags.Container ;
				}
			else if ( a == StringTable.adwg(1990484593) )
				{
				b |= ElementFlags.Container ;
				}
			else if ( a == StringTable.adwg(1990487481) )
				{
				b |= ElementFlags.Container ;
				}
			return b ;
			}
		public override void                                                                        Serialize(ElementWriter a )
			{
			try
				{
				// If the writer refuses to begin this element, the method returns at once. The
				// finally block still runs, so algk(null) and the writer's close call happen on
				// this path too.
				if ( !a.__n44b977c5a62e178b77d1971d((Element)this ) ) { return ; }
				base.Serialize(a) ;
				algk(a) ;
				a.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990524616)) ;
				string text = Caption() ;
				// The caption is written only when it is non-null and differs from table entry
				// 1990485333.
				if ( !( text == StringTable.adwg(1990485333) ) && text != null ) { a.__nb37deacc37298ade0c624e89(text) ; }
				a.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990480541)) ;
				// The three array keys are written the same way. The matching field gets
				// algk(algj()) for the loop, null entries are skipped, and finally resets the
				// field with algk(null) even if a child's WriteTo throws.
				ArrayElement<ElementGroup6> array = ooh() ;
				if ( array != null )
					{
					int count = array.Count ;
					try
						{
						Items.algk(algj() ) ;
						for ( int i = 0 ; i < count ; i++ )
							{
							ElementGroup6 ob = array[i] ;
							if ( ob == null ) { continue ; }
							ob.WriteTo(a) ;
							}
						}
					finally
						{
						Items.algk(null ) ;
						}
					}
				a.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990475314)) ;
				ArrayElement<ElementGroup6> array2 = ooj() ;
				if ( array2 != null )
					{
					int count2 = array2.Count ;
					try
						{
						Notes.algk(algj() ) ;
						for ( int j = 0 ; j < count2 ; j++ )
							{
							ElementGroup6 ob2 = array2[j] ;
							if ( ob2 == null ) { continue ; }
							ob2.WriteTo(a) ;
							}
						}
					finally
						{
						Notes.algk(null ) ;
						}
					}
				a.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990475332)) ;
				ArrayElement<ElementGroup6> array3 = ool() ;
				if ( array3 != null )
					{
					int count3 = array3.Count ;
					try
						{
						Sections.algk(algj() ) ;
						for ( int k = 0 ; k < count3 ; k++ )
							{
							ElementGroup6 ob3 = array3[k] ;
							if ( ob3 == null ) { continue ; }
							ob3.WriteTo(a) ;
							}
						}
					finally
						{
						Sections.algk(null ) ;
						}
					}
				a.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990484593)) ;
				Summary() ;
				a.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990487481)) ;
				ElementGroup6 group = oop() ;
				if ( group != null )
					{
					// When the group has no algn() value, __ne3881a5bc3975940b2d1c5f9 is called on
					// algj() before the group is written, provided algj() is not null.
					if ( group.algn() == null && algj() != null ) { algj().__ne3881a5bc3975940b2d1c5f9() ; }
					group.WriteTo(a) ;
					}
				}
			catch ( Exception ex )
				{
				a.__n5af374e949600c2c55db5594(this,ex ) ;
				}
			finally
				{
				// Runs on every exit path, including the early return and the catch, so algk never
				// keeps the writer after Serialize.
				algk(null ) ;
				a.__nc727bfa483894b81e42e2a03(this ) ;
				}
			}
		public string                                                                               Caption()
			{
			// Caption and SetCaption use the same key that Serialize announces first and that
			// LookupFlags marks as Container.
			return alhb(StringTable.adwg(1990524616)) ;
			}
		public void                                                                            SetCaption(string a )
			{
			alhc(StringTable.adwg(1990524616), a ) ;
			}
		public string                                                                              Summary()
			{
			return alhh(StringTable.adwg(1990484593)) ;
			}
		public void                                                                            SetSummary(string a )
			{
			alhi(StringTable.adwg(1990484593), a ) ;
			}
		/// <summary>
		/// Calls the base reset first, then drops the cached arrays and parent so they are rebuilt
		/// after reset.
		/// </summary>
		public override void                                                                        ResetState()
			{
			base.ResetState() ;
			Items = null ;
			Notes = null ;
			Sections = null ;
			ParentItem = null ;
			}
		}
	internal sealed partial class HeaderedElement : ColorSpaceElement
		{
		public                                                                                             HeaderedElement()
			{
			}
		public                                                                                                 HeaderedElement(Atom a, ParseContext b ) : this()
			{
			// Unlike StructuredElement, this atom constructor checks the input with IsValid.
			if ( !IsValid(a, b ) ) {  throw new ArgumentException(StringTable.adwg(1990498551)) ; }
			}
		public                                                                                      HeaderedElement(ParseContext a ) : this()
			{
			if ( !__nd9102399f31803ef01d79549(a ) ) {  throw new ArgumentException(StringTable.adwg(1990500139)) ; }
			}
		public                                                                                      HeaderedElement(Element a, InitMode b = InitMode.Default ) : this()
			{
			switch ( b )
				{
				case InitMode.Enabled: algc(true ) ; break ;
				case InitMode.Disabled: algc(false ) ; break ;
				}
			__ne206b58d82add01ce440cdd3(a.algm() ) ;
			}
		public override ElementFlags                                                                             LookupFlags(string a )
			{
			ElementFlags b = base.LookupFlags(a ) ;
			if ( b != 0 ) { return b ; }
			// Any key the base does not flag is reported as AnyKey, so this never returns 0 unless
			// the base's nonzero check changes.
			return ElementFlags.AnyKey ;
			}
		public override void                                                                        Serialize(ElementWriter a )
			{
			try
				{
				if ( !a.__n44b977c5a62e178b77d1971d((Element)this ) ) { return ; }
				base.Serialize(a) ;
				algk(a) ;
				a.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990487697)) ;
				// For each of the three keys, a null value makes the writer call
				// __n939bf9a9f8b22deef6899a7c. A non-null colour space or value array is then
				// written by its own Serialize or WriteTo.
				if ( Header() == null )
					{
					a.__n939bf9a9f8b22deef6899a7c() ;
					}
				a.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990483971)) ;
				ColorSpaceElement space = oot() ;
				if ( space == null )
					{
					a.__n939bf9a9f8b22deef6899a7c() ;
					}
				if ( space != null )
					{
					space.Serialize(a) ;
					}
				a.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990484005)) ;
				DoubleArrayElement2 values = oov() ;
				if ( values == null )
					{
					a.__n939bf9a9f8b22deef6899a7c() ;
					}
				if ( values != null )
					{
					values.WriteTo(a) ;
					}
				}
			catch ( Exception ex )
				{
				a.__n5af374e949600c2c55db5594(this,ex ) ;
				}
			finally
				{
				algk(null ) ;
				a.__nc727bfa483894b81e42e2a03(this ) ;
				}
			}
		public string                                                                               Header()
			{
			// Header reads, and SetHeader writes, slot 1 of the algs() key through the indexed
			// alhb/alhc overloads, not through a fixed table key.
			return alhb(algs(), 1 ) ;
			}
		public void                                                                           SetHeader(string a )
			{
			alhc(algs(), 1, a ) ;
			}
		private static class Descriptors
			{
			public static Element.ElementDefault KeyDescriptor ;
			public static Element.ElementDefault ValueDescriptor ;
			}
		}
	internal sealed partial class LevelElement : FontElement
		{
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never )] protected AtomicArrayElement<double>  Samples ;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never )] protected RangeElement4               Range ;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never )] protected RectangleElement            List ;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never )] protected CompositeElement3           Group ;
		public                                                                                             LevelElement()
			{
			// The parameterless constructor calls algc(true). Every other constructor chains here
			// first, so with InitMode.Disabled the later algc(false) overrides it, and with
			// Default it stays true.
			algc(true ) ;
			}
		public                                                                                                 LevelElement(Atom a, ParseContext b ) : this()
			{
			if ( !__nd9102399f31803ef01d79549(a, b ) ) {  throw new ArgumentException(StringTable.adwg(1990498551)) ; }
			}
		public                                                                                      LevelElement(ParseContext a ) : this()
			{
			if ( !__nd9102399f31803ef01d79549(a ) ) {  throw new ArgumentException(StringTable.adwg(1990500139)) ; }
			}
		public                                                                                      LevelElement(Element a, InitMode b = InitMode.Default ) : this()
			{
			switch ( b )
				{
				case InitMode.Enabled: algc(true ) ; break ;
				case InitMode.Disabled: algc(false ) ; break ;
				}
			__ne206b58d82add01ce440cdd3(a.algm() ) ;
			}
		internal override void                                                                                CollectPropertyNames(List<string> a )
			{
			base.CollectPropertyNames(a ) ;
			// Adds the two keys that GetPropertyCode marks as Required.
			a.AddRange(new string[] { StringTable.adwg(1990499613), StringTable.adwg(1990480639) } ) ;
			}
		public override ElementFlags                                                                             GetPropertyCode(string a )
			{
			ElementFlags b = base.GetPropertyCode(a ) ;
			if ( b != 0 ) { return b ; }
			// Key groups map to Required, Integer, Text or Inheritable. The Mode key merges the
			// current Mode() value with Inheritable, so its flags change whenever SetMode is
			// called.
			if ( a == StringTable.adwg(1990499613) || a == StringTable.adwg(1990480639) )
				{
				b |= ElementFlags.Required ;
				}
			else if ( a == StringTable.adwg(1990524162) )
				{
				b |= ElementFlags.Integer ;
				}
			else if ( a == StringTable.adwg(1990485581) )
				{
				b |= ElementFlags.Text ;
				}
			else if ( a == StringTable.adwg(1990481903) || a == StringTable.adwg(1990496586) || a == StringTable.adwg(1990497683) || a == StringTable.adwg(1990497665) || a == StringTable.adwg(1990496568) )
				{
				b |= ElementFlags.Inheritable ;
				}
			else if ( a == StringTable.adwg(1990481904) )
				{
				b |= Annotation.MergeFlags(Mode(), ElementFlags.Inheritable ) ;
				}
			return b ;
			}
		public override void                                                                        Serialize(ElementWriter a )
			{
			try
				{
				if ( !a.__n44b977c5a62e178b77d1971d((Element)this ) ) { return ; }
				base.Serialize(a) ;
				algk(a) ;
				a.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990499613)) ;
				string text = GetKind() ;
				// A null kind triggers the writer's __n939bf9a9f8b22deef6899a7c. The value itself
				// is written only when it is non-null and differs from table entry 1990483762.
				if ( text == null )
					{
					a.__n939bf9a9f8b22deef6899a7c() ;
					}
				if ( !( text == StringTable.adwg(1990483762) ) && text != null ) { a.__nb37deacc37298ade0c624e89(text) ; }
				a.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990480639)) ;
				if ( Path() == null )
					{
					a.__n939bf9a9f8b22deef6899a7c() ;
					}
				a.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990524162)) ;
				int? num = Level() ;
				int? num2 = num ;
				int num3 = 0 ;
				// The level is written only when it lies outside 0..2. For example, -1 and 5 are
				// written, 0, 1 and 2 are not, and null is never written because of the HasValue
				// test.
				if ( num2.GetValueOrDefault() < num3 & num2 != null ) { a.__nb37deacc37298ade0c624e89(num.ToString() ) ; }
				num2 = num ;
				num3 = 2 ;
				if ( num2.GetValueOrDefault() > num3 & num2 != null ) { a.__nb37deacc37298ade0c624e89(num.ToString() ) ; }
				a.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990485581)) ;
				Comment() ;
				a.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990481903)) ;
				// The samples field gets algk(algj()) while the list is walked, and finally resets
				// it even if reading an element throws.
				IList<double> list = opj() ;
				if ( list != null )
					{
					int count = list.Count ;
					try
						{
						Samples.algk(algj() ) ;
						for ( int i = 0 ; i < count ; i++ )
							{
							_ = list[i] ;
							}
						}
					finally
						{
						Samples.algk(null ) ;
						}
					}
				a.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990496586)) ;
				string ed = GetText() ;
				// The text is written only when it is non-null and matches none of the three
				// listed table entries.
				if ( !( ed == StringTable.adwg(1990483762) ) && !( ed == StringTable.adwg(1990481913) ) && !( ed == StringTable.adwg(1990481431) ) && ed != null ) {
					a.__nb37deacc37298ade0c624e89(ed) ;
				}
				a.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990497683)) ;
				// The range and composite write through __nb9b449f3254bc431ac4e9941, while the
				// rectangle uses WriteTo. Each is skipped when null.
				RangeElement4 range = opl() ;
				if ( range != null )
					{
					range.__nb9b449f3254bc431ac4e9941(a) ;
					}
				a.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990496568)) ;
				RectangleElement rectangle = opn() ;
				if ( rectangle != null )
					{
					rectangle.WriteTo(a) ;
					}
				a.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990497665)) ;
				CompositeElement3 composite = opp() ;
				if ( composite != null )
					{
					composite.__nb9b449f3254bc431ac4e9941(a) ;
					}
				a.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990481904)) ;
				string text2 = Mode() ;
				if ( text2 != null )
					{
					// The mode is written only when it is non-null and not one of these ten
					// entries. Array.IndexOf returns -1 for an unlisted value, and that is what
					// triggers the write.
					string[] knownModes = new string[] {
						StringTable.adwg(1990483895), StringTable.adwg(1990497700), StringTable.adwg(1990523923),
						StringTable.adwg(1990499725), StringTable.adwg(1990481448), StringTable.adwg(1990481470),
						StringTable.adwg(1990481486), StringTable.adwg(1990499728), StringTable.adwg(1990499745),
						StringTable.adwg(1990499772) } ;
					if ( Array.IndexOf(knownModes, text2 ) < 0 ) { a.__nb37deacc37298ade0c624e89(text2) ; }
					}
				}
			catch ( Exception ex )
				{
				a.__n5af374e949600c2c55db5594(this,ex ) ;
				}
			finally
				{
				algk(null ) ;
				a.__nc727bfa483894b81e42e2a03(this ) ;
				}
			}
		public string                                                                               Path()
			{
			return alhh(StringTable.adwg(1990480639)) ;
			}
		public void                                                                           SetPath(string a )
			{
			alhi(StringTable.adwg(1990480639), a ) ;
			}
		public int?                                                                                Level()
			{
			// Read and written through the integer accessors alhd/alhe, so the value is nullable;
			// null means no entry.
			return alhd(StringTable.adwg(1990524162)) ;
			}
		public void                                                                           SetLevel(int? a )
			{
			alhe(StringTable.adwg(1990524162), a ) ;
			}
		public string                                                                              Comment()
			{
			return alhh(StringTable.adwg(1990485581)) ;
			}
		public void                                                                           SetComment(string a )
			{
			alhi(StringTable.adwg(1990485581), a ) ;
			}
		[System.Runtime.CompilerServices.SpecialName]
		public override string                                                                      GetText()
			{
			// GetText and the SpecialName setter below share one table key. That key is listed as
			// Inheritable in GetPropertyCode and is written in Serialize only when it is outside
			// the three excluded entries.
			return alhb(StringTable.adwg(1990496586)) ;
			}
		[System.Runtime.CompilerServices.SpecialName]
		public override void                                                                  __n048c5489ecde02f6902d19f0(string a )
			{
			alhc(StringTable.adwg(1990496586), a ) ;
			}
		public string                                                                              Mode()
			{
			return alhb(StringTable.adwg(1990481904)) ;
			}
		public void                                                                           SetMode(string a )
			{
			alhc(StringTable.adwg(1990481904), a ) ;
			}
		/// <summary>
		/// Calls the base reset first, then clears the four cached child fields.
		/// </summary>
		public override void                                                                        Reset()
			{
			base.Reset() ;
			Samples = null ;
			Range = null ;
			List = null ;
			Group = null ;
			}
		}
