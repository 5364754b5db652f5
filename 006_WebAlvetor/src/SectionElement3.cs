/*
 * Holds a section dictionary with two text values, a name label, six arrays of text-field
 * elements, a numeric slot array and a scale, and reports them to a ContentVisitor. Accept opens
 * each key in a fixed order. For the item arrays it relies on AcceptItems, which lends the visitor
 * to the matching field holder only while that array's items are visited. The label and the scale
 * have typed getters and setters over the dictionary. ResetElements drops every cached array held
 * in the fields so that no stale child outlives a reset.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class SectionElement3 : SimpleElement2
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ArrayElement<TextFieldElement> BodyItems;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ArrayElement<TextFieldElement> HeaderItems;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ArrayElement<TextFieldElement> FooterItems;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ArrayElement<TextFieldElement> RowItems;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ArrayElement<TextFieldElement> CellItems;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ArrayElement<TextFieldElement> NoteItems;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<double> ValueSlots;

    public SectionElement3()
    {
    }

    public SectionElement3(Atom atom, IndirectObject document) : this()
    {
        // Throws ArgumentException when Initialize rejects the atom, so no half-initialized
        // instance escapes this constructor.
        if (!Initialize(atom, document))
        {
            throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
        }
    }

    public SectionElement3(IndirectObject document) : this()
    {
        if (!Initialize(document))
        {
            throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
        }
    }

    public SectionElement3(Element element, CreateMode mode = CreateMode.Default) : this()
    {
        // Own and Share set ownership explicitly. Default keeps what the empty constructor set,
        // which here is nothing.
        if (mode == CreateMode.Own) SetOwnsAtom(true);
        if (mode == CreateMode.Share) SetOwnsAtom(false);
        AttachDocument(element.GetDocument());
    }

    internal override void CollectKeys(List<string> keys)
    {
        // Five keys are appended after the base class's keys, in this order.
        base.CollectKeys(keys);
        keys.AddRange(new string[] {
            ManifestStrings.ResolveString(-42055027),
            ManifestStrings.ResolveString(-42070997),
            ManifestStrings.ResolveString(-42019528),
            ManifestStrings.ResolveString(-42071005),
            ManifestStrings.ResolveString(-42067397)
        });
    }

    public override ElementFlags GetKeyKind(string key)
    {
        // The base result wins when it is not None. A null key keeps None.
        ElementFlags kind = base.GetKeyKind(key);
        if (kind != ElementFlags.None) return kind;
        if (key != null)
        {
            switch (key.Length)
            {
                // Single-letter keys are accepted on their character alone. Any of A, D, O, R, S,
                // T, X or Y is Known without a string comparison, so "B" stays None.
                case 1:
                    switch (key[0])
                    {
                        case 'A':
                        case 'D':
                        case 'O':
                        case 'R':
                        case 'S':
                        case 'T':
                        case 'X':
                        case 'Y':
                            kind = ElementFlags.Known;
                            break;
                    }
                    break;
                // Lengths 3, 4 and 7 each match exactly one full key, and other lengths are never
                // Known here.
                case 3:
                    if (key == ManifestStrings.ResolveString(-42019536)) kind = ElementFlags.Known;
                    break;
                case 4:
                    if (key == ManifestStrings.ResolveString(-42045466)) kind = ElementFlags.Known;
                    break;
                case 7:
                    if (key == ManifestStrings.ResolveString(-42070989)) kind = ElementFlags.Known;
                    break;
            }
        }
        return kind;
    }

    public override void Accept(ContentVisitor visitor)
    {
        // Exceptions are reported against this element, and the finally block always clears the
        // visitor and ends the element, including after the early return.
        try
        {
            if (!visitor.BeginElement(this))
                return;
            base.Accept(visitor);
            SetVisitor(visitor);

            visitor.BeginKey(ManifestStrings.ResolveString(-42045466));
            string primary = GetPrimaryText();
            // The primary text is passed to ProcessOperator unless it is null or equals one
            // resolved value. The secondary text below is filtered the same way against its own
            // value.
            if (primary != ManifestStrings.ResolveString(-42023296) && primary != null)
                visitor.ProcessOperator(primary);

            visitor.BeginKey(ManifestStrings.ResolveString(-42070989));
            string secondary = GetSecondaryText();
            if (secondary != ManifestStrings.ResolveString(-42022467) && secondary != null)
                visitor.ProcessOperator(secondary);

            visitor.BeginKey(ManifestStrings.ResolveString(-42055027));
            // A missing label opens an empty block. A present label is not otherwise reported.
            if (GetLabel() == null)
                visitor.BeginBlock();

            visitor.BeginKey(ManifestStrings.ResolveString(-42070997));
            ArrayElement<TextFieldElement> body = GetBodyItems();
            // The body, footer and row arrays open an empty block when absent, while the header,
            // cell and note arrays are skipped silently.
            if (body == null)
                visitor.BeginBlock();
            else
                AcceptItems(body, BodyItems, visitor);

            visitor.BeginKey(ManifestStrings.ResolveString(-42019528));
            ArrayElement<TextFieldElement> headers = GetHeaderItems();
            if (headers != null)
                AcceptItems(headers, HeaderItems, visitor);

            visitor.BeginKey(ManifestStrings.ResolveString(-42071005));
            ArrayElement<TextFieldElement> footers = GetFooterItems();
            if (footers == null)
                visitor.BeginBlock();
            else
                AcceptItems(footers, FooterItems, visitor);

            visitor.BeginKey(ManifestStrings.ResolveString(-42067397));
            ArrayElement<TextFieldElement> rows = GetRowItems();
            if (rows == null)
                visitor.BeginBlock();
            else
                AcceptItems(rows, RowItems, visitor);

            visitor.BeginKey(ManifestStrings.ResolveString(-42055035));
            ArrayElement<TextFieldElement> cells = GetCellItems();
            if (cells != null)
                AcceptItems(cells, CellItems, visitor);

            visitor.BeginKey(ManifestStrings.ResolveString(-42045496));
            ArrayElement<TextFieldElement> notes = GetNoteItems();
            if (notes != null)
                AcceptItems(notes, NoteItems, visitor);

            visitor.BeginKey(ManifestStrings.ResolveString(-42070639));
            IList<double> values = GetValueSlots();
            if (values != null)
            {
                int count = values.Count;
                // The slots must hold exactly two numbers. For a count of 1, SetSize receives 2
                // and 1, and the single value is still read.
                if (count != 2)
                    visitor.SetSize(2, count);
                try
                {
                    // Like the item arrays, the slot holder carries the visitor only during the
                    // loop and is cleared in finally.
                    ValueSlots.SetVisitor(GetVisitor());
                    for (int index = 0; index < count; index++)
                    {
                        _ = values[index];
                    }
                }
                finally
                {
                    ValueSlots.SetVisitor(null);
                }
            }

            visitor.BeginKey(ManifestStrings.ResolveString(-42019536));
            // The scale is read under its key, but its value is not passed to the visitor.
            GetScale();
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

    /// <summary>
    /// items is what a getter returned, and holder is the matching field that receives the visitor.
    /// The finally block clears the holder even when an item throws, and null items are skipped.
    /// </summary>
    private void AcceptItems(ArrayElement<TextFieldElement> items, ArrayElement<TextFieldElement> holder, ContentVisitor visitor)
    {
        int count = items.Count;
        try
        {
            holder.SetVisitor(GetVisitor());
            for (int index = 0; index < count; index++)
            {
                TextFieldElement item = items[index];
                if (item != null) item.Accept(visitor);
            }
        }
        finally
        {
            holder.SetVisitor(null);
        }
    }

    public string GetLabel()
    {
        // The label is stored as a name value under the key that Accept checks for an empty block.
        return GetNameValue(ManifestStrings.ResolveString(-42055027));
    }

    public void SetLabel(string value)
    {
        SetNameValue(ManifestStrings.ResolveString(-42055027), value);
    }

    public double? GetScale()
    {
        // The scale is a nullable double under the last key that Accept opens.
        return GetDoubleValue(ManifestStrings.ResolveString(-42019536));
    }

    public void SetScale(double? value)
    {
        SetDoubleValue(ManifestStrings.ResolveString(-42019536), value);
    }

    public override void ResetElements()
    {
        // After the base reset, all six item arrays and the slot array are cleared together.
        base.ResetElements();
        BodyItems = null;
        HeaderItems = null;
        FooterItems = null;
        RowItems = null;
        CellItems = null;
        NoteItems = null;
        ValueSlots = null;
    }
}
