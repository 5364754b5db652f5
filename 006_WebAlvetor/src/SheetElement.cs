/*
 * Exposes an element over a stream object with integer entries and three numeric-array entries to
 * a ContentVisitor. The parameterless constructor marks the element as owning its atom.
 * AttachDocument is overridden to initialize on a new StreamObject built from the document's
 * ObjectSoup. Initialize also requires the owning document to be a StreamObject. GetKeyKind asks
 * the base class, then the inner binding element, then its own keys. Accept visits the inner
 * element and then a fixed sequence of keys, lending the visitor to each array field while its
 * values are read. ResetElements clears the three array fields.
 */
using System;
using System.Collections.Generic;

using WebAlvetor.IG;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class SheetElement : SampleElement
{
    /// <summary>
    /// Array field that Accept lends the current visitor to while the sizes are read. ResetElements
    /// sets it back to null.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected WebAlvetor.IG.Elements.AtomicArrayElement<int> Sizes;

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected WebAlvetor.IG.Elements.AtomicArrayElement<double> Weights;

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected WebAlvetor.IG.Elements.AtomicArrayElement<double> Margins;

    #region Constructors

    /// <summary>
    /// SheetElement constructor.
    /// </summary>
    public SheetElement()
    {
        // Every constructor chains here, so ownership starts as true.
        SetOwnsAtom(true);
    }

    /// <summary>
    /// SheetElement constructor.
    /// </summary>
    public SheetElement(Atom o, IndirectObject doc)
        :
        this()
    {
        if (!Initialize(o, doc))
            throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
    }

    /// <summary>
    /// SheetElement constructor.
    /// </summary>
    public SheetElement(IndirectObject doc)
        :
        this()
    {
        if (!Initialize(doc))
            throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
    }

    /// <summary>
    /// SheetElement constructor.
    /// </summary>
    public SheetElement(Element elem, CreateMode indirect = CreateMode.Default)
        :
        this()
    {
        // Ownership is already true from the chained constructor, so Indirect changes nothing.
        // Only Direct turns ownership off.
        if (indirect == CreateMode.Indirect)
            SetOwnsAtom(true);
        if (indirect == CreateMode.Direct)
            SetOwnsAtom(false);

        AttachDocument(elem.GetDocument());
    }
    #endregion

    #region Overrides
    protected override void AttachDocument(IndirectObject doc)
    {
        // The base attach is replaced entirely. A fresh StreamObject is created over
        // doc.ObjectSoup and passed to Initialize.
        Initialize(new StreamObject(doc.ObjectSoup));
    }

    /// <include file='all_elements.xml' path='//all/elements[@type="SheetElement"]/Initialize/*' />
    override public bool Initialize(Atom o, IndirectObject doc)
    {
        // The test is on the owning document, not the atom type, unlike the DictAtom checks in the
        // other elements.
        return base.Initialize(o, doc) && GetOwningDocument() is StreamObject;
    }

    internal override void CollectKeys(List<string> names)
    {
        base.CollectKeys(names);
        // These are the first three keys that Accept visits after the inner element. GetKeyKind
        // marks them as Stream along with three more keys that are not collected here.
        names.AddRange(new string[] { ManifestStrings.ResolveString(-42020939), ManifestStrings.ResolveString(-42072690), ManifestStrings.ResolveString(-42031272) });
    }

    override public ElementFlags GetKeyKind(string fieldName)
    {
        // Precedence is the base class first, then the inner binding element if one exists, then
        // the six keys below.
        ElementFlags ret = base.GetKeyKind(fieldName);
        if (ElementFlags.None != ret)
            return ret;
        {
            TypedArrayElement elem = GetInnerElement();
            if (elem != null)
            {
                ret = elem.GetKeyKind(fieldName);
                if (ElementFlags.None != ret)
                    return ret;
            }
        }

        // Each matching key sets Stream. A name that matches none keeps the None result.
        if (fieldName == ManifestStrings.ResolveString(-42020939))
        {
            ret = ElementFlags.Stream;
        }

        if (fieldName == ManifestStrings.ResolveString(-42072690))
        {
            ret = ElementFlags.Stream;
        }

        if (fieldName == ManifestStrings.ResolveString(-42031272))
        {
            ret = ElementFlags.Stream;
        }

        if (fieldName == ManifestStrings.ResolveString(-42019926))
        {
            ret = ElementFlags.Stream;
        }

        if (fieldName == ManifestStrings.ResolveString(-42031188))
        {
            ret = ElementFlags.Stream;
        }

        if (fieldName == ManifestStrings.ResolveString(-42018245))
        {
            ret = ElementFlags.Stream;
        }
        return ret;
    }

    override public void Accept(ContentVisitor renderer)
    {
        try
        {
            // An early return here still runs finally, so EndElement always pairs with
            // BeginElement.
            if (!renderer.BeginElement(this))
                return;
            base.Accept(renderer);

            SetVisitor(renderer);
            {
                TypedArrayElement elem = GetInnerElement();
                if (elem != null)
                    elem.Accept(renderer);
                // When there is no inner element, BeginBlock marks its absence.
                if (null == elem)
                    renderer.BeginBlock();
            }

            renderer.BeginKey(ManifestStrings.ResolveString(-42020939));
            {
                // An absent count sends BeginBlock and zero sends nothing. Any other value is sent
                // as text, so 5 becomes "5".
                int? count = GetCount();
                if (!count.HasValue)
                    renderer.BeginBlock();
                if (count.HasValue && count.GetValueOrDefault() != 0)
                    renderer.ProcessOperator(count.ToString());
            }

            renderer.BeginKey(ManifestStrings.ResolveString(-42072690));
            {
                IList<int> widths = GetSizes();
                if (widths == null)
                    renderer.BeginBlock();
                if (widths != null)
                {
                    int num = widths.Count;
                    try
                    {
                        // The Sizes field holds the visitor only during the loop. finally detaches
                        // it even if reading a value throws.
                        Sizes.SetVisitor(GetVisitor());
                        for (int j = 0; j < num; j++)
                        {
                            int num2 = widths[j];
                            // Only values below 1 are sent. For example, [2, 0, -1] produces "0"
                            // and "-1".
                            if (num2 < 1)
                                renderer.ProcessOperator(num2.ToString());
                        }
                    }
                    finally
                    {
                        Sizes.SetVisitor(null);
                    }
                }
            }

            renderer.BeginKey(ManifestStrings.ResolveString(-42031272));
            {
                int? columns = Columns();
                // An absent column count sends BeginBlock. A present value sends nothing.
                if (!columns.HasValue)
                    renderer.BeginBlock();
            }

            renderer.BeginKey(ManifestStrings.ResolveString(-42019926));
            {
                int? rows = Rows();
                // Lifted comparisons on int? are false for null, so an absent row count sends
                // nothing. Values up to 0 and from 4 upward are sent, and 1 to 3 are not.
                if (rows < 1)
                    renderer.ProcessOperator(rows.ToString());
                if (rows > 3)
                    renderer.ProcessOperator(rows.ToString());
            }

            renderer.BeginKey(ManifestStrings.ResolveString(-42031188));
            {
                IList<double> columnWidths = GetWeights();
                if (columnWidths != null)
                {
                    int num = columnWidths.Count;
                    try
                    {
                        // The visitor is lent to the Weights field for the loop and detached in
                        // finally, as with Sizes.
                        Weights.SetVisitor(GetVisitor());
                        for (int j = 0; j < num; j++)
                        {
                            double columnWidth = columnWidths[j];
                        }
                    }
                    finally
                    {
                        Weights.SetVisitor(null);
                    }
                }
            }

            renderer.BeginKey(ManifestStrings.ResolveString(-42018245));
            {
                IList<double> rowHeights = GetMargins();
                if (rowHeights != null)
                {
                    int num = rowHeights.Count;
                    try
                    {
                        // The visitor is lent to the Margins field for the loop and detached in
                        // finally.
                        Margins.SetVisitor(GetVisitor());
                        for (int j = 0; j < num; j++)
                        {
                            double rowHeight = rowHeights[j];
                        }
                    }
                    finally
                    {
                        Margins.SetVisitor(null);
                    }
                }
            }
        }
        catch (Exception e)
        {
            renderer.ReportError(this, e);
        }
        finally
        {
            SetVisitor(null);
            renderer.EndElement(this);
        }
    }

    public TypedArrayElement GetInnerElement()
    {
        // The inner element is whatever GetBindingElement returns. It may be null, and Accept and
        // GetKeyKind check for that.
        return GetBindingElement();
    }

    public int? Columns()
    {
        // The getter and setter are overloads of the same name. Both use the key that CollectKeys
        // lists third.
        return GetIntValue(ManifestStrings.ResolveString(-42031272));
    }

    public void Columns(int? value)
    {
        SetIntValue(ManifestStrings.ResolveString(-42031272), value);
    }

    public int? Rows()
    {
        // Reads the key that GetKeyKind marks as Stream but CollectKeys does not list.
        return GetIntValue(ManifestStrings.ResolveString(-42019926));
    }

    public void Rows(int? value)
    {
        SetIntValue(ManifestStrings.ResolveString(-42019926), value);
    }
    #endregion
    override public void ResetElements()
    {
        // The base reset runs first, then the three array fields are dropped.
        base.ResetElements();
        Sizes = null;
        Weights = null;
        Margins = null;
    }
}
