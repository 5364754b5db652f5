/*
 * Models a group element whose owning document must be a StreamObject, and reports its keys and
 * nested elements to a content visitor. Initialize rejects any other owner, and attaching to a
 * document first creates a stream object in that document's object soup. GetKeyKind consults the
 * base class, then the binding element returned by GetContext, and then its own key list. Accept
 * walks the context, label, alias, children, link, item tree, context element, range and extent in
 * that order. The visitor is attached to the Children field only while the children are iterated.
 * Label and alias are plain string values stored under their keys.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class GroupElement4 : Element
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]protected ArrayElement<GraphicElement> Children;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]protected Element Link;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]protected GroupElement20<Element> Items;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]protected TypedArrayElement Context;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]protected FieldElement3 Range;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]protected ColorSpaceElement2 Extent;
    /// <summary>
    /// Default construction already owns its atom, so the Default create mode below keeps ownership
    /// too. Only Reference turns ownership off.
    /// </summary>
    public GroupElement4() { SetOwnsAtom(true); }
    /// <summary>
    /// Throws unless the base accepts the atom and the owning document is a StreamObject.
    /// </summary>
    public GroupElement4(Atom atom, IndirectObject obj) : this() { if (!Initialize(atom, obj)) throw new ArgumentException(ManifestStrings.ResolveString(-42071591)); }
    public GroupElement4(IndirectObject obj) : this() { if (!Initialize(obj)) throw new ArgumentException(ManifestStrings.ResolveString(-42070523)); }
    public GroupElement4(Element source, CreateMode mode = CreateMode.Default) : this() { if (mode == CreateMode.Copy) SetOwnsAtom(true); if (mode == CreateMode.Reference) SetOwnsAtom(false); AttachDocument(source.GetDocument()); }
    protected override void AttachDocument(IndirectObject document)
    {
        // Attaching creates a fresh stream object in the same object soup as the given document.
        // Initialize then accepts only a stream owner.
        Initialize(new StreamObject(document.ObjectSoup));
    }
    public override bool Initialize(Atom atom, IndirectObject obj)
    {
        // Both checks must pass. Because && short-circuits, the stream test runs only after the
        // base initialization succeeds.
        return base.Initialize(atom, obj) && GetOwningDocument() is StreamObject;
    }
    internal override void CollectKeys(List<string> keys)
    {
        base.CollectKeys(keys);
        keys.AddRange(new string[] { ManifestStrings.ResolveString(-42070989), ManifestStrings.ResolveString(-42065587) });
    }
    public override ElementFlags GetKeyKind(string key)
    {
        var kind = base.GetKeyKind(key);
        // Lookup order matters: a nonzero base kind wins, then the context element's kind, and
        // only then this class's own keys.
        if (kind != 0) return kind;
        var context = GetContext();
        if (context != null)
        {
            kind = context.GetKeyKind(key);
            if (kind != 0) return kind;
        }
        // Seven keys are Known and the single key on the next line is Inheritable. Any other key
        // stays zero.
        if (key == ManifestStrings.ResolveString(-42045466) || key == ManifestStrings.ResolveString(-42070989) || key == ManifestStrings.ResolveString(-42011940) || key == ManifestStrings.ResolveString(-42011947) || key == ManifestStrings.ResolveString(-42045604) || key == ManifestStrings.ResolveString(-42011845) || key == ManifestStrings.ResolveString(-42065587)) kind = ElementFlags.Known;
        else if (key == ManifestStrings.ResolveString(-42011870)) kind = ElementFlags.Inheritable;
        return kind;
    }
    public override void Accept(ContentVisitor visitor)
    {
        try
        {
            // The return still passes through finally, so EndElement runs even for a declined
            // element.
            if (!visitor.BeginElement(this)) return;
            base.Accept(visitor);
            SetVisitor(visitor);
            // The context element is visited before any key of this group, and a block is opened
            // instead when there is no context.
            var context = GetContext();
            if (context != null) context.Accept(visitor);
            if (context == null) visitor.BeginBlock();
            visitor.BeginKey(ManifestStrings.ResolveString(-42045466));
            string label = GetLabel();
            // The label is emitted unless it is null or equals one excluded value.
            if (label != ManifestStrings.ResolveString(-42009251) && label != null) visitor.ProcessOperator(label);
            visitor.BeginKey(ManifestStrings.ResolveString(-42070989));
            string alias = GetAlias();
            // A null alias opens a block. A non-null alias is emitted unless it matches either of
            // two excluded values.
            if (alias == null) visitor.BeginBlock();
            if (alias != ManifestStrings.ResolveString(-42011889) && alias != ManifestStrings.ResolveString(-42011899) && alias != null) visitor.ProcessOperator(alias);
            visitor.BeginKey(ManifestStrings.ResolveString(-42011940));
            ArrayElement<GraphicElement> children = GetChildren();
            if (children != null)
            {
                int count = children.Count;
                try
                {
                    // The visitor stays on the Children field only during the loop, and the
                    // finally block detaches it even if a child throws. Null children are skipped.
                    Children.SetVisitor(GetVisitor());
                    for (var i = 0; i < count; i++)
                    {
                        var child = children[i];
                        if (child == null) { continue; }
                        child.Accept(visitor);
                    }
                }
                finally
                {
                    Children.SetVisitor(null);
                }
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42011947));
            var link = GetLink();
            // The link's atom class picks the path. Number and string values are read and
            // discarded, and a name is emitted unless it is null or one of three excluded names.
            // Any non-null link then visits itself.
            if (link != null && link.GetAtom() is NumberAtom) _ = ((NumberAtom)link.GetAtom()).IntValue;
            if (link != null && link.GetAtom() is NameAtom)
            {
                string name = ((NameAtom)link.GetAtom()).Text;
                if (name != ManifestStrings.ResolveString(-42070790) && name != ManifestStrings.ResolveString(-42054987) && name != ManifestStrings.ResolveString(-42071005) && name != null) visitor.ProcessOperator(name);
            }
            if (link != null && link.GetAtom() is StringAtom) _ = ((StringAtom)link.GetAtom()).Text;
            if (link != null && link != null) link.Accept(visitor);
            visitor.BeginKey(ManifestStrings.ResolveString(-42045604));
            var items = GetItemTree();
            if (items != null) items.Accept(visitor);
            visitor.BeginKey(ManifestStrings.ResolveString(-42011845));
            TypedArrayElement contextElement = GetContextElement();
            if (contextElement != null)
            {
                // A context element with no reference closes the current block before it is
                // visited, but only when a visitor is attached to this element.
                if (contextElement.GetReference() == null && GetVisitor() != null) GetVisitor().EndBlock();
                contextElement.Accept(visitor);
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42011870));
            FieldElement3 range = GetRange();
            if (range != null) range.Accept(visitor);
            visitor.BeginKey(ManifestStrings.ResolveString(-42065587));
            ColorSpaceElement2 extent = GetExtent();
            if (extent != null) extent.Accept(visitor);
        }
        catch (Exception ex) { visitor.ReportError(this, ex); }
        finally { SetVisitor(null); visitor.EndElement(this); }
    }
    public TypedArrayElement GetContext()
    {
        return GetBindingElement();
    }
    public string GetLabel()
    {
        return GetStringValue(ManifestStrings.ResolveString(-42045466));
    }
    /// <summary>
    /// SetLabel and SetAlias write the keys that GetLabel and GetAlias read, so a value set here is
    /// the one Accept later compares and emits.
    /// </summary>
    public void SetLabel(string value)
    {
        SetStringValue(ManifestStrings.ResolveString(-42045466), value);
    }
    public string GetAlias()
    {
        return GetStringValue(ManifestStrings.ResolveString(-42070989));
    }
    public void SetAlias(string value)
    {
        SetStringValue(ManifestStrings.ResolveString(-42070989), value);
    }
    public override void ResetElements()
    {
        base.ResetElements();
        // After the base reset, all six sub-element fields are cleared.
        Children = null;
        Link = null;
        Items = null;
        Context = null;
        Range = null;
        Extent = null;
    }
    /// <summary>
    /// Holds two factory delegates in static fields, shared by every instance.
    /// </summary>
    private static class SharedHandlers
    {
        public static Element.ElementFactory DefaultHandler;
        public static Element.ElementFactory FallbackHandler;
    }
}
