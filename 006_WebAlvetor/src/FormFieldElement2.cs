/*
 * Wraps a dictionary atom as a form-field element. Its entries are read and written as strings, as
 * nullable doubles, or as a lazily built owner element, each under a key resolved from
 * ManifestStrings. GetKeyKind tells which keys this type recognizes, and CollectKeys adds three of
 * them to the base list. Accept feeds each entry to a ContentVisitor in a fixed order and skips
 * values that match listed exclusions. The owner element is cached in ownerElement and cleared by
 * ResetElements, so the entry is reread on next access.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class FormFieldElement2 : Element
{
    /// <summary>
    /// Cache for GetOwnerElement; null means not yet resolved, or the referenced value was neither
    /// a number nor a name.
    /// </summary>
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    protected Element ownerElement;

    public FormFieldElement2()
    {
    }

    public FormFieldElement2(Atom atom, IndirectObject owner)
        : this()
    {
        // Throws unless base initialization succeeds and the atom is a DictAtom.
        if (!Initialize(atom, owner))
            throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
    }

    public FormFieldElement2(IndirectObject owner)
        : this()
    {
        if (!Initialize(owner))
            throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
    }

    /// <summary>
    /// Clone gives the new element its own atom, Link shares it, and Default keeps the ownership
    /// set by the base constructor; the source element's document is attached either way.
    /// </summary>
    public FormFieldElement2(Element element, CreateMode mode = CreateMode.Default)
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

    internal override void CollectKeys(List<string> keys)
    {
        base.CollectKeys(keys);
        // Three of the recognized keys are appended after the base class's keys.
        keys.AddRange(new string[3] { ManifestStrings.ResolveString(-42070989), ManifestStrings.ResolveString(-42059125), ManifestStrings.ResolveString(-42019676) });
    }

    public override ElementFlags GetKeyKind(string key)
    {
        // A non-zero base result takes precedence; this type only classifies keys the base leaves
        // unset.
        ElementFlags result = base.GetKeyKind(key);
        if (result != 0)
            return result;
        if (key != null)
        {
            // Dispatching on length, then on first character, compares each resolved key string
            // only against keys of matching shape; a null key stays unclassified.
            switch (key.Length)
            {
                case 1:
                    // The single-character keys F and N are recognized without any string lookup.
                    if (key[0] == 'F' || key[0] == 'N')
                        result = ElementFlags.Known;
                    break;
                case 2:
                    switch (key[0])
                    {
                        case 'C':
                            if (key == ManifestStrings.ResolveString(-42045578))
                                result = ElementFlags.Known;
                            break;
                        // Of the two-character keys starting with O, one is Known and the other
                        // Inherited.
                        case 'O':
                            if (key == ManifestStrings.ResolveString(-42019662))
                                result = ElementFlags.Known;
                            else if (key == ManifestStrings.ResolveString(-42019701))
                                result = ElementFlags.Inherited;
                            break;
                        case 'P':
                            if (key == ManifestStrings.ResolveString(-42071824))
                                result = ElementFlags.Known;
                            break;
                    }

                    break;
                case 3:
                    if (key == ManifestStrings.ResolveString(-42019676))
                        result = ElementFlags.Known;
                    break;
                case 7:
                    if (key == ManifestStrings.ResolveString(-42070989))
                        result = ElementFlags.Known;
                    break;
            }
        }

        return result;
    }

    public override void Accept(ContentVisitor visitor)
    {
        try
        {
            // A false return skips the body, but the finally block still clears the visitor and
            // calls EndElement, so begin and end stay paired.
            if (!visitor.BeginElement(this))
                return;
            base.Accept(visitor);
            SetVisitor(visitor);
            {
                visitor.BeginKey(ManifestStrings.ResolveString(-42070989));
                string text = GetFieldName();
                // A missing field name opens a block on the visitor before the value checks.
                if (text == null)
                    visitor.BeginBlock();

                // A value equal to either listed string is not passed on; any other non-null value
                // goes to ProcessOperator.
                if (!(text == ManifestStrings.ResolveString(-42070639)) && !(text == ManifestStrings.ResolveString(-42071027)))
                    if (text != null)
                        visitor.ProcessOperator(text);
                visitor.BeginKey(ManifestStrings.ResolveString(-42045578));
                string text2 = GetValueKey();

                if (!(text2 == ManifestStrings.ResolveString(-42019712)) && !(text2 == ManifestStrings.ResolveString(-42019682)) && !(text2 == ManifestStrings.ResolveString(-42019692)) && text2 != null)
                    visitor.ProcessOperator(text2);
                visitor.BeginKey(ManifestStrings.ResolveString(-42070790));
                GetOffsetX();
                visitor.BeginKey(ManifestStrings.ResolveString(-42059125));
                double? offsetY = GetOffsetY();

                // A nullable comparison is false for null, so only a present value of zero or
                // below is forwarded, for example -2 as the text -2.
                if (offsetY <= 0.0)
                    visitor.ProcessOperator(offsetY.ToString());
                visitor.BeginKey(ManifestStrings.ResolveString(-42019676));
                GetPadding();
                visitor.BeginKey(ManifestStrings.ResolveString(-42071824));
                // The owner value is forwarded as a number when it is not positive, or as a name
                // when it matches none of the four listed names.
                Element element = GetOwnerElement();

                if (element != null && element.GetAtom() is NumberAtom number)
                {
                    double? value = number.RealValue;

                    if (value <= 0.0)
                        visitor.ProcessOperator(value.ToString());
                }

                if (element != null && element.GetAtom() is NameAtom name)
                {
                    string nameText = name.Text;

                    if (!(nameText == ManifestStrings.ResolveString(-42046352)) && !(nameText == ManifestStrings.ResolveString(-42072751)) && !(nameText == ManifestStrings.ResolveString(-42019614)) && !(nameText == ManifestStrings.ResolveString(-42019592)) && nameText != null)
                        visitor.ProcessOperator(nameText);
                }

                visitor.BeginKey(ManifestStrings.ResolveString(-42019662));
                double? margin = GetMargin();

                if (margin <= 0.0)
                    visitor.ProcessOperator(margin.ToString());
                visitor.BeginKey(ManifestStrings.ResolveString(-42019701));
                string text3 = GetTag();

                // The tag is checked against the same four exclusions as the owner name plus one
                // more.
                if (!(text3 == ManifestStrings.ResolveString(-42046352)) && !(text3 == ManifestStrings.ResolveString(-42072751)) && !(text3 == ManifestStrings.ResolveString(-42019614)) && !(text3 == ManifestStrings.ResolveString(-42019592)) && !(text3 == ManifestStrings.ResolveString(-42019594)))
                    if (text3 != null)
                        visitor.ProcessOperator(text3);
            }
        }
        catch (Exception ex)
        {
            // Any failure during the walk is reported to the visitor rather than rethrown.
            visitor.ReportError(this, ex);
        }
        finally
        {
            SetVisitor(null);
            visitor.EndElement(this);
        }
    }

    public string GetFieldName()
    {
        return GetStringValue(ManifestStrings.ResolveString(-42070989));
    }

    public void SetFieldName(string value)
    {
        SetStringValue(ManifestStrings.ResolveString(-42070989), value);
    }

    public string GetValueKey()
    {
        return GetStringValue(ManifestStrings.ResolveString(-42045578));
    }

    public void SetValueKey(string value)
    {
        SetStringValue(ManifestStrings.ResolveString(-42045578), value);
    }

    public double? GetOffsetX()
    {
        return GetDoubleValue(ManifestStrings.ResolveString(-42070790));
    }

    public void SetOffsetX(double? value)
    {
        SetDoubleValue(ManifestStrings.ResolveString(-42070790), value);
    }

    public double? GetOffsetY()
    {
        return GetDoubleValue(ManifestStrings.ResolveString(-42059125));
    }

    public void SetOffsetY(double? value)
    {
        SetDoubleValue(ManifestStrings.ResolveString(-42059125), value);
    }

    public double? GetPadding()
    {
        return GetDoubleValue(ManifestStrings.ResolveString(-42019676));
    }

    public void SetPadding(double? value)
    {
        SetDoubleValue(ManifestStrings.ResolveString(-42019676), value);
    }

    /// <summary>
    /// On the first call the owner entry is resolved through the document. The unresolved
    /// reference, not the resolved atom, is then wrapped in a new Element, and later calls return
    /// the cached instance.
    /// </summary>
    public Element GetOwnerElement()
    {
        if (ownerElement == null)
        {
            Atom reference = GetDictionary()[ManifestStrings.ResolveString(-42071824)];
            Atom resolved = GetDocument().ResolveAtom(reference);

            // Only numbers and names produce an element; any other resolved type, or null, leaves
            // the cache empty, so the lookup repeats on the next call.
            if (resolved != null)
                if (resolved is NumberAtom)
                    ownerElement = new Element(reference, GetDocument());
                else if (resolved is NameAtom)
                    ownerElement = new Element(reference, GetDocument());
        }

        return ownerElement;
    }

    public double? GetMargin()
    {
        return GetDoubleValue(ManifestStrings.ResolveString(-42019662));
    }

    public void SetMargin(double? value)
    {
        SetDoubleValue(ManifestStrings.ResolveString(-42019662), value);
    }

    public string GetTag()
    {
        return GetStringValue(ManifestStrings.ResolveString(-42019701));
    }

    public void SetTag(string value)
    {
        SetStringValue(ManifestStrings.ResolveString(-42019701), value);
    }

    public override void ResetElements()
    {
        base.ResetElements();
        // Dropping the cached owner forces GetOwnerElement to resolve the dictionary entry again.
        ownerElement = null;
    }

    private static class ElementCache
    {
        public static Element.ElementFactory Handler;
    }
}
