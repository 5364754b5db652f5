/*
 * Wraps a dictionary atom as an element whose two child elements sit under two string keys, and
 * walks those children for a content visitor. The atom-based constructors run Initialize and throw
 * ArgumentException when it fails, including when the atom is not a DictAtom. The element-based
 * constructor only sets atom ownership and attaches the other element's document. Accept reports
 * the first key and its child, then the second key and its child.
 */
using System;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class AlignedElement : Element
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected Element FirstChild;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected Element SecondChild;

    public AlignedElement()
    {
    }

    public AlignedElement(Atom atom, IndirectObject obj) : this()
    {
        if (!Initialize(atom, obj))
        {
            throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
        }
    }

    public AlignedElement(IndirectObject obj) : this()
    {
        if (!Initialize(obj))
        {
            throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
        }
    }

    public AlignedElement(Element element, CreateMode mode = CreateMode.Default) : this()
    {
        // Default leaves ownership as it is; only Owned and Borrowed call SetOwnsAtom.
        if (mode == CreateMode.Owned)
        {
            SetOwnsAtom(true);
        }
        if (mode == CreateMode.Borrowed)
        {
            SetOwnsAtom(false);
        }
        AttachDocument(element.GetDocument());
    }

    public override bool Initialize(Atom atom, IndirectObject obj)
    {
        // The base call runs first, so the type check reads the atom it has just stored, and a
        // non-dictionary atom makes the result false.
        return base.Initialize(atom, obj) && GetAtom() is DictAtom;
    }

    public override ElementFlags GetKeyKind(string key)
    {
        // Keys the base class already classifies keep its flags; only the two child keys are added
        // as element keys, and any other key yields None.
        ElementFlags flags = base.GetKeyKind(key);
        if (flags != ElementFlags.None)
        {
            return flags;
        }
        if (key == ManifestStrings.ResolveString(-42045504) || key == ManifestStrings.ResolveString(-42070798))
        {
            flags = ElementFlags.Element;
        }
        return flags;
    }

    public override void Accept(ContentVisitor visitor)
    {
        try
        {
            // Returning here still runs the finally block, so EndElement is called even when
            // BeginElement declined the element.
            if (!visitor.BeginElement(this))
            {
                return;
            }
            base.Accept(visitor);
            // The visitor is set only for the traversal, and the finally block clears it again,
            // also after an error.
            SetVisitor(visitor);
            visitor.BeginKey(ManifestStrings.ResolveString(-42045504));
            Element first = GetFirstChild();
            if (first != null)
            {
                first.Accept(visitor);
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42070798));
            Element second = GetSecondChild();
            if (second != null)
            {
                second.Accept(visitor);
            }
        }
        catch (Exception ex)
        {
            // An exception from any step or child goes to the visitor instead of propagating, so
            // the remaining steps are skipped but EndElement still runs.
            visitor.ReportError(this, ex);
        }
        finally
        {
            SetVisitor(null);
            visitor.EndElement(this);
        }
    }

    public override void ResetElements()
    {
        base.ResetElements();
        FirstChild = null;
        SecondChild = null;
    }
}
