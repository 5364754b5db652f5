/*
 * Handles a dictionary-backed element with eight typed child elements. Initialize accepts only
 * dictionary atoms, GetKeyKind marks the eight keys as Include, and Accept visits the children
 * under those keys in a fixed order. Each visit is bracketed by BeginElement and EndElement, and
 * ResetElements drops every cached child so the getters rebuild them.
 */
using System;
using System.Diagnostics;
using System.Collections.Concurrent;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;
using WebAlvetor;

#pragma warning disable 1570, 1573, 1574, 162, 219, 414, 649, 693, 1587, 1591, 1712
/// <remarks/>
internal sealed partial class TemplateElement2 : WebAlvetor.IG.Elements.Element {
    
    /// <remarks/>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected TextPairElement Caption;
    
    /// <remarks/>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected TextBlockElement Scope;
    
    /// <remarks/>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected TextValueElement Binding;
    
    /// <remarks/>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected RangeElement Marker;
    
    /// <remarks/>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected PdfAuxObject10 Region;
    
    /// <remarks/>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected TextElement Anchor;
    
    /// <remarks/>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected StringListElement Frame;
    
    /// <remarks/>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected MarkupElement Cursor;

    /// <remarks/>
    public TemplateElement2() : base() {}
    
    /// <remarks/>
    public TemplateElement2(Atom a, IndirectObject b) : this() { if (!Initialize(a, b)) { throw new ArgumentException(ManifestStrings.ResolveString(-42071591)); } }
    
    /// <remarks/>
    public TemplateElement2(IndirectObject a) : this() { if (!Initialize(a)) { throw new ArgumentException(ManifestStrings.ResolveString(-42070523)); } }
    
    /// <remarks/>
    public TemplateElement2(Element a, CreateMode b = CreateMode.Clone) : this() { if (b==CreateMode.CloneLocalized) { SetOwnsAtom(true); } if (b==CreateMode.CloneUnlocalized) { SetOwnsAtom(false); } AttachDocument(a.GetDocument()); }
    
    /// <remarks/>
    public override bool Initialize(WebAlvetor.IG.Atoms.Atom a, IndirectObject b) { return base.Initialize(a, b) && GetAtom() is DictAtom; }
    
    /// <remarks/>
    public override ElementFlags GetKeyKind(string a) {
        // A non-zero base classification is returned unchanged, and only then are the eight child
        // keys checked.
        ElementFlags result = base.GetKeyKind(a);
        if (result!=0) { return result; }
        // The order in this list does not matter; the visiting order is set by Accept.
        if (a==ManifestStrings.ResolveString(-42020842)||a==ManifestStrings.ResolveString(-42020764)
            ||a==ManifestStrings.ResolveString(-42020778)||a==ManifestStrings.ResolveString(-42072736)
            ||a==ManifestStrings.ResolveString(-42020691)||a==ManifestStrings.ResolveString(-42020790)
            ||a==ManifestStrings.ResolveString(-42020795)||a==ManifestStrings.ResolveString(-42020680)) { return ElementFlags.Include; }
        return result;
    }

    /// <remarks/>
    public override void Accept(ContentVisitor a) {
       try {
          // If the visitor refuses the element, no child is visited, but the finally block still
          // calls EndElement.
          if (!a.BeginElement(this)) { 
             return; 
          } 
          base.Accept(a);
          SetVisitor(a);
          // Each key is announced before its child, so a tracker such as ElementTracker records
          // the key text on the current state even when the child is absent. Unlike ListElement4,
          // an absent child produces no BeginBlock.
          a.BeginKey(ManifestStrings.ResolveString(-42020842));
          TextPairElement caption = GetCaption(); if (caption!=null) { caption.Accept(a); }
          a.BeginKey(ManifestStrings.ResolveString(-42020790));
          TextBlockElement scope = GetScope(); if (scope!=null) { scope.Accept(a); }
          a.BeginKey(ManifestStrings.ResolveString(-42020795));
          TextValueElement binding = GetBinding(); if (binding!=null) { binding.Accept(a); }
          a.BeginKey(ManifestStrings.ResolveString(-42020778));
          RangeElement marker = GetMarker(); if (marker!=null) { marker.Accept(a); }
          a.BeginKey(ManifestStrings.ResolveString(-42020680));
          PdfAuxObject10 region = GetRegion(); if (region!=null) { region.Accept(a); }
          a.BeginKey(ManifestStrings.ResolveString(-42072736));
          TextElement anchor = GetAnchor(); if (anchor!=null) { anchor.Accept(a); }
          a.BeginKey(ManifestStrings.ResolveString(-42020691));
          StringListElement frame = GetFrame(); if (frame!=null) { frame.Accept(a); }
          a.BeginKey(ManifestStrings.ResolveString(-42020764));
          MarkupElement cursor = GetCursor(); if (cursor!=null) { cursor.Accept(a); }
          return;
       }
       catch (System.Exception t) {
          // An exception from any child is reported, and the children after it in the order are
          // not visited.
          a.ReportError(this, t);
          return;
       }
       finally {
          // Clearing the visitor before EndElement leaves no visitor attached once the walk ends,
          // whatever path exits the try.
          SetVisitor(null);
          a.EndElement(this);
       }
    }

    /// <remarks/>
    public override void ResetElements() {
       // The base state is reset before the eight cached children are cleared.
       base.ResetElements();
       Caption = null;
       Scope = null;
       Binding = null;
       Marker = null;
       Region = null;
       Anchor = null;
       Frame = null;
       Cursor = null;
    }
}
#pragma warning restore 1570, 1573, 1574, 162, 219, 414, 649, 693, 1587, 1591, 1712
