/*
 * Wraps a dictionary atom as an element with one name string and six child entries, and walks them
 * for a ContentVisitor. An instance either binds an existing atom, is created in a document, or
 * joins a parent's document. CollectKeys and GetKeyKind add this class's keys to those of the base
 * class. Accept announces each key with BeginKey in a fixed order, forwards the name and visits
 * every child that is present. It always finishes with SetVisitor(null) and EndElement.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class CompositeElement2 : Element
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected CompositeElement2 Header;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ArrayElement<Element> Children;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected StyleRule Start;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected StyleRule End;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected Element Content;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ArrayElement<SimpleElement3> Attributes;

    public CompositeElement2()
    {
        // Every constructor starts the element owning its atom; only CreateMode.Borrowed in the
        // parent constructor turns this off.
        SetOwnsAtom(true);
    }

    public CompositeElement2(Atom atom, IndirectObject document) : this()
    {
        // Initialize fails for any atom that is not a dictionary, so such input surfaces here as
        // an ArgumentException.
        if (!Initialize(atom, document))
        {
            throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
        }
    }

    public CompositeElement2(IndirectObject document) : this()
    {
        if (!Initialize(document))
        {
            throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
        }
    }

    public CompositeElement2(Element parent, CreateMode mode = CreateMode.Default) : this()
    {
        // Owned and Borrowed set ownership explicitly, while Default keeps the owning state from
        // the parameterless constructor. The parent's document is read unconditionally, so parent
        // must not be null.
        if (mode == CreateMode.Owned)
        {
            SetOwnsAtom(true);
        }
        if (mode == CreateMode.Borrowed)
        {
            SetOwnsAtom(false);
        }
        AttachDocument(parent.GetDocument());
    }

    public override bool Initialize(Atom atom, IndirectObject document)
    {
        // Short-circuits: the atom type is checked only after base initialization succeeds, and
        // any atom other than a DictAtom makes the call return false.
        return base.Initialize(atom, document) && GetAtom() is DictAtom;
    }

    internal override void CollectKeys(List<string> keys)
    {
        // Base keys come first and this class appends four, so inherited keys precede these.
        base.CollectKeys(keys);
        keys.AddRange(new string[]
        {
            ManifestStrings.ResolveString(-42010631),
            ManifestStrings.ResolveString(-42010678),
            ManifestStrings.ResolveString(-42010681),
            ManifestStrings.ResolveString(-42063711)
        });
    }

    public override ElementFlags GetKeyKind(string key)
    {
        ElementFlags flags = base.GetKeyKind(key);
        // A non-zero result from the base class wins. Only keys the base leaves at zero are
        // matched here, and a key outside the seven below still returns zero.
        if (flags != 0)
        {
            return flags;
        }
        if (key == ManifestStrings.ResolveString(-42045466)
            || key == ManifestStrings.ResolveString(-42010631)
            || key == ManifestStrings.ResolveString(-42010678)
            || key == ManifestStrings.ResolveString(-42010681)
            || key == ManifestStrings.ResolveString(-42063711)
            || key == ManifestStrings.ResolveString(-42010669)
            || key == ManifestStrings.ResolveString(-42070951))
        {
            flags = ElementFlags.Level12;
        }
        return flags;
    }

    public override void Accept(ContentVisitor visitor)
    {
        try
        {
            // If the visitor declines, the return still runs the finally block, so EndElement is
            // reported and the visitor slot is cleared.
            if (!visitor.BeginElement(this))
            {
                return;
            }
            base.Accept(visitor);
            SetVisitor(visitor);

            visitor.BeginKey(ManifestStrings.ResolveString(-42045466));
            string name = GetName18();
            // A null name, or one equal to the excluded resolved string, is not forwarded,
            // although its key has already been announced.
            if (name != ManifestStrings.ResolveString(-42011607) && name != null)
            {
                visitor.ProcessOperator(name);
            }

            visitor.BeginKey(ManifestStrings.ResolveString(-42010631));
            CompositeElement2 header = GetHeader();
            if (header == null)
            {
                visitor.BeginBlock();
            }
            if (header != null)
            {
                // Before the walk descends into a header that has no reference, this element's
                // visitor receives EndBlock. A header with a reference is visited directly.
                if (header.GetReference() == null && GetVisitor() != null)
                {
                    GetVisitor().EndBlock();
                }
                header.Accept(visitor);
            }

            visitor.BeginKey(ManifestStrings.ResolveString(-42010678));
            ArrayElement<Element> children = GetChildren();
            if (children != null)
            {
                // The count is read once, so entries added during the visit are not walked, and
                // null entries are skipped.
                int count = children.Count;
                try
                {
                    // The array field holds this element's visitor only for the loop, and finally
                    // resets it even when a child throws.
                    Children.SetVisitor(GetVisitor());
                    for (int i = 0; i < count; i++)
                    {
                        Element child = children[i];
                        if (child != null)
                        {
                            child.Accept(visitor);
                        }
                    }
                }
                finally
                {
                    Children.SetVisitor(null);
                }
            }

            visitor.BeginKey(ManifestStrings.ResolveString(-42010681));
            StyleRule start = GetStart();
            if (start != null)
            {
                if (start.GetReference() == null && GetVisitor() != null)
                {
                    GetVisitor().EndBlock();
                }
                start.Accept(visitor);
            }

            visitor.BeginKey(ManifestStrings.ResolveString(-42063711));
            StyleRule end = GetEnd();
            if (end != null)
            {
                if (end.GetReference() == null && GetVisitor() != null)
                {
                    GetVisitor().EndBlock();
                }
                end.Accept(visitor);
            }

            visitor.BeginKey(ManifestStrings.ResolveString(-42010669));
            Element content = GetContent();
            if (content != null)
            {
                content.Accept(visitor);
            }

            visitor.BeginKey(ManifestStrings.ResolveString(-42070951));
            ArrayElement<SimpleElement3> attributes = GetAttributes();
            if (attributes != null)
            {
                int count = attributes.Count;
                try
                {
                    Attributes.SetVisitor(GetVisitor());
                    for (int i = 0; i < count; i++)
                    {
                        SimpleElement3 attribute = attributes[i];
                        if (attribute != null)
                        {
                            attribute.Accept(visitor);
                        }
                    }
                }
                finally
                {
                    Attributes.SetVisitor(null);
                }
            }
        }
        catch (Exception ex)
        {
            // Exceptions from children or the visitor go to ReportError instead of propagating,
            // and the rest of this element's walk is skipped.
            visitor.ReportError(this, ex);
        }
        finally
        {
            // Runs on success, refusal and error alike, so no visitor stays attached once Accept
            // returns.
            SetVisitor(null);
            visitor.EndElement(this);
        }
    }

    public string GetName18()
    {
        return GetStringValue(ManifestStrings.ResolveString(-42045466));
    }

    public void SetName(string value)
    {
        SetStringValue(ManifestStrings.ResolveString(-42045466), value);
    }

    public override void ResetElements()
    {
        base.ResetElements();
        // After the base reset every cached child field is cleared; the name lives only as a
        // string entry.
        Header = null;
        Children = null;
        Start = null;
        End = null;
        Content = null;
        Attributes = null;
    }

    private static class Descriptors
    {
        public static ElementFactory PrimaryDescriptor;
        public static ElementFactory SecondaryDescriptor;
    }
}
