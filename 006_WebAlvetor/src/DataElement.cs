using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class DataElement : MetadataElement
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<double> ValuesX;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<double> ValuesY;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<double> Offsets;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<double> Weights;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<double> Bounds;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<double> Ratios;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected TextElement6 Nested;

    public DataElement()
    {
    }

    /// <summary>
    /// Throws when the atom and indirect object cannot be loaded, so a constructed instance always
    /// holds loaded data.
    /// </summary>
    public DataElement(Atom a, IndirectObject b)
        : this()
    {
        if (!Initialize(a, b))
        {
            throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
        }
    }

    public DataElement(IndirectObject a)
        : this()
    {
        if (!Initialize(a))
        {
            throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
        }
    }

    /// <summary>
    /// Only Owned and Borrowed change atom ownership; any other mode keeps the default, and the
    /// document is always taken from the given element.
    /// </summary>
    public DataElement(Element a, CreateMode b = default(CreateMode))
        : this()
    {
        if (b == CreateMode.Owned)
        {
            SetOwnsAtom(true);
        }
        if (b == CreateMode.Borrowed)
        {
            SetOwnsAtom(false);
        }
        AttachDocument(a.GetDocument());
    }

    /// <summary>
    /// Adds this element's eight keys after the base class keys, so callers see base entries first.
    /// </summary>
    internal override void CollectKeys(List<string> a)
    {
        base.CollectKeys(a);
        a.AddRange(new string[8]
        {
            ManifestStrings.ResolveString(-42070989),
            ManifestStrings.ResolveString(-42070976),
            ManifestStrings.ResolveString(-42009505),
            ManifestStrings.ResolveString(-42009427),
            ManifestStrings.ResolveString(-42070712),
            ManifestStrings.ResolveString(-42009464),
            ManifestStrings.ResolveString(-42073366),
            ManifestStrings.ResolveString(-42070981)
        });
    }

    /// <summary>
    /// A non-zero result from the base class wins; otherwise only the key lengths 1, 2, 4 and 7 can
    /// be recognised, and anything else returns the base result unchanged.
    /// </summary>
    public override ElementFlags GetKeyKind(string a)
    {
        ElementFlags result = base.GetKeyKind(a);
        if (result != 0)
        {
            return result;
        }
        if (a == null)
        {
            return result;
        }
        bool known = false;
        switch (a.Length)
        {
            case 2:
                // Two-character keys are told apart by their second character first, so a key is
                // compared against at most two strings.
                switch (a[1])
                {
                    case '1':
                        known = a == ManifestStrings.ResolveString(-42009505) || a == ManifestStrings.ResolveString(-42009471);
                        break;
                    case '2':
                        known = a == ManifestStrings.ResolveString(-42009427) || a == ManifestStrings.ResolveString(-42009442);
                        break;
                    case 'P':
                        known = a == ManifestStrings.ResolveString(-42070976) || a == ManifestStrings.ResolveString(-42070712);
                        break;
                    case 'S':
                        known = a == ManifestStrings.ResolveString(-42009449);
                        break;
                    case 'T':
                        known = a == ManifestStrings.ResolveString(-42009364);
                        break;
                    case 'Y':
                        known = a == ManifestStrings.ResolveString(-42009464);
                        break;
                }
                break;
            case 1:
                // Every single-character key starting with C, P, S, U or V counts as known,
                // whatever its entry holds.
                switch (a[0])
                {
                    case 'C':
                    case 'P':
                    case 'S':
                    case 'U':
                    case 'V':
                        known = true;
                        break;
                }
                break;
            case 4:
                known = a == ManifestStrings.ResolveString(-42045466);
                break;
            case 7:
                known = a == ManifestStrings.ResolveString(-42070989);
                break;
        }
        if (known)
        {
            result = ElementFlags.Known;
        }
        return result;
    }

    /// <summary>
    /// Visits each entry in a fixed order; any exception is reported to the visitor instead of
    /// thrown, and the finally block always clears the visitor and ends the element.
    /// </summary>
    public override void Accept(ContentVisitor a)
    {
        try
        {
            // If the visitor declines the element, nothing is visited, but the finally block still
            // runs EndElement.
            if (!a.BeginElement(this))
            {
                return;
            }
            base.Accept(a);
            SetVisitor(a);
            a.BeginKey(ManifestStrings.ResolveString(-42045466));
            string text = GetLabel();
            // A null label and the one excluded label value are both skipped.
            if (text != ManifestStrings.ResolveString(-42009358) && text != null)
            {
                a.ProcessOperator(text);
            }
            a.BeginKey(ManifestStrings.ResolveString(-42070989));
            string text2 = GetCaption();
            // A missing caption opens a block but still falls through to the check below, which
            // skips null.
            if (text2 == null)
            {
                a.BeginBlock();
            }
            if (text2 != ManifestStrings.ResolveString(-42012067) && text2 != null)
            {
                a.ProcessOperator(text2);
            }
            a.BeginKey(ManifestStrings.ResolveString(-42070976));
            IList<double> list = GetValuesX();
            if (list == null)
            {
                a.BeginBlock();
            }
            if (list != null)
            {
                int count = list.Count;
                // The array element gets the visitor only while it is read; finally clears it even
                // when reading throws.
                try
                {
                    ValuesX.SetVisitor(GetVisitor());
                    for (int i = 0; i < count; i++)
                    {
                        // Each item is read so the array element, with the visitor attached, sees
                        // every entry.
                        double num = list[i];
                    }
                }
                finally
                {
                    ValuesX.SetVisitor(null);
                }
            }
            a.BeginKey(ManifestStrings.ResolveString(-42009505));
            IList<double> list2 = GetValuesY();
            if (list2 == null)
            {
                a.BeginBlock();
            }
            if (list2 != null)
            {
                int count2 = list2.Count;
                try
                {
                    ValuesY.SetVisitor(GetVisitor());
                    for (int j = 0; j < count2; j++)
                    {
                        double num2 = list2[j];
                    }
                }
                finally
                {
                    ValuesY.SetVisitor(null);
                }
            }
            a.BeginKey(ManifestStrings.ResolveString(-42009471));
            // The result is not used; the read itself is the visit.
            GetPrimaryText();
            a.BeginKey(ManifestStrings.ResolveString(-42009427));
            IList<double> list3 = GetOffsets();
            if (list3 == null)
            {
                a.BeginBlock();
            }
            if (list3 != null)
            {
                int count3 = list3.Count;
                try
                {
                    Offsets.SetVisitor(GetVisitor());
                    for (int k = 0; k < count3; k++)
                    {
                        double num3 = list3[k];
                    }
                }
                finally
                {
                    Offsets.SetVisitor(null);
                }
            }
            a.BeginKey(ManifestStrings.ResolveString(-42009442));
            GetSecondaryText();
            a.BeginKey(ManifestStrings.ResolveString(-42070712));
            IList<double> list4 = GetWeights();
            if (list4 == null)
            {
                a.BeginBlock();
            }
            if (list4 != null)
            {
                int count4 = list4.Count;
                try
                {
                    Weights.SetVisitor(GetVisitor());
                    for (int l = 0; l < count4; l++)
                    {
                        double num4 = list4[l];
                    }
                }
                finally
                {
                    Weights.SetVisitor(null);
                }
            }
            a.BeginKey(ManifestStrings.ResolveString(-42009464));
            IList<double> list5 = GetBounds();
            if (list5 == null)
            {
                a.BeginBlock();
            }
            if (list5 != null)
            {
                int count5 = list5.Count;
                try
                {
                    Bounds.SetVisitor(GetVisitor());
                    for (int m = 0; m < count5; m++)
                    {
                        double num5 = list5[m];
                    }
                }
                finally
                {
                    Bounds.SetVisitor(null);
                }
            }
            a.BeginKey(ManifestStrings.ResolveString(-42009449));
            GetMinimum();
            a.BeginKey(ManifestStrings.ResolveString(-42070798));
            // Ratios must hold three items; a different count is reported through SetSize with the
            // expected and actual counts.
            IList<double> list6 = GetRatios();
            if (list6 != null)
            {
                int count6 = list6.Count;
                if (count6 != 3)
                {
                    a.SetSize(3, count6);
                }
                try
                {
                    Ratios.SetVisitor(GetVisitor());
                    for (int n = 0; n < count6; n++)
                    {
                        double num6 = list6[n];
                        // Each value must lie in 0 to 1; one outside that range is reported as
                        // text, for example -0.5 or 1.2.
                        if (num6 < 0.0)
                        {
                            a.ProcessOperator(num6.ToString());
                        }
                        if (num6 > 1.0)
                        {
                            a.ProcessOperator(num6.ToString());
                        }
                    }
                }
                finally
                {
                    Ratios.SetVisitor(null);
                }
            }
            a.BeginKey(ManifestStrings.ResolveString(-42073366));
            if (!GetMaximum().HasValue)
            {
                a.BeginBlock();
            }
            a.BeginKey(ManifestStrings.ResolveString(-42070981));
            if (GetUnits() == null)
            {
                a.BeginBlock();
            }
            a.BeginKey(ManifestStrings.ResolveString(-42071027));
            GetDigits();
            a.BeginKey(ManifestStrings.ResolveString(-42009364));
            GetFormat();
            a.BeginKey(ManifestStrings.ResolveString(-42045496));
            TextElement6 nested = GetNested();
            if (nested != null)
            {
                // A nested element with no reference gets EndBlock before it is visited.
                if (nested.GetReference() == null && GetVisitor() != null)
                {
                    GetVisitor().EndBlock();
                }
                nested.Accept(a);
            }
        }
        catch (Exception exception)
        {
            a.ReportError(this, exception);
        }
        finally
        {
            SetVisitor(null);
            a.EndElement(this);
        }
    }

    public string GetPrimaryText()
    {
        return GetNameValue(ManifestStrings.ResolveString(-42009471));
    }

    public void SetPrimaryText(string a)
    {
        SetNameValue(ManifestStrings.ResolveString(-42009471), a);
    }

    public string GetSecondaryText()
    {
        return GetNameValue(ManifestStrings.ResolveString(-42009442));
    }

    public void SetSecondaryText(string a)
    {
        SetNameValue(ManifestStrings.ResolveString(-42009442), a);
    }

    public double? GetMinimum()
    {
        return GetDoubleValue(ManifestStrings.ResolveString(-42009449));
    }

    public void SetMinimum(double? a)
    {
        SetDoubleValue(ManifestStrings.ResolveString(-42009449), a);
    }

    public double? GetMaximum()
    {
        return GetDoubleValue(ManifestStrings.ResolveString(-42073366));
    }

    public void SetMaximum(double? a)
    {
        SetDoubleValue(ManifestStrings.ResolveString(-42073366), a);
    }

    public string GetUnits()
    {
        return GetNameValue(ManifestStrings.ResolveString(-42070981));
    }

    public void SetUnits(string a)
    {
        SetNameValue(ManifestStrings.ResolveString(-42070981), a);
    }

    public int? GetDigits()
    {
        return GetIntValue(ManifestStrings.ResolveString(-42071027));
    }

    public void SetDigits(int? a)
    {
        SetIntValue(ManifestStrings.ResolveString(-42071027), a);
    }

    public string GetFormat()
    {
        return GetNameValue(ManifestStrings.ResolveString(-42009364));
    }

    public void SetFormat(string a)
    {
        SetNameValue(ManifestStrings.ResolveString(-42009364), a);
    }

    /// <summary>
    /// Drops the cached array and nested elements so they are built again from the dictionary on
    /// next use.
    /// </summary>
    public override void ResetElements()
    {
        base.ResetElements();
        ValuesX = null;
        ValuesY = null;
        Offsets = null;
        Weights = null;
        Bounds = null;
        Ratios = null;
        Nested = null;
    }
}
