/*
 * Describes a dictionary-backed element with a digit count, lists of minimum and maximum numbers,
 * prefix, separator and unit text, three page parts, a border range and a width, and checks them
 * through an ElementWriter. ResolveFlags marks a fixed set of keys, including two literal
 * one-letter keys, as Stored once the base class declines them. WriteElement enters each key in
 * order, tests every minimum and maximum against the closed range 0 to 1, marks the writer
 * detached when a page part has no parent, and writes nested parts. Typed getters and setters read
 * and store the scalar values by key.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

/// <summary>
/// Element holding minimum and maximum ranges, formatting text and layout parts.
/// </summary>
internal sealed partial class RangeCheckElement : Element
{
    /// <summary>
    /// WriteElement expects each value in both lists to lie in 0 to 1 inclusive.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<double> Minimums;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<double> Maximums;
    /// <summary>
    /// Offset, inset and spacing are written the same way, each with its own parent check first.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected PageElement2 Offset;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected PageElement2 Inset;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected PageElement2 Spacing;
    /// <summary>
    /// Written through its own WriteTo.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected RangeElement2 Border;

    /// <summary>
    /// Default constructor for RangeCheckElement
    /// </summary>
    public RangeCheckElement()
    {
    }

    /// <summary>
    /// Atom based constructor for RangeCheckElement.
    /// </summary>
    public RangeCheckElement(Atom a, ParseContext b) : this()
    {
        // Validation goes through the IsValid override, which also requires a dictionary atom.
        if (!IsValid(a, b))
        {
            throw new System.ArgumentException(StringTable.Get(1990498551));
        }
    }

    /// <summary>
    /// Context based constructor for RangeCheckElement.
    /// </summary>
    public RangeCheckElement(ParseContext a) : this()
    {
        if (!IsValid(a))
        {
            throw new System.ArgumentException(StringTable.Get(1990500139));
        }
    }

    /// <summary>
    /// Copy constructor for RangeCheckElement.  Create a copy of the contents of A.
    /// </summary>
    public RangeCheckElement(Element a, InitMode b = InitMode.Default) : this()
    {
        // Only Recursive and Shallow change the recursion setting before the copy.
        if (b == InitMode.Recursive)
        {
            SetRecursive(true);
        }
        if (b == InitMode.Shallow)
        {
            SetRecursive(false);
        }
        CopyFrom(a.ToAtom());
    }

    public override bool IsValid(Atom a, ParseContext b)
    {
        // The dictionary check runs only after the base accepts.
        return base.IsValid(a, b) && GetAtom() is AtomDictionary;
    }

    public override ElementFlags ResolveFlags(string a)
    {
        ElementFlags result = base.ResolveFlags(a);
        // A non-zero base result is returned unchanged.
        if (result != 0) return result;
        // Every listed key maps to Stored alone and any other key gives zero; the digits key and
        // the key entered before the offset part are not in this list.
        if (a == "R"
            || a == StringTable.Get(1990499367)
            || a == StringTable.Get(1990499386)
            || a == StringTable.Get(1990523951)
            || a == StringTable.Get(1990499368)
            || a == StringTable.Get(1990499377)
            || a == "I"
            || a == StringTable.Get(1990499395)
            || a == StringTable.Get(1990499412)
            || a == StringTable.Get(1990499421)
            || a == StringTable.Get(1990499430))
        {
            result = ElementFlags.Stored;
        }
        return result;
    }

    public override void WriteElement(ElementWriter a)
    {
        try
        {
            // A refused Enter returns early; the finally still runs.
            if (!a.Enter(this)) return;
            base.WriteElement(a);
            SetWriter(a);

            a.Enter(StringTable.Get(1990515619));
            GetDigits();

            a.Enter(StringTable.Get(1990499367));
            IList<double> minimums = GetMinimums();
            if (minimums != null)
            {
                int minimumCount = minimums.Count;
                try
                {
                    // The array holds the writer only during the loop; the inner finally detaches
                    // it.
                    Minimums.SetWriter(GetWriter());
                    for (int i = 0; i < minimumCount; i++)
                    {
                        double value = minimums[i];
                        // Each value is tested against both bounds, so at most one report results:
                        // -0.5 fails the first test and 1.5 the second, while 0 and 1 pass both.
                        if (value < 0d)
                        {
                            // The report text comes from double.ToString, so it follows the
                            // current culture's number format.
                            a.ReportInvalid(value.ToString());
                        }
                        if (value > 1d)
                        {
                            a.ReportInvalid(value.ToString());
                        }
                    }
                }
                finally
                {
                    Minimums.SetWriter(null);
                }
            }
            a.Enter(StringTable.Get(1990499386));
            IList<double> maximums = GetMaximums();
            if (maximums != null)
            {
                int maximumCount = maximums.Count;
                try
                {
                    Maximums.SetWriter(GetWriter());
                    for (int i = 0; i < maximumCount; i++)
                    {
                        // Maximums get the same 0 to 1 check, and the two lists are checked
                        // independently of each other.
                        double value = maximums[i];
                        if (value < 0d)
                        {
                            a.ReportInvalid(value.ToString());
                        }
                        if (value > 1d)
                        {
                            a.ReportInvalid(value.ToString());
                        }
                    }
                }
                finally
                {
                    Maximums.SetWriter(null);
                }
            }
            a.Enter(StringTable.Get(1990523951));
            // Prefix, separator and unit are read under their keys with no value check.
            GetPrefix();

            a.Enter(StringTable.Get(1990499368));
            GetSeparator();

            a.Enter(StringTable.Get(1990499377));
            GetUnit();

            a.Enter(StringTable.Get(1990499439));
            PageElement2 offset = GetOffset();
            if (offset != null)
            {
                // A part with no parent makes the writer record a detached state before the part
                // is written; with no writer set, the marking is skipped.
                if (offset.GetParent() == null && GetWriter() != null)
                {
                    GetWriter().MarkDetached();
                }
                offset.WriteElement(a);
            }
            a.Enter(StringTable.Get(1990499395));
            PageElement2 inset = GetInset();
            if (inset != null)
            {
                if (inset.GetParent() == null && GetWriter() != null)
                {
                    GetWriter().MarkDetached();
                }
                inset.WriteElement(a);
            }
            a.Enter(StringTable.Get(1990499412));
            PageElement2 spacing = GetSpacing();
            if (spacing != null)
            {
                if (spacing.GetParent() == null && GetWriter() != null)
                {
                    GetWriter().MarkDetached();
                }
                spacing.WriteElement(a);
            }
            a.Enter(StringTable.Get(1990499421));
            RangeElement2 border = GetBorder();
            if (border != null)
            {
                // The border range writes itself through WriteTo rather than WriteElement.
                border.WriteTo(a);
            }
            a.Enter(StringTable.Get(1990499430));
            // Width is the last key visited; it is read but not checked.
            GetWidth();
        } // try
        catch (Exception ex)
        {
            // Exceptions from any step are reported against this element.
            a.ReportError(this, ex);
        } // catch
        finally
        {
            // Clears the writer and calls Leave on every path, including the early return.
            SetWriter(null);
            a.Leave(this);
        } // finally
    }

    public System.Nullable<int> GetDigits()
    {
        // Digits uses the key that WriteElement enters first.
        return GetIntValue(StringTable.Get(1990515619));
    }

    public void SetDigits(System.Nullable<int> a)
    {
        SetIntValue(StringTable.Get(1990515619), a);
    }

    public string GetPrefix()
    {
        return GetStringValue(StringTable.Get(1990523951));
    }

    public void SetPrefix(string a)
    {
        SetStringValue(StringTable.Get(1990523951), a);
    }

    public string GetSeparator()
    {
        return GetStringValue(StringTable.Get(1990499368));
    }

    public void SetSeparator(string a)
    {
        SetStringValue(StringTable.Get(1990499368), a);
    }

    public string GetUnit()
    {
        return GetStringValue(StringTable.Get(1990499377));
    }

    public void SetUnit(string a)
    {
        SetStringValue(StringTable.Get(1990499377), a);
    }

    public System.Nullable<int> GetWidth()
    {
        // Reads the last key visited by WriteElement.
        return GetIntValue(StringTable.Get(1990499430));
    }

    public void SetWidth(System.Nullable<int> a)
    {
        SetIntValue(StringTable.Get(1990499430), a);
    }

    /// <summary>
    /// Clean up any references to other objects.
    /// </summary>
    public override void ResetState()
    {
        // The base is reset before the six cached child fields are nulled.
        base.ResetState();
        Minimums = null;
        Maximums = null;
        Offset = null;
        Inset = null;
        Spacing = null;
        Border = null;
    }
}
