/*
 * Holds eleven typed element collections and writes them out as one table. It is valid only where
 * algo() yields an AtomDictionary. GetPropertyType maps each collection's key to an ElementFlags
 * value after the base class: the first key to g, the next six to h, then i, v, j and r. WriteTo
 * emits the keys in that same order and lets each non-null collection write itself, and
 * ClearReferences sets all eleven fields to null after the base.
 */
using System;
using WebAlvetor.IG;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

	internal sealed partial class ResourceTableElement : Element {		
		#region data		
		
    /// <summary>
    /// These fields are hidden from debugger views. WriteTo reads the collections through the
    /// accessors tla() to tlu(), one per key, rather than through these fields.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ElementCollection2<Element> Elements;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ElementCollection2<PageElement2> Links;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ElementCollection2<WriterElement> Anchors;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ElementCollection2<PageElement> StartFonts;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ElementCollection2<PageElement> EndFonts;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ElementCollection2<ListElement2> StartBrushes;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ElementCollection2<ListElement2> EndBrushes;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ElementCollection2<ContentElement7> Shapes;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ElementCollection2<FontElement2> Sources;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ElementCollection2<CompositeElement2> Borders;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ElementCollection2<ElementGroup6> Decorations;
		#endregion
		
		#region types
    private static class ElementDescriptors {
      public static Element.ElementDefault ElementDescriptor;
    }
		#endregion
				
		#region construction
		/// <summary>
		/// There is no algc call here, unlike GroupElement3, so the InitMode.p path of the source
		/// constructor leaves that state untouched.
		/// </summary>
		public ResourceTableElement() { }
		/// <summary>
		/// Validation runs only after this() completes, and a rejected atom raises
		/// ArgumentException with a StringTable message, so no instance reaches the caller.
		/// </summary>
		public ResourceTableElement(Atom atom, ParseContext context) : this() { if (!IsValidFor(atom, context)) throw new ArgumentException(StringTable.adwg(1990498551)); }
		public ResourceTableElement(ParseContext context) : this() { if (!__nd9102399f31803ef01d79549(context)) throw new ArgumentException(StringTable.adwg(1990500139)); }
		public ResourceTableElement(Element source, InitMode mode = InitMode.p) : this() { if (mode == InitMode.m) algc(true); if (mode == InitMode.n) algc(false); __ne206b58d82add01ce440cdd3(source.algm()); }
		#endregion

    #region validation
		public override bool IsValidFor(Atom atom, ParseContext context) {
			// The check short-circuits: algo() is examined only when the base accepts the atom,
			// and anything other than an AtomDictionary fails.
			return base.IsValidFor(atom, context) && algo() is AtomDictionary;
		}			
		#endregion    
    
    #region xmlreader
    public override ElementFlags GetPropertyType(string name) {
			ElementFlags flags = base.GetPropertyType(name);
			// A nonzero base result returns at once. Otherwise the name is compared with each key
			// in turn; for example, the eighth key yields ElementFlags.i, and a name that matches
			// none leaves flags at 0.
			if (flags != 0) return flags;
			if (name == StringTable.adwg(1990496269)) flags = ElementFlags.g;
      else if (name == StringTable.adwg(1990499694)) flags = ElementFlags.h;
      else if (name == StringTable.adwg(1990499903)) flags = ElementFlags.h; 
      else if (name == StringTable.adwg(1990496615)) flags = ElementFlags.h;
      else if (name == StringTable.adwg(1990480599)) flags = ElementFlags.h;
      else if (name == StringTable.adwg(1990479440)) flags = ElementFlags.h;
      else if (name == StringTable.adwg(1990479450)) flags = ElementFlags.h;
      else if (name == StringTable.adwg(1990479469)) flags = ElementFlags.i;
      else if (name == StringTable.adwg(1990479481)) flags = ElementFlags.v;
      else if (name == StringTable.adwg(1990479431)) flags = ElementFlags.j;
      else if (name == StringTable.adwg(1990479518)) flags = ElementFlags.r;
			return flags;
		}		
    #endregion 
    
	  #region xmlwriter
    #pragma warning disable CS0219
    public override void WriteTo(ElementWriter writer) {		
      try {
        // On false the method returns without writing, but the finally still resets algk and calls
        // __nc727bfa483894b81e42e2a03(this), as it does on every exit.
        if (!writer.__n44b977c5a62e178b77d1971d(this)) return;
        base.WriteTo(writer);
        algk(writer);


		    writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990496269));		
        ElementCollection2<Element> elements = tla();
        // A null collection is skipped, but its key has already been emitted by the call above.
        // The other ten keys follow the same two-step pattern.
        if (elements != null) elements.WriteTo(writer);              


		    writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990499694));		
        ElementCollection2<PageElement2> links = tlc();
        if (links != null) links.WriteTo(writer);              


		    writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990499903));		
        ElementCollection2<WriterElement> anchors = tle();
        if (anchors != null) anchors.WriteTo(writer);              


		    writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990496615));		
        ElementCollection2<PageElement> startFonts = tlg();
        if (startFonts != null) startFonts.WriteTo(writer);              


		    writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990480599));		
        ElementCollection2<PageElement> endFonts = tli();
        if (endFonts != null) endFonts.WriteTo(writer);              


		    writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990479440));		
        ElementCollection2<ListElement2> startBrushes = tlk();
        if (startBrushes != null) startBrushes.WriteTo(writer);              


		    writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990479450));		
        ElementCollection2<ListElement2> endBrushes = tlm();
        if (endBrushes != null) endBrushes.WriteTo(writer);              


		    writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990479469));		
        ElementCollection2<ContentElement7> shapes = tlo();
        if (shapes != null) shapes.WriteTo(writer);              


		    writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990479481));		
        ElementCollection2<FontElement2> sources = tlq();
        if (sources != null) sources.WriteTo(writer);              


		    writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990479431));		
        ElementCollection2<CompositeElement2> borders = tls();
        if (borders != null) borders.WriteTo(writer);              


		    writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990479518));		
        ElementCollection2<ElementGroup6> decorations = tlu();
        if (decorations != null) decorations.WriteTo(writer);              
        return;        
      } catch (Exception e) {
        // Exceptions go to the writer together with this element and are not rethrown, so the
        // collections after the failing one are not written.
        writer.__n5af374e949600c2c55db5594(this, e);
        return;
      } finally {
        algk(null); 
        writer.__nc727bfa483894b81e42e2a03(this); 
      }
    }
	  #pragma warning restore CS0219    
    #endregion


    #region inputwrapper    
    #endregion

      

    #region methods    
    /// <summary>
    /// The base clears first; afterwards all eleven collection fields declared in this class are
    /// null.
    /// </summary>
    public override void ClearReferences() {
		  base.ClearReferences();
      Elements = null;
      Links = null;
      Anchors = null;
      StartFonts = null;
      EndFonts = null;
      StartBrushes = null;
      EndBrushes = null;
      Shapes = null;
      Sources = null;
      Borders = null;
      Decorations = null;
    }    
		#endregion    
  }
