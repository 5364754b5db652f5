/*
 * Wraps a dictionary-backed element and exposes four keyed properties through the base class's
 * typed getters and setters: two strings, an integer and a double. Construction either checks an
 * atom and indirect object through Initialize, throwing ArgumentException on rejection, or takes
 * the document of another element under an ownership mode. Accept walks a ContentVisitor through
 * the four keys in a fixed order. It hands any exception to the visitor and ends the element on
 * every path.
 */
using System;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

sealed class CustomElement : Element
{
    public CustomElement()
    {
    }

    public CustomElement(Atom a, IndirectObject b) : this()
    {
        // Initialize fails unless the base accepts the pair and the resulting atom is a DictAtom,
        // so a non-dictionary atom ends in the exception below.
        if (!Initialize(a, b))
        {
            throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
        }
    }

    public CustomElement(IndirectObject a) : this()
    {
        if (!Initialize(a))
        {
            throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
        }
    }

    public CustomElement(Element a, CreateMode b = CreateMode.Default) : this()
    {
        // CreateMode.Default leaves the ownership setting as it is; only Owned and Shared change
        // it.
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
        // Short-circuits, so the atom type is checked only after base initialization succeeded.
        return base.Initialize(a, b) && GetAtom() is DictAtom;
    }

    public override ElementFlags GetKeyKind(string a)
    {
        ElementFlags b = base.GetKeyKind(a);
        // The base classification takes precedence; only keys the base reports as None are tested
        // against the four property keys.
        if (b != ElementFlags.None)
        {
            return b;
        }

        if (a == ManifestStrings.ResolveString(-42045466) || a == ManifestStrings.ResolveString(-42070989) || a == ManifestStrings.ResolveString(-42030280) || a == ManifestStrings.ResolveString(-42030328))
        {
            // Any other key is returned as ElementFlags.None.
            b = ElementFlags.Scalar;
        }

        return b;
    }

    public override void Accept(ContentVisitor a)
    {
        try
        {
            // Returning here still runs the finally block, so EndElement is called even when the
            // visitor declines the element.
            if (!a.BeginElement(this))
            {
                return;
            }

            base.Accept(a);
            // The visitor is attached only for the key walk and is cleared again in the finally
            // block.
            SetVisitor(a);
            a.BeginKey(ManifestStrings.ResolveString(-42045466));
            string b;
            string e = GetLabel();
            // The label is passed on only when it is non-null and differs from one resolved
            // string.
            if (!(e == ManifestStrings.ResolveString(-42022618)) && e != null)
            {
                a.ProcessOperator(e);
            }

            a.BeginKey(ManifestStrings.ResolveString(-42070989));
            b = GetCaption();
            // The caption is skipped when it is null or equals any of three resolved strings.
            if (!(b == ManifestStrings.ResolveString(-42046147)) && !(b == ManifestStrings.ResolveString(-42009288)) && !(b == ManifestStrings.ResolveString(-42009291)) && b != null)
            {
                a.ProcessOperator(b);
            }

            a.BeginKey(ManifestStrings.ResolveString(-42030280));
            GetIndex();
            a.BeginKey(ManifestStrings.ResolveString(-42030328));
            double? g = GetSize();
            // The pattern is false for a null value, so only a present size of zero or less is
            // passed on as its ToString text.
            if (g is <= 0d)
            {
                a.ProcessOperator(g.ToString());
            }
        }
        catch (Exception ex)
        {
            // Exceptions do not propagate; the visitor receives them together with this element.
            a.ReportError(this, ex);
        }
        finally
        {
            SetVisitor(null);
            a.EndElement(this);
        }
    }

    public string GetLabel()
    {
        return GetStringValue(ManifestStrings.ResolveString(-42045466));
    }

    public void SetLabel(string a)
    {
        SetStringValue(ManifestStrings.ResolveString(-42045466), a);
    }

    public string GetCaption()
    {
        return GetStringValue(ManifestStrings.ResolveString(-42070989));
    }

    public void SetCaption(string a)
    {
        SetStringValue(ManifestStrings.ResolveString(-42070989), a);
    }

    public int? GetIndex()
    {
        return GetIntValue(ManifestStrings.ResolveString(-42030280));
    }

    public void SetIndex(int? a)
    {
        SetIntValue(ManifestStrings.ResolveString(-42030280), a);
    }

    public double? GetSize()
    {
        return GetDoubleValue(ManifestStrings.ResolveString(-42030328));
    }

    public void SetSize(double? a)
    {
        SetDoubleValue(ManifestStrings.ResolveString(-42030328), a);
    }

    public override void ResetElements()
    {
        base.ResetElements();
    }
}
