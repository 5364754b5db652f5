/*
 * Element backed by a dictionary atom that has four known keys: a name and three child elements.
 * Initialize rejects any atom that is not a DictAtom, and the constructors taking an atom or an
 * indirect object throw ArgumentException when initialization fails. Accept visits the name, then
 * the label, left and right children in that order, and reports exceptions to the visitor instead
 * of letting them propagate. ResetElements clears the three node fields together with the base
 * elements.
 */
using System;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class FormElement3 : Element
{
    public FormElement3()
    {
    }

    public FormElement3(Atom at, IndirectObject indirect)
        : this()
    {
        if (!this.Initialize(at, indirect))
        {
            throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
        }
    }

    public FormElement3(IndirectObject indirectObject)
        : this()
    {
        if (!this.Initialize(indirectObject))
        {
            throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
        }
    }

    /// <summary>
    /// Only SameResolution and SameSize change atom ownership; other modes keep the default. Only
    /// the source's document is taken over, not its entries.
    /// </summary>
    public FormElement3(Element copy, CreateMode copyClass = default)
        : this()
    {
        if (copyClass == CreateMode.SameResolution)
        {
            this.SetOwnsAtom(true);
        }
        if (copyClass == CreateMode.SameSize)
        {
            this.SetOwnsAtom(false);
        }
        this.AttachDocument(copy.GetDocument());
    }

    public override bool Initialize(Atom at, IndirectObject indirect)
    {
        return base.Initialize(at, indirect) && this.GetAtom() is DictAtom;
    }

    /// <summary>
    /// A non-None answer from the base takes precedence. Otherwise the four keys that Accept writes
    /// are Known and every other key is None.
    /// </summary>
    public override ElementFlags GetKeyKind(string tag)
    {
        ElementFlags result = base.GetKeyKind(tag);
        if (result != ElementFlags.None)
        {
            return result;
        }
        string text = tag;
        ElementFlags result2;
        if (!(text == ManifestStrings.ResolveString(-42045466)) && !(text == ManifestStrings.ResolveString(-42018415)) && !(text == ManifestStrings.ResolveString(-42018322)) && !(text == ManifestStrings.ResolveString(-42072899)))
        {
            result2 = ElementFlags.None;
        }
        else
        {
            result2 = ElementFlags.Known;
        }
        return result2;
    }

    /// <summary>
    /// The visitor is attached after base processing and detached in finally. EndElement runs even
    /// when BeginElement returned false or a child threw, so a visitor can receive an end without a
    /// matching accepted begin.
    /// </summary>
    public override void Accept(ContentVisitor garb)
    {
        try
        {
            if (garb.BeginElement(this))
            {
                base.Accept(garb);
                this.SetVisitor(garb);
                // BeginKey is issued for each key even when its value is absent, so the visitor
                // sees all four keys on every accepted visit.
                garb.BeginKey(ManifestStrings.ResolveString(-42045466));
                string text = this.GetName31();
                // A null name, or one equal to a fixed string, produces no operator.
                if (text != null && !(text == ManifestStrings.ResolveString(-42022782)))
                {
                    garb.ProcessOperator(text);
                }
                garb.BeginKey(ManifestStrings.ResolveString(-42018415));
                ChildGroupElement label = this.GetLabel();
                if (label != null)
                {
                    label.Accept(garb);
                }
                garb.BeginKey(ManifestStrings.ResolveString(-42018322));
                NumericOptionsElement left = this.GetLeft();
                if (left != null)
                {
                    left.Accept(garb);
                }
                garb.BeginKey(ManifestStrings.ResolveString(-42072899));
                NumericOptionsElement right = this.GetRight();
                if (right != null)
                {
                    right.Accept(garb);
                }
            }
        }
        catch (Exception ex)
        {
            garb.ReportError(this, ex);
        }
        finally
        {
            this.SetVisitor(null);
            garb.EndElement(this);
        }
    }

    public string GetName31()
    {
        return this.GetStringValue(ManifestStrings.ResolveString(-42045466));
    }

    public void SetName(string value)
    {
        this.SetStringValue(ManifestStrings.ResolveString(-42045466), value);
    }

    public override void ResetElements()
    {
        base.ResetElements();
        this.labelNode = null;
        this.leftNode = null;
        this.rightNode = null;
    }

    protected ChildGroupElement labelNode;

    protected NumericOptionsElement leftNode;

    protected NumericOptionsElement rightNode;
}
