/*
 * Wraps a dictionary atom as a typed element whose entries are reached through getter and setter
 * pairs, each keyed by a resolved string. There are seven flags, eight strings, one integer and
 * two list-valued entries; the two lists are cached in fields. Construction either binds an
 * existing atom, throwing when it is not a dictionary, or creates an element tied to another
 * element's document. GetKeyKind classifies keys after the base class has had first say. Accept
 * walks the keys in a fixed order and hands string values to the visitor unless they match an
 * excluded set; errors go to the visitor rather than the caller.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class CollectionElement : Element
{
    /// <summary>
    /// Array element behind the integer list; Accept lends it this element's visitor only for the
    /// length of its loop, and ResetElements sets it back to null.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<int> IndexValues;
    /// <summary>
    /// Array element behind the string list, handled the same way as IndexValues: visitor set
    /// during the loop, cleared in a finally block, nulled by ResetElements.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<string> LabelValues;
    public CollectionElement()
    {
    }
    /// <summary>
    /// Throws ArgumentException when Initialize fails; with the override below, that includes an
    /// atom that is not a DictAtom.
    /// </summary>
    public CollectionElement(Atom a, IndirectObject b)
        : this()
    {
        if (!Initialize(a, b))
        {
            throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
        }
    }
    /// <summary>
    /// Throws ArgumentException when the single-argument Initialize reports failure.
    /// </summary>
    public CollectionElement(IndirectObject a)
        : this()
    {
        if (!Initialize(a))
        {
            throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
        }
    }
    /// <summary>
    /// Ownership is set only for Owned (true) and Shared (false); Default leaves the base setting
    /// alone. The argument must be non-null, since its document is read unconditionally.
    /// </summary>
    public CollectionElement(Element a, CreateMode b = CreateMode.Default)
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
        // The && short-circuits, so the DictAtom check runs only after base initialization
        // succeeds.
        return base.Initialize(a, b) && GetAtom() is DictAtom;
    }
    /// <summary>
    /// A nonzero base result wins outright; otherwise the first matching key group decides, and an
    /// unrecognised key yields 0.
    /// </summary>
    public override ElementFlags GetKeyKind(string a)
    {
        ElementFlags b = base.GetKeyKind(a);
        if (b != 0)
        {
            return b;
        }
        // Covers the keys read by the first five flag getters and by GetLabel; the sixth flag's
        // key falls to the next branch instead.
        if (a == ManifestStrings.ResolveString(-42026017) || a == ManifestStrings.ResolveString(-42026963) || a == ManifestStrings.ResolveString(-42026957) || a == ManifestStrings.ResolveString(-42026888) || a == ManifestStrings.ResolveString(-42027002) || a == ManifestStrings.ResolveString(-42026878))
        {
            b = ElementFlags.Bit0;
        }
        else if (a == ManifestStrings.ResolveString(-42026824))
        {
            // The sixth flag's key maps to Bit4 alone, unlike the other flags.
            b = ElementFlags.Bit4;
        }
        else if (a == ManifestStrings.ResolveString(-42067452))
        {
            b = ElementFlags.Bit3;
        }
        else if (a == ManifestStrings.ResolveString(-42026770) || a == ManifestStrings.ResolveString(-42026759) || a == ManifestStrings.ResolveString(-42026936) || a == ManifestStrings.ResolveString(-42026920))
        {
            // The title, summary, footer and header keys share Bit13 | Bit4; for example, asking
            // about the footer key returns both bits.
            b = ElementFlags.Bit13 | ElementFlags.Bit4;
        }
        else if (a == ManifestStrings.ResolveString(-42026987))
        {
            b = ElementFlags.Bit6;
        }
        else if (a == ManifestStrings.ResolveString(-42026808) || a == ManifestStrings.ResolveString(-42026811) || a == ManifestStrings.ResolveString(-42026707) || a == ManifestStrings.ResolveString(-42026840))
        {
            // Groups the suffix, eighth flag, integer list and position keys under Bit7.
            b = ElementFlags.Bit7;
        }
        else if (a == ManifestStrings.ResolveString(-42026698))
        {
            // The string list's key maps to Bit10.
            b = ElementFlags.Bit10;
        }
        return b;
    }
    public override void Accept(ContentVisitor a)
    {
        try
        {
            // An early return here still runs the finally block, so SetVisitor(null) and
            // EndElement happen even when the visitor declines the element.
            if (!a.BeginElement(this))
            {
                return;
            }
            // Base keys are visited before this element's own keys.
            base.Accept(a);
            // Stored so that GetVisitor can hand it to the array elements further down.
            SetVisitor(a);
            // For the six flags only BeginKey is announced and the getter called; no flag value is
            // passed to the visitor here.
            a.BeginKey(ManifestStrings.ResolveString(-42026017));
            GetFirstFlag();
            a.BeginKey(ManifestStrings.ResolveString(-42026963));
            GetSecondFlag();
            a.BeginKey(ManifestStrings.ResolveString(-42026957));
            GetThirdFlag();
            a.BeginKey(ManifestStrings.ResolveString(-42026888));
            GetFourthFlag();
            a.BeginKey(ManifestStrings.ResolveString(-42027002));
            GetFifthFlag();
            a.BeginKey(ManifestStrings.ResolveString(-42026824));
            GetSixthFlag();
            a.BeginKey(ManifestStrings.ResolveString(-42026878));
            string text8 = GetLabel();
            // The label reaches ProcessOperator only when it is non-null and differs from all four
            // listed values; a null label is skipped.
            if (!(text8 == ManifestStrings.ResolveString(-42072440)) && !(text8 == ManifestStrings.ResolveString(-42072422)) && !(text8 == ManifestStrings.ResolveString(-42072344)) && !(text8 == ManifestStrings.ResolveString(-42072375)) && text8 != null)
            {
                a.ProcessOperator(text8);
            }
            a.BeginKey(ManifestStrings.ResolveString(-42067452));
            string text9 = GetCaption();
            if (!(text9 == ManifestStrings.ResolveString(-42026752)) && !(text9 == ManifestStrings.ResolveString(-42026722)) && text9 != null)
            {
                a.ProcessOperator(text9);
            }
            a.BeginKey(ManifestStrings.ResolveString(-42026770));
            string text = GetTitle();
            // Title, summary, footer and header all use the same five excluded values.
            if (!(text == ManifestStrings.ResolveString(-42019279)) && !(text == ManifestStrings.ResolveString(-42073351)) && !(text == ManifestStrings.ResolveString(-42073388)) && !(text == ManifestStrings.ResolveString(-42073382)) && !(text == ManifestStrings.ResolveString(-42073397)) && text != null)
            {
                a.ProcessOperator(text);
            }
            a.BeginKey(ManifestStrings.ResolveString(-42026759));
            string text2 = GetSummary();
            if (!(text2 == ManifestStrings.ResolveString(-42019279)) && !(text2 == ManifestStrings.ResolveString(-42073351)) && !(text2 == ManifestStrings.ResolveString(-42073388)) && !(text2 == ManifestStrings.ResolveString(-42073382)) && !(text2 == ManifestStrings.ResolveString(-42073397)) && text2 != null)
            {
                a.ProcessOperator(text2);
            }
            a.BeginKey(ManifestStrings.ResolveString(-42026936));
            string text3 = GetFooter();
            if (!(text3 == ManifestStrings.ResolveString(-42019279)) && !(text3 == ManifestStrings.ResolveString(-42073351)) && !(text3 == ManifestStrings.ResolveString(-42073388)) && !(text3 == ManifestStrings.ResolveString(-42073382)) && !(text3 == ManifestStrings.ResolveString(-42073397)) && text3 != null)
            {
                a.ProcessOperator(text3);
            }
            a.BeginKey(ManifestStrings.ResolveString(-42026920));
            string text4 = GetHeader();
            if (!(text4 == ManifestStrings.ResolveString(-42019279)) && !(text4 == ManifestStrings.ResolveString(-42073351)) && !(text4 == ManifestStrings.ResolveString(-42073388)) && !(text4 == ManifestStrings.ResolveString(-42073382)) && !(text4 == ManifestStrings.ResolveString(-42073397)) && text4 != null)
            {
                a.ProcessOperator(text4);
            }
            a.BeginKey(ManifestStrings.ResolveString(-42026987));
            string text5 = GetPrefix();
            // The prefix has its own two exclusions, and the suffix below has three.
            if (!(text5 == ManifestStrings.ResolveString(-42046147)) && !(text5 == ManifestStrings.ResolveString(-42026732)) && text5 != null)
            {
                a.ProcessOperator(text5);
            }
            a.BeginKey(ManifestStrings.ResolveString(-42026808));
            string text6 = GetSuffix();
            if (!(text6 == ManifestStrings.ResolveString(-42026651)) && !(text6 == ManifestStrings.ResolveString(-42026633)) && !(text6 == ManifestStrings.ResolveString(-42026659)) && text6 != null)
            {
                a.ProcessOperator(text6);
            }
            a.BeginKey(ManifestStrings.ResolveString(-42026811));
            GetEighthFlag();
            a.BeginKey(ManifestStrings.ResolveString(-42026707));
            // Each item is read through the indexer while IndexValues carries the visitor; this
            // method itself passes none of the integers to the visitor.
            IList<int> list = GetIndexValues();
            if (list != null)
            {
                int count = list.Count;
                try
                {
                    IndexValues.SetVisitor(GetVisitor());
                    for (int i = 0; i < count; i++)
                    {
                        _ = list[i];
                    }
                }
                finally
                {
                    // Clearing in finally keeps the visitor from staying attached to the array if
                    // reading an item throws.
                    IndexValues.SetVisitor(null);
                }
            }
            a.BeginKey(ManifestStrings.ResolveString(-42026840));
            GetPosition();
            a.BeginKey(ManifestStrings.ResolveString(-42026698));
            IList<string> list2 = GetLabelValues();
            // A null string list ends the walk here; the outer finally still clears the visitor
            // and calls EndElement.
            if (list2 == null)
            {
                return;
            }
            int count2 = list2.Count;
            try
            {
                LabelValues.SetVisitor(GetVisitor());
                for (int j = 0; j < count2; j++)
                {
                    string text7 = list2[j];
                    // An item is skipped when it is null or equals the same resolved string used
                    // as the prefix key.
                    if (!(text7 == ManifestStrings.ResolveString(-42026987)) && text7 != null)
                    {
                        a.ProcessOperator(text7);
                    }
                }
            }
            finally
            {
                LabelValues.SetVisitor(null);
            }
        }
        catch (Exception exception)
        {
            // Exceptions from getters or visitor calls are reported and not rethrown; keys after
            // the failing one are not visited.
            a.ReportError(this, exception);
        }
        finally
        {
            SetVisitor(null);
            a.EndElement(this);
        }
    }
    /// <summary>
    /// Each accessor pair below reads or writes one entry through the base typed helpers, using the
    /// same resolved key that GetKeyKind classifies and Accept announces; nullable arguments are
    /// passed through as given.
    /// </summary>
    public bool? GetFirstFlag()
    {
        return GetBoolValue(ManifestStrings.ResolveString(-42026017));
    }
    public void SetFirstFlag(bool? a)
    {
        SetBoolValue(ManifestStrings.ResolveString(-42026017), a);
    }
    public bool? GetSecondFlag()
    {
        return GetBoolValue(ManifestStrings.ResolveString(-42026963));
    }
    public void SetSecondFlag(bool? a)
    {
        SetBoolValue(ManifestStrings.ResolveString(-42026963), a);
    }
    public bool? GetThirdFlag()
    {
        return GetBoolValue(ManifestStrings.ResolveString(-42026957));
    }
    public void SetThirdFlag(bool? a)
    {
        SetBoolValue(ManifestStrings.ResolveString(-42026957), a);
    }
    public bool? GetFourthFlag()
    {
        return GetBoolValue(ManifestStrings.ResolveString(-42026888));
    }
    public void SetFourthFlag(bool? a)
    {
        SetBoolValue(ManifestStrings.ResolveString(-42026888), a);
    }
    public bool? GetFifthFlag()
    {
        return GetBoolValue(ManifestStrings.ResolveString(-42027002));
    }
    public void SetFifthFlag(bool? a)
    {
        SetBoolValue(ManifestStrings.ResolveString(-42027002), a);
    }
    public bool? GetSixthFlag()
    {
        return GetBoolValue(ManifestStrings.ResolveString(-42026824));
    }
    public void SetSixthFlag(bool? a)
    {
        SetBoolValue(ManifestStrings.ResolveString(-42026824), a);
    }
    public string GetLabel()
    {
        return GetStringValue(ManifestStrings.ResolveString(-42026878));
    }
    public void SetLabel(string a)
    {
        SetStringValue(ManifestStrings.ResolveString(-42026878), a);
    }
    public string GetCaption()
    {
        return GetStringValue(ManifestStrings.ResolveString(-42067452));
    }
    public void SetCaption(string a)
    {
        SetStringValue(ManifestStrings.ResolveString(-42067452), a);
    }
    public string GetTitle()
    {
        return GetStringValue(ManifestStrings.ResolveString(-42026770));
    }
    public void SetTitle(string a)
    {
        SetStringValue(ManifestStrings.ResolveString(-42026770), a);
    }
    public string GetSummary()
    {
        return GetStringValue(ManifestStrings.ResolveString(-42026759));
    }
    public void SetSummary(string a)
    {
        SetStringValue(ManifestStrings.ResolveString(-42026759), a);
    }
    public string GetFooter()
    {
        return GetStringValue(ManifestStrings.ResolveString(-42026936));
    }
    public void SetFooter(string a)
    {
        SetStringValue(ManifestStrings.ResolveString(-42026936), a);
    }
    public string GetHeader()
    {
        return GetStringValue(ManifestStrings.ResolveString(-42026920));
    }
    public void SetHeader(string a)
    {
        SetStringValue(ManifestStrings.ResolveString(-42026920), a);
    }
    public string GetPrefix()
    {
        return GetStringValue(ManifestStrings.ResolveString(-42026987));
    }
    public void SetPrefix(string a)
    {
        SetStringValue(ManifestStrings.ResolveString(-42026987), a);
    }
    public string GetSuffix()
    {
        return GetStringValue(ManifestStrings.ResolveString(-42026808));
    }
    public void SetSuffix(string a)
    {
        SetStringValue(ManifestStrings.ResolveString(-42026808), a);
    }
    public bool? GetEighthFlag()
    {
        return GetBoolValue(ManifestStrings.ResolveString(-42026811));
    }
    public void SetEighthFlag(bool? a)
    {
        SetBoolValue(ManifestStrings.ResolveString(-42026811), a);
    }
    public int? GetPosition()
    {
        // The only integer-valued entry; it is read as int? through GetIntValue.
        return GetIntValue(ManifestStrings.ResolveString(-42026840));
    }
    public void SetPosition(int? a)
    {
        SetIntValue(ManifestStrings.ResolveString(-42026840), a);
    }
    /// <summary>
    /// Besides the base reset, drops both cached array elements.
    /// </summary>
    public override void ResetElements()
    {
        base.ResetElements();
        IndexValues = null;
        LabelValues = null;
    }
}
