/*
 * Handles a dictionary-backed element with three keys: a prefix child element, a target that is
 * either a number or a string, and a list of names. Initialize rejects any atom that is not a
 * dictionary. Accept reports these keys to a visitor in a fixed order between BeginElement and
 * EndElement, and EndElement runs from finally, even when BeginElement refuses the element or an
 * exception is reported. GetTarget builds its element on first use and caches it, and
 * ResetElements clears the caches so the next access rebuilds them.
 */
using System;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;
using WebAlvetor;

#pragma warning disable 1570, 1573, 1574, 162, 219, 414, 649, 693, 1587, 1591, 1712
/// <remarks/>
internal sealed partial class ListElement4 : WebAlvetor.IG.Elements.Element {
    
    /// <remarks/>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected SimpleElement3 Prefix;
    
    /// <remarks/>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected WebAlvetor.IG.Elements.Element Target;
    
    /// <remarks/>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected WebAlvetor.IG.Elements.AtomicArrayElement<string> Names;

    /// <remarks/>
    public ListElement4() : base() {}
    
    /// <remarks/>
    public ListElement4(Atom a, IndirectObject b) : this() { if (!Initialize(a, b)) { throw new ArgumentException(ManifestStrings.ResolveString(-42071591)); } }
    
    /// <remarks/>
    public ListElement4(IndirectObject a) : this() { if (!Initialize(a)) { throw new ArgumentException(ManifestStrings.ResolveString(-42070523)); } }
    
    /// <remarks/>
    public ListElement4(Element a, CreateMode b = CreateMode.Clone) : this() { if (b==CreateMode.CloneLocalized) { SetOwnsAtom(true); } if (b==CreateMode.CloneUnlocalized) { SetOwnsAtom(false); } AttachDocument(a.GetDocument()); }
    
    /// <remarks/>
    public override bool Initialize(WebAlvetor.IG.Atoms.Atom a, IndirectObject b) { return base.Initialize(a, b) && GetAtom() is DictAtom; }
    
    /// <remarks/>
    internal override void CollectKeys(System.Collections.Generic.List<string> a) { base.CollectKeys(a); a.AddRange(new string[]{ManifestStrings.ResolveString(-42070790), ManifestStrings.ResolveString(-42070943)}); }
    
    /// <remarks/>
    public override ElementFlags GetKeyKind(string a) {
        
        // A classification from the base class wins. Otherwise the two keys added in CollectKeys
        // plus one more are marked Include, and any other key keeps the base result.
        ElementFlags result = base.GetKeyKind(a);
        if (result!=0) { return result; }
        if (a==ManifestStrings.ResolveString(-42070790)||a==ManifestStrings.ResolveString(-42070943)||a==ManifestStrings.ResolveString(-42008893)) { return ElementFlags.Include; }
        return result;
    }

    /// <remarks/>
    public override void Accept(ContentVisitor a) {
       try {
          // On refusal the finally block still clears the visitor and calls EndElement.
          if (!a.BeginElement(this)) { 
             return; 
          } 
          base.Accept(a);
          SetVisitor(a);
          a.BeginKey(ManifestStrings.ResolveString(-42070790));
          // A missing prefix is signalled with BeginBlock, so the visitor still sees something for
          // this key.
          SimpleElement3 prefix = GetPrefix(); if (prefix==null) { a.BeginBlock(); }; if (prefix!=null) { prefix.Accept(a); }
          a.BeginKey(ManifestStrings.ResolveString(-42070943));
          WebAlvetor.IG.Elements.Element target = GetTarget();
          // The target is not passed to the visitor; only its number or text is read and
          // discarded.
          if (target!=null && target.GetAtom() is NumberAtom number) { _ = number.IntValue; }
          if (target!=null && target.GetAtom() is StringAtom text) { _ = text.Text; }
          a.BeginKey(ManifestStrings.ResolveString(-42008893));
          System.Collections.Generic.IList<string> names = GetNames();
          if (names!=null) {
             int count = names.Count;
             // The visitor is told when the list length differs from the expected 2; for example,
             // three names gives SetSize(2, 3).
             if (count!=2) { a.SetSize(2, count ); }
             try {
                // The names list carries the visitor only while it is being indexed, and finally
                // clears it even if an access throws.
                Names.SetVisitor(GetVisitor());
                for(int i=0;i<count;i++) {
                   _ = names[i];
                }
             }
             finally {
                Names.SetVisitor(null);
             }
          }
          return;
       }
       catch (System.Exception p) {
          // Exceptions go to the visitor instead of propagating, and the remaining keys are
          // skipped.
          a.ReportError(this, p);
          return;
       }
       finally {
          // The visitor is cleared before EndElement so this element keeps no visitor after the
          // walk.
          SetVisitor(null);
          a.EndElement(this);
       }
    }

    /// <remarks/>
    public WebAlvetor.IG.Elements.Element GetTarget() {
       if (Target==null) {
          // The raw key atom is resolved through the document, but the cached element is built
          // from the unresolved atom.
          Atom key = GetDictionary()[ManifestStrings.ResolveString(-42070943)];
          Atom resolved = GetDocument().ResolveAtom(key);
          // Only a number or a string produces a target. Any other type, or a null resolution,
          // leaves Target null, so the lookup is repeated on the next call.
          if (resolved!=null) {
             if (resolved is NumberAtom) {
                Target = new WebAlvetor.IG.Elements.Element(key, GetDocument());
             }
             else if (resolved is StringAtom) {
                Target = new WebAlvetor.IG.Elements.Element(key, GetDocument());
             }
          }
       }
       return Target;
    }

    /// <remarks/>
    public override void ResetElements() {
       // The base class resets first, then the cached children are dropped so that getters rebuild
       // them lazily.
       base.ResetElements();
       Prefix = null;
       Target = null;
       Names = null;
    }
    
    /// <remarks/>
    private static class HandlerCache {

        /// <remarks/>
        public static Element.ElementFactory DogFirst;

        /// <remarks/>
        public static Element.ElementFactory DogSecond;
    }
}
#pragma warning restore 1570, 1573, 1574, 162, 219, 414, 649, 693, 1587, 1591, 1712
