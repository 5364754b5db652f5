/*
 * Wraps a dictionary atom as a typed element with an entries array, a target that must resolve to
 * a name or a string, and a nodes array, and walks those keys for a ContentVisitor. Instances
 * built from an atom go through Initialize, which runs the base initialization and then rejects
 * any atom that is not a DictAtom. Accept opens each key in turn and lends the visitor to an array
 * holder only while that array's items are visited. ResolveTarget caches its wrapper in Target,
 * and ResetElements clears every cached child.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class BindingElement : Element
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ArrayElement<StyleRule> Entries;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected Element Target;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ArrayElement<ColorSpaceElement2> Nodes;

    public BindingElement()
    {
    }

    public BindingElement(Atom atom, IndirectObject document) : this()
    {
        // Throws ArgumentException when Initialize returns false, for example when the atom is not
        // a dictionary.
        if (!Initialize(atom, document))
        {
            throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
        }
    }

    public BindingElement(IndirectObject document) : this()
    {
        if (!Initialize(document))
        {
            throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
        }
    }

    public BindingElement(Element element, CreateMode mode = CreateMode.Default) : this()
    {
        // Own and Share set ownership explicitly; Default leaves it as the parameterless
        // constructor left it, which here sets nothing. Only the document of element is attached.
        if (mode == CreateMode.Own) SetOwnsAtom(true);
        if (mode == CreateMode.Share) SetOwnsAtom(false);
        AttachDocument(element.GetDocument());
    }

    public override bool Initialize(Atom atom, IndirectObject document)
    {
        return base.Initialize(atom, document) && GetAtom() is DictAtom;
    }

    internal override void CollectKeys(List<string> keys)
    {
        base.CollectKeys(keys);
        keys.AddRange(new string[] {
            ManifestStrings.ResolveString(-42074039),
            ManifestStrings.ResolveString(-42030871)
        });
    }

    /// <summary>
    /// A classification from the base class wins. Otherwise three keys are marked Known, and every
    /// other key stays None.
    /// </summary>
    public override ElementFlags GetKeyKind(string key)
    {
        ElementFlags kind = base.GetKeyKind(key);
        if (kind != ElementFlags.None) return kind;
        if (key == ManifestStrings.ResolveString(-42074039)
            || key == ManifestStrings.ResolveString(-42030871)
            || key == ManifestStrings.ResolveString(-42065587))
        {
            kind = ElementFlags.Known;
        }
        return kind;
    }

    public override void Accept(ContentVisitor visitor)
    {
        // An exception from any child is reported against this element instead of propagating. The
        // finally block still clears the visitor and calls EndElement, including on the early
        // return when BeginElement declines.
        try
        {
            if (!visitor.BeginElement(this))
                return;
            base.Accept(visitor);
            SetVisitor(visitor);

            visitor.BeginKey(ManifestStrings.ResolveString(-42074039));
            ArrayElement<StyleRule> entries = GetEntries();
            // A missing entries array opens an empty block for the key, and no items are visited.
            if (entries == null)
            {
                visitor.BeginBlock();
            }
            else
            {
                int count = entries.Count;
                // The holder carries the visitor only during the loop, and finally clears it even
                // if an entry throws. Null entries are skipped.
                try
                {
                    Entries.SetVisitor(GetVisitor());
                    for (int index = 0; index < count; index++)
                    {
                        StyleRule entry = entries[index];
                        if (entry != null) entry.Accept(visitor);
                    }
                }
                finally
                {
                    Entries.SetVisitor(null);
                }
            }

            visitor.BeginKey(ManifestStrings.ResolveString(-42030871));
            Element target = ResolveTarget();
            if (target != null && target.GetAtom() is NameAtom name)
                _ = name.Text;
            if (target != null && target.GetAtom() is StringAtom text)
                _ = text.Text;

            visitor.BeginKey(ManifestStrings.ResolveString(-42065587));
            ArrayElement<ColorSpaceElement2> nodes = GetNodes();
            if (nodes != null)
            {
                int count = nodes.Count;
                try
                {
                    Nodes.SetVisitor(GetVisitor());
                    for (int index = 0; index < count; index++)
                    {
                        ColorSpaceElement2 node = nodes[index];
                        if (node != null) node.Accept(visitor);
                    }
                }
                finally
                {
                    Nodes.SetVisitor(null);
                }
            }
        }
        catch (Exception ex)
        {
            visitor.ReportError(this, ex);
        }
        finally
        {
            SetVisitor(null);
            visitor.EndElement(this);
        }
    }

    public Element ResolveTarget()
    {
        // Target is built lazily and cached. The stored atom is resolved through the document only
        // to check its kind, and the new Element wraps the original, unresolved atom. When the
        // resolved value is neither a name nor a string, Target stays null and the lookup repeats
        // on every call.
        if (Target == null)
        {
            Atom atom = GetDictionary()[ManifestStrings.ResolveString(-42030871)];
            Atom resolved = GetDocument().ResolveAtom(atom);
            if (resolved is NameAtom || resolved is StringAtom)
            {
                Target = new Element(atom, GetDocument());
            }
        }
        return Target;
    }

    public override void ResetElements()
    {
        // Clearing the cached children after the base reset drops every wrapper this class holds.
        base.ResetElements();
        Entries = null;
        Target = null;
        Nodes = null;
    }

    private static class DelegateCache
    {
        public static Element.ElementFactory ReadHandler;
        public static Element.ElementFactory WriteHandler;
    }
}
