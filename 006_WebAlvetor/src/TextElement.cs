/*
 * Wraps a dictionary atom with a single text entry. CollectKeys and GetKeyKind register that key
 * with Bit0, and Accept announces it, opening a block when the text is missing. The text is passed
 * to ProcessOperator unless it matches one of two excluded values.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed class TextElement : Element
{
    public TextElement()
    {
    }
    public TextElement(Atom a, IndirectObject b)
        : this()
    {
        if (!Initialize(a, b))
        {
            throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
        }
    }
    public TextElement(IndirectObject a)
        : this()
    {
        if (!Initialize(a))
        {
            throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
        }
    }
    public TextElement(Element a, CreateMode b = CreateMode.Default)
        : this()
    {
        if (b == CreateMode.Owned)
        {
            SetOwnsAtom(true);
        }
        if (b == CreateMode.Shared)
        {
            SetOwnsAtom(false);
        }
        AttachDocument(a.GetDocument());
    }
    public override bool Initialize(Atom a, IndirectObject b)
    {
        // Fails when base initialization fails or the held atom is not a DictAtom; the
        // constructors turn that into ArgumentException.
        return base.Initialize(a, b) && GetAtom() is DictAtom;
    }
    internal override void CollectKeys(List<string> a)
    {
        base.CollectKeys(a);
        a.AddRange(new string[1]
        {
            ManifestStrings.ResolveString(-42020565)
        });
    }
    public override ElementFlags GetKeyKind(string a)
    {
        ElementFlags b = base.GetKeyKind(a);
        if (b != 0)
        {
            return b;
        }
        // This one key maps to Bit0 only when the base returned 0 for it.
        if (a == ManifestStrings.ResolveString(-42020565))
        {
            b = ElementFlags.Bit0;
        }
        return b;
    }
    public override void Accept(ContentVisitor a)
    {
        try
        {
            // Declining here still runs the finally block, which clears the visitor and calls
            // EndElement.
            if (!a.BeginElement(this))
            {
                return;
            }
            base.Accept(a);
            SetVisitor(a);
            a.BeginKey(ManifestStrings.ResolveString(-42020565));
            string text = GetText();
            // Missing text opens a block, and the following check skips null, so nothing else is
            // sent.
            if (text == null)
            {
                a.BeginBlock();
            }
            if (!(text == ManifestStrings.ResolveString(-42023544)) && !(text == ManifestStrings.ResolveString(-42023551)) && text != null)
            {
                a.ProcessOperator(text);
            }
        }
        catch (Exception exception)
        {
            // Failures are reported to the visitor instead of being thrown to the caller.
            a.ReportError(this, exception);
        }
        finally
        {
            SetVisitor(null);
            a.EndElement(this);
        }
    }
    public string GetText()
    {
        return GetStringValue(ManifestStrings.ResolveString(-42020565));
    }
    public void SetText(string a)
    {
        SetStringValue(ManifestStrings.ResolveString(-42020565), a);
    }
    public override void ResetElements()
    {
        // No cached children exist here, so only the base reset applies.
        base.ResetElements();
    }
}
