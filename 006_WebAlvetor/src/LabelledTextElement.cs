/*
 * Wraps a dictionary atom holding two string entries and reports them to a ContentVisitor. Both
 * keys are classified as Level10 when the base class gives them no kind. Accept announces each key
 * in order, forwards each value unless it is null or one of the excluded resolved strings, reports
 * any exception through ReportError, and always closes with EndElement.
 */
using System;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed class LabelledTextElement : Element
{
    /// <summary>
    /// No ownership is set here, so a Default-mode element keeps the base class's owning state.
    /// </summary>
    public LabelledTextElement()
    {
    }

    public LabelledTextElement(Atom atom, IndirectObject document) : this()
    {
        if (!Initialize(atom, document))
        {
            throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
        }
    }

    public LabelledTextElement(IndirectObject document) : this()
    {
        if (!Initialize(document))
        {
            throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
        }
    }

    public LabelledTextElement(Element parent, CreateMode mode = CreateMode.Default) : this()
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
        // Initialization succeeds only for a DictAtom, and the type check runs only after the base
        // call succeeds.
        return base.Initialize(atom, document) && GetAtom() is DictAtom;
    }

    public override ElementFlags GetKeyKind(string key)
    {
        ElementFlags flags = base.GetKeyKind(key);
        // Any non-zero base result is returned unchanged. Otherwise both known keys map to Level10
        // and any other key stays zero.
        if (flags != 0)
        {
            return flags;
        }
        if (key == ManifestStrings.ResolveString(-42045466))
        {
            flags = ElementFlags.Level10;
        }
        else if (key == ManifestStrings.ResolveString(-42030441))
        {
            flags = ElementFlags.Level10;
        }
        return flags;
    }

    public override void Accept(ContentVisitor visitor)
    {
        try
        {
            // Returning here still runs finally, so EndElement is always paired with BeginElement.
            if (!visitor.BeginElement(this))
            {
                return;
            }
            base.Accept(visitor);
            SetVisitor(visitor);

            visitor.BeginKey(ManifestStrings.ResolveString(-42045466));
            string first = GetFirstText();
            // The first text is dropped when null or equal to the single excluded resolved value.
            if (first != ManifestStrings.ResolveString(-42022658) && first != null)
            {
                visitor.ProcessOperator(first);
            }

            visitor.BeginKey(ManifestStrings.ResolveString(-42030441));
            string second = GetSecondText();
            // Three resolved values and null are filtered out; every other second text reaches
            // ProcessOperator.
            if (second != ManifestStrings.ResolveString(-42009500)
                && second != ManifestStrings.ResolveString(-42070075)
                && second != ManifestStrings.ResolveString(-42055357)
                && second != null)
            {
                visitor.ProcessOperator(second);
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

    public string GetFirstText()
    {
        return GetStringValue(ManifestStrings.ResolveString(-42045466));
    }

    public void SetFirstText(string value)
    {
        SetStringValue(ManifestStrings.ResolveString(-42045466), value);
    }

    public string GetSecondText()
    {
        return GetStringValue(ManifestStrings.ResolveString(-42030441));
    }

    public void SetSecondText(string value)
    {
        SetStringValue(ManifestStrings.ResolveString(-42030441), value);
    }

    public override void ResetElements()
    {
        // There are no cached child fields, so the base reset is all that runs.
        base.ResetElements();
    }
}
