/*
 * Wraps a dictionary atom as an element with two child keys, one holding a colour-space element
 * and one an array of strings, and walks them for a ContentVisitor. Construction takes one of two
 * routes. The first initializes from an atom or indirect object and throws ArgumentException when
 * that fails. The second takes the document of another element and applies an ownership mode.
 * CollectKeys and GetKeyKind report the same two keys, and ResetElements clears both cached child
 * fields after the base reset.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

#pragma warning disable 1634, 1591, 3016, 3024

internal sealed partial class ItemListElement : Element {

    [DebuggerBrowsable( DebuggerBrowsableState.Never )]
    protected ColorSpaceElement2 Content;

    [DebuggerBrowsable( DebuggerBrowsableState.Never )]
    protected AtomicArrayElement<string> Names;

    public ItemListElement() { }

    public ItemListElement( Atom atom, IndirectObject type ) : this() {
        // Initialize must succeed, which here also requires the atom to be a DictAtom; otherwise
        // construction fails with ArgumentException.
        if ( !Initialize( atom, type ) ) { throw new ArgumentException( ManifestStrings.ResolveString(-42071591) ); }
    }

    public ItemListElement( IndirectObject type ) : this() {
        if ( !Initialize( type ) ) { throw new ArgumentException( ManifestStrings.ResolveString(-42070523) ); }
    }

    public ItemListElement( Element e, CreateMode s = CreateMode.Reference ) : this() {
        // Dereference makes this element own its atom and Normalized makes it not own it;
        // Reference leaves ownership as the parameterless constructor set it.
        if ( s == CreateMode.Dereference ) { SetOwnsAtom( true ); }
        if ( s == CreateMode.Normalized ) { SetOwnsAtom( false ); }
        AttachDocument( e.GetDocument() );
    }

    public override bool Initialize( Atom atom, IndirectObject type ) => base.Initialize( atom, type ) && GetAtom() is DictAtom;

    internal override void CollectKeys( List<string> s ) {
        base.CollectKeys( s );
        s.AddRange( new string[] { ManifestStrings.ResolveString(-42065587), ManifestStrings.ResolveString(-42012350) } );
    }

    public override ElementFlags GetKeyKind( string s ) {
        ElementFlags items = base.GetKeyKind( s );
        // A non-zero kind from the base class is returned unchanged; only keys the base does not
        // know can match the two local keys, which are reported as items.
        if ( items != 0 ) { return items; }
        if ( s == ManifestStrings.ResolveString(-42065587) || s == ManifestStrings.ResolveString(-42012350) ) { return ElementFlags.items; }
        return items;
    }

    public override void Accept( ContentVisitor xw ) {
        try {
            // When the visitor declines the element the method returns early, but finally still
            // clears the visitor and calls EndElement.
            if ( !xw.BeginElement( this ) ) { return; }
            base.Accept( xw );
            SetVisitor( xw );
            xw.BeginKey( ManifestStrings.ResolveString(-42065587) );
            ColorSpaceElement2 blah = GetContent();
            // A missing child is signalled to the visitor with BeginBlock instead of being
            // visited.
            if ( blah == null ) { xw.BeginBlock(); }
            if ( blah != null ) { blah.Accept( xw ); }
            xw.BeginKey( ManifestStrings.ResolveString(-42012350) );
            IList<string> blah2 = GetNames();
            if ( blah2 == null ) { xw.BeginBlock(); }
            if ( blah2 != null ) {
                int c9 = blah2.Count;
                try {
                    // The names array holds this element's visitor only while its entries are
                    // read; finally resets it to null even if reading an entry throws.
                    Names.SetVisitor( GetVisitor() );
                    for ( int i = 0; i < c9; i++ ) {
                        string g = blah2[i];
                    }
                } finally {
                    Names.SetVisitor( null );
                }
            }
        } catch ( Exception data ) {
            // Any exception raised during the walk is reported to the visitor rather than
            // propagated to the caller.
            xw.ReportError( this, data );
        } finally {
            SetVisitor( null );
            xw.EndElement( this );
        }
    }

    public override void ResetElements() {
        base.ResetElements();
        Content = null;
        Names = null;
    }

    private static class SharedState {

        public static Element.ElementFactory SharedDescriptor;

    }

}
