/*
 * Wraps a dictionary atom as a document element with one string entry, the caption, which
 * GetCaption and SetCaption read and write and GetKeyKind reports as known. Accept walks the
 * element for a ContentVisitor. It visits the base content first, then the caption key and its
 * value. Any exception goes to the visitor, and the finally block always closes the visitor.
 */
using System;
using WebAlvetor.IG.Elements;
using WebAlvetor.IG.Atoms;

internal class CaptionElement2 : Element
{
    public CaptionElement2()
    {
    }

    public CaptionElement2(Atom atom, IndirectObject owner)
        : this()
    {
        // Initialize fails, so the constructor throws, unless the base setup succeeds and the atom
        // is a DictAtom.
        if (!Initialize(atom, owner))
            throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
    }

    public CaptionElement2(IndirectObject owner)
        : this()
    {
        if (!Initialize(owner))
            throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
    }

    /// <summary>
    /// Clone makes the new element own its atom, Link makes it share it, and Default keeps the
    /// ownership set by the base constructor.
    /// </summary>
    public CaptionElement2(Element element, CreateMode mode = CreateMode.Default)
        : this()
    {
        if (mode == CreateMode.Clone)
            SetOwnsAtom(true);
        if (mode == CreateMode.Link)
            SetOwnsAtom(false);
        AttachDocument(element.GetDocument());
    }

    public override bool Initialize(Atom atom, IndirectObject owner)
    {
        return base.Initialize(atom, owner) && GetAtom() is DictAtom;
    }

    public override ElementFlags GetKeyKind(string key)
    {
        ElementFlags result = base.GetKeyKind(key);
        // A non-zero base classification wins, so only keys the base leaves unset are checked
        // against the caption key.
        if (result != 0)
            return result;
        if (key == ManifestStrings.ResolveString(-42045466))
            result = ElementFlags.Known;
        return result;
    }

    public override void Accept(ContentVisitor visitor)
    {
        try
        {
            if (!visitor.BeginElement(this))
                return;
            base.Accept(visitor);
            SetVisitor(visitor);
            {
                visitor.BeginKey(ManifestStrings.ResolveString(-42045466));
                string text = GetCaption();
                if (!(text == ManifestStrings.ResolveString(-42067327)) && text != null)
                    visitor.ProcessOperator(text);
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

    public string GetCaption()
    {
        return GetStringValue(ManifestStrings.ResolveString(-42045466));
    }

    public void SetCaption(string value)
    {
        SetStringValue(ManifestStrings.ResolveString(-42045466), value);
    }

    public override void ResetElements()
    {
        base.ResetElements();
    }
}
