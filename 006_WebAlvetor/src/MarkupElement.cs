/*
 * Element that wraps a dictionary atom and exposes one string-valued key, read and written by
 * GetSourceText and SetSourceText. CollectKeys and GetKeyKind add that key on top of what the base
 * Element reports, and Accept walks it for a ContentVisitor. Initialize succeeds only when base
 * initialization succeeds and the atom is a DictAtom. The atom-based constructors throw
 * ArgumentException when initialization fails.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ImageGlue.Internal;

sealed class MarkupElement : WebAlvetor.IG.Elements.Element
{
    public MarkupElement()
    {
    }

    public MarkupElement(WebAlvetor.IG.Atoms.Atom atom, IndirectObject owner) : this()
    {
        if (!Initialize(atom, owner))
        {
            throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
        }
    }

    public MarkupElement(IndirectObject owner) : this()
    {
        if (!Initialize(owner))
        {
            throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
        }
    }

    /// <summary>
    /// CreateMode.Owned and CreateMode.Shared set atom ownership explicitly, while None leaves
    /// whatever the default constructor set; the element is then attached to the source element's
    /// document.
    /// </summary>
    public MarkupElement(WebAlvetor.IG.Elements.Element source, CreateMode mode = CreateMode.None) : this()
    {
        if (mode == CreateMode.Owned)
        {
            this.SetOwnsAtom(true);
        }
        if (mode == CreateMode.Shared)
        {
            this.SetOwnsAtom(false);
        }
        this.AttachDocument(source.GetDocument());
    }

    public override bool Initialize(WebAlvetor.IG.Atoms.Atom atom, IndirectObject owner)
    {
        return base.Initialize(atom, owner) && this.GetAtom() is DictAtom;
    }

    internal override void CollectKeys(List<string> keys)
    {
        base.CollectKeys(keys);
        keys.AddRange(new string[]
        {
                ManifestStrings.ResolveString(-42070989)
        });
    }

    /// <summary>
    /// The base classification wins. Only when the base returns None is this element's own key
    /// reported as Simple; any other key stays None.
    /// </summary>
    public override ElementFlags GetKeyKind(string key)
    {
        ElementFlags kind = base.GetKeyKind(key);
        if (kind != ElementFlags.None)
        {
            return kind;
        }
        if (key == ManifestStrings.ResolveString(-42070989))
        {
            kind = ElementFlags.Simple;
        }
        return kind;
    }

    /// <summary>
    /// Returning early when BeginElement declines still runs the finally block, so EndElement
    /// follows every BeginElement and the visitor is always detached. Exceptions inside are passed
    /// to visitor.ReportError instead of propagating.
    /// </summary>
    public override void Accept(ContentVisitor visitor)
    {
        try
        {
            if (!visitor.BeginElement(this))
            {
                return;
            }
            base.Accept(visitor);
            this.SetVisitor(visitor);
            visitor.BeginKey(ManifestStrings.ResolveString(-42070989));
            string text = this.GetSourceText();
            // A missing value opens a block. A value equal to any of four resolved strings
            // produces no operator, and any other non-null value is emitted.
            if (text == null)
            {
                visitor.BeginBlock();
            }
            if (text != ManifestStrings.ResolveString(-42020630) && text != ManifestStrings.ResolveString(-42020637) && text != ManifestStrings.ResolveString(-42070764) && text != ManifestStrings.ResolveString(-42054987) && text != null)
            {
                visitor.ProcessOperator(text);
            }
        }
        catch (Exception ex)
        {
            visitor.ReportError(this, ex);
        }
        finally
        {
            this.SetVisitor(null!);
            visitor.EndElement(this);
        }
    }

    public string GetSourceText()
    {
        return this.GetStringValue(ManifestStrings.ResolveString(-42070989));
    }

    public void SetSourceText(string value)
    {
        this.SetStringValue(ManifestStrings.ResolveString(-42070989), value);
    }

    public override void ResetElements()
    {
        base.ResetElements();
    }
}
