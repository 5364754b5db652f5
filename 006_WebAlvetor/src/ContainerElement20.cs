/*
 * Wraps a dictionary-backed element that holds an identifier string and three child parts: two of
 * type PdfAuxObject14 and one FrameElement2. Its four keys are classified as Version20 when the
 * base class gives them no kind. Accept reports the identifier, then passes the visitor to each
 * child that is present, in the fixed order left, right, tail, entering each key with BeginKey
 * first. ControlElement visits an instance of this class as its settings child.
 */
using System;
using WebAlvetor.IG.Elements;
using WebAlvetor.IG.Atoms;
using System.Diagnostics;

internal sealed partial class ContainerElement20 : Element
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected PdfAuxObject14 LeftPart;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected PdfAuxObject14 RightPart;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected FrameElement2 TailPart;

    public ContainerElement20()
    {
    }
    
    /// <summary>
    /// Throws ArgumentException when Initialize rejects the atom, for instance when it is not a
    /// DictAtom.
    /// </summary>
    public ContainerElement20(Atom atom, IndirectObject document) : this()
    {
        if (!Initialize(atom, document))
        {
            throw new System.ArgumentException(ManifestStrings.ResolveString(-42071591));
        }
    }

    public ContainerElement20(IndirectObject document) : this()
    {
        if (!Initialize(document))
        {
            throw new System.ArgumentException(ManifestStrings.ResolveString(-42070523));
        }
    }

    /// <summary>
    /// Owned and Borrowed set atom ownership explicitly, and any other mode leaves ownership as the
    /// parameterless constructor left it. Only the source element's document is taken over.
    /// </summary>
    public ContainerElement20(Element element, CreateMode mode = default) : this()
    {
        switch (mode)
        {
            case CreateMode.Owned:
                SetOwnsAtom(true);
                break;
            case CreateMode.Borrowed:
                SetOwnsAtom(false);
                break;
        }
        AttachDocument(element.GetDocument());
    }

    public override bool Initialize(Atom atom, IndirectObject document)
    {
        // Fails when the base load fails or when the loaded atom is not a DictAtom. Because of the
        // short-circuit, GetAtom is not tested after a failed base load.
        if (!(base.Initialize(atom, document) && GetAtom() is DictAtom))
        {
            return false;
        }

        return true;
    }

    public override ElementFlags GetKeyKind(string key)
    {
        var kind = base.GetKeyKind(key);
        // A nonzero kind from the base wins, and a key not listed below returns 0.
        if (kind != 0)
        {
            return kind;
        }

        if (key == ManifestStrings.ResolveString(-42045466)
            || key == ManifestStrings.ResolveString(-42065499)
            || key == ManifestStrings.ResolveString(-42065487)
            || key == ManifestStrings.ResolveString(-42067436))
        {
            kind = ElementFlags.Version20;
        }

        return kind;
    }

    public override void Accept(ContentVisitor visitor)
    {
        try
        {
            // Declining in BeginElement skips the whole walk, but the finally block still clears
            // the visitor and calls EndElement, so each BeginElement call here is followed by
            // EndElement.
            if (!visitor.BeginElement(this))
            {
                return;
            }

            base.Accept(visitor);
            SetVisitor(visitor);
            visitor.BeginKey(ManifestStrings.ResolveString(-42045466));
            string identifier = GetIdentifier();
            // The identifier reaches ProcessOperator only when it is non-null and differs from one
            // resolved string.
            if (identifier != ManifestStrings.ResolveString(-42022826) && (identifier != null))
            {
                visitor.ProcessOperator(identifier);
            }

            visitor.BeginKey(ManifestStrings.ResolveString(-42065499));
            PdfAuxObject14 left = GetLeftPart();
            if (left != null)
            {
                left.Accept(visitor);
            }

            visitor.BeginKey(ManifestStrings.ResolveString(-42065487));
            PdfAuxObject14 right = GetRightPart();
            if (right != null)
            {
                right.Accept(visitor);
            }

            visitor.BeginKey(ManifestStrings.ResolveString(-42067436));
            FrameElement2 tail = GetTailPart();
            if (tail != null)
            {
                tail.Accept(visitor);
            }

            return;
        }
        catch (Exception ex)
        {
            // An exception from any step, including a child's Accept, is reported here instead of
            // propagating, and the remaining keys are skipped.
            visitor.ReportError(this, ex);
            return;
        }
        finally
        {
            SetVisitor(null);
            visitor.EndElement(this);
        }
    }

    public string GetIdentifier()
    {
        return GetStringValue(ManifestStrings.ResolveString(-42045466));
    }

    public void SetIdentifier(string value)
    {
        SetStringValue(ManifestStrings.ResolveString(-42045466), value);
    }

    public override void ResetElements()
    {
        base.ResetElements();
        // Drops the three child references after the base reset.
        LeftPart = null;
        RightPart = null;
        TailPart = null;
    }
}
