/*
 * Wraps a dictionary atom holding one text entry and reports it to a ContentVisitor. GetKeyKind
 * classifies that key as Level0 when the base class leaves it at zero. Accept announces the key
 * and forwards the text unless it is null or one of two excluded resolved strings. Any error goes
 * to ReportError, and the visitor is always cleared and EndElement called.
 */
using System;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed class TextValueElement : Element
{
    public TextValueElement()
    {
    }

    public TextValueElement(Atom atom, IndirectObject document) : this()
    {
        if (!Initialize(atom, document))
        {
            throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
        }
    }

    public TextValueElement(IndirectObject document) : this()
    {
        if (!Initialize(document))
        {
            throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
        }
    }

    public TextValueElement(Element parent, CreateMode mode = CreateMode.Default) : this()
    {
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
        // Fails whenever base initialization fails or the atom is not a DictAtom, which makes the
        // constructors throw ArgumentException.
        return base.Initialize(atom, document) && GetAtom() is DictAtom;
    }

    public override ElementFlags GetKeyKind(string key)
    {
        ElementFlags flags = base.GetKeyKind(key);
        // The base classification wins; only the one text key gets Level0 here, and all other keys
        // return zero.
        if (flags != 0)
        {
            return flags;
        }
        if (key == ManifestStrings.ResolveString(-42020684))
        {
            flags = ElementFlags.Level0;
        }
        return flags;
    }

    public override void Accept(ContentVisitor visitor)
    {
        try
        {
            if (!visitor.BeginElement(this))
            {
                return;
            }
            base.Accept(visitor);
            SetVisitor(visitor);

            visitor.BeginKey(ManifestStrings.ResolveString(-42020684));
            string text = GetText();
            // Null and two resolved values are excluded; any other text, including an empty string
            // unless it matches one of them, is forwarded.
            if (text != ManifestStrings.ResolveString(-42023544)
                && text != ManifestStrings.ResolveString(-42023551)
                && text != null)
            {
                visitor.ProcessOperator(text);
            }
        }
        catch (Exception ex)
        {
            // Exceptions are reported, not propagated; the finally block still runs afterwards.
            visitor.ReportError(this, ex);
        }
        finally
        {
            SetVisitor(null);
            visitor.EndElement(this);
        }
    }

    public string GetText()
    {
        return GetStringValue(ManifestStrings.ResolveString(-42020684));
    }

    public void SetText(string value)
    {
        SetStringValue(ManifestStrings.ResolveString(-42020684), value);
    }

    public override void ResetElements()
    {
        base.ResetElements();
    }
}
