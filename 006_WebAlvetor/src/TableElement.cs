/*
 * Exposes an element over a dictionary atom with scalar entries (string, int and name values) and
 * child entries (nested TableElements, a NoteElement, an ImageElement2 and a numeric array) to a
 * ContentVisitor. Initialize requires the atom to be a DictAtom, and constructors throw when it
 * fails. GetKeyKind marks twelve keys as Structure after the base class reports None, and
 * CollectKeys lists five of them. Accept visits the keys in a fixed order. For child elements that
 * have no reference, it ends the visitor's current block before visiting the child. ResetElements
 * clears the six child fields declared at the end.
 */
using System;
using System.Collections.Generic;

using WebAlvetor.IG;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class TableElement : Element
{
    #region Constructors

    /// <summary>
    /// TableElement constructor.
    /// </summary>
    public TableElement()
    {
        // Every constructor chains here, so the element owns its atom unless Direct is requested.
        SetOwnsAtom(true);
    }

    /// <summary>
    /// TableElement constructor.
    /// </summary>
    public TableElement(Atom o, IndirectObject doc)
        :
        this()
    {
        if (!Initialize(o, doc))
            throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
    }

    /// <summary>
    /// TableElement constructor.
    /// </summary>
    public TableElement(IndirectObject doc)
        :
        this()
    {
        if (!Initialize(doc))
            throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
    }

    /// <summary>
    /// TableElement constructor.
    /// </summary>
    public TableElement(Element elem, CreateMode indirect = CreateMode.Default)
        :
        this()
    {
        // Indirect repeats the ownership the chained constructor already set. Direct is the only
        // mode that changes it.
        if (indirect == CreateMode.Indirect)
            SetOwnsAtom(true);
        if (indirect == CreateMode.Direct)
            SetOwnsAtom(false);

        AttachDocument(elem.GetDocument());
    }
    #endregion

    #region Overrides

    /// <include file='all_elements.xml' path='//all/elements[@type="TableElement"]/Initialize/*'/>
    override public bool Initialize(Atom o, IndirectObject doc)
    {
        // Short-circuit evaluation means the DictAtom test runs only after the base initializer
        // succeeds.
        return base.Initialize(o, doc) && GetAtom() is DictAtom;
    }
    #endregion

    #region Methods
    internal override void CollectKeys(List<string> names)
    {
        base.CollectKeys(names);
        // These five keys are the ones Accept visits second through sixth: the int, the label and
        // the three nested TableElement children.
        names.AddRange(new string[] { ManifestStrings.ResolveString(-42008893), ManifestStrings.ResolveString(-42008641), ManifestStrings.ResolveString(-42010631), ManifestStrings.ResolveString(-42024877), ManifestStrings.ResolveString(-42070440) });
    }

    override public ElementFlags GetKeyKind(string fieldName)
    {
        ElementFlags ret = base.GetKeyKind(fieldName);
        if (ElementFlags.None != ret)
            return ret;
        // A null name skips the comparisons and returns None, after the base class has already
        // seen it.
        if (fieldName != null)
        {
            if (fieldName == ManifestStrings.ResolveString(-42045466)
                || fieldName == ManifestStrings.ResolveString(-42008893)
                || fieldName == ManifestStrings.ResolveString(-42008641)
                || fieldName == ManifestStrings.ResolveString(-42010631)
                || fieldName == ManifestStrings.ResolveString(-42024877)
                || fieldName == ManifestStrings.ResolveString(-42070440)
                || fieldName == ManifestStrings.ResolveString(-42024774)
                || fieldName == ManifestStrings.ResolveString(-42072653)
                || fieldName == ManifestStrings.ResolveString(-42072681)
                || fieldName == ManifestStrings.ResolveString(-42072699)
                || fieldName == ManifestStrings.ResolveString(-42024781)
                || fieldName == ManifestStrings.ResolveString(-42024785))
            {
                // All twelve keys get the same Structure flag. Any other name keeps None.
                ret = ElementFlags.Structure;
            }
        }
        return ret;
    }

    override public void Accept(ContentVisitor renderer)
    {
        try
        {
            if (!renderer.BeginElement(this))
                return;

            base.Accept(renderer);

            SetVisitor(renderer);

            renderer.BeginKey(ManifestStrings.ResolveString(-42045466));
            string kind = Kind();
            // The kind is sent only when it is present and differs from a fixed default string, so
            // the default is never written.
            if (kind != ManifestStrings.ResolveString(-42022358) && kind != null)
                renderer.ProcessOperator(kind);

            renderer.BeginKey(ManifestStrings.ResolveString(-42008893));
            {
                // An absent start sends BeginBlock. Lifted < on null is false, so only negative
                // values are sent, such as -2 as "-2". Zero and positive values send nothing.
                int? start = Start();
                if (!start.HasValue)
                    renderer.BeginBlock();
                if (start < 0)
                    renderer.ProcessOperator(start.ToString());
            }

            renderer.BeginKey(ManifestStrings.ResolveString(-42008641));
            {
                string label = Label();
                // An absent label sends BeginBlock. A present label sends nothing.
                if (label == null)
                    renderer.BeginBlock();
            }

            renderer.BeginKey(ManifestStrings.ResolveString(-42010631));
            {
                TableElement a = GetCaption();
                if (a != null)
                {
                    // A child with no reference gets EndBlock on the stored visitor before its own
                    // Accept. A referenced child is visited without it.
                    if (a.GetReference() == null && GetVisitor() != null)
                        GetVisitor().EndBlock();
                    a.Accept(renderer);
                }
            }

            renderer.BeginKey(ManifestStrings.ResolveString(-42024877));
            {
                TableElement a = GetBody();
                if (a != null)
                {
                    if (a.GetReference() == null && GetVisitor() != null)
                        GetVisitor().EndBlock();
                    a.Accept(renderer);
                }
            }

            renderer.BeginKey(ManifestStrings.ResolveString(-42070440));
            {
                TableElement a = GetSummary();
                if (a != null)
                {
                    if (a.GetReference() == null && GetVisitor() != null)
                        GetVisitor().EndBlock();
                    a.Accept(renderer);
                }
            }

            renderer.BeginKey(ManifestStrings.ResolveString(-42024774));
            {
                NoteElement a = GetCells();
                // The cells child is visited with no EndBlock, whatever its reference state.
                if (a != null)
                    a.Accept(renderer);
            }

            renderer.BeginKey(ManifestStrings.ResolveString(-42072653));
            {
                string scope = Scope();
            }

            renderer.BeginKey(ManifestStrings.ResolveString(-42072681));
            {
                string variant = Variant();
            }

            renderer.BeginKey(ManifestStrings.ResolveString(-42072699));
            {
                string layout = Layout();
            }

            renderer.BeginKey(ManifestStrings.ResolveString(-42024781));
            {
                ImageElement2 a = GetSpan();
                if (a != null)
                {
                    // Follows the same rule as the nested TableElement children: EndBlock comes
                    // first only for a child that has no reference.
                    if (a.GetReference() == null && GetVisitor() != null)
                        GetVisitor().EndBlock();
                    a.Accept(renderer);
                }
            }

            renderer.BeginKey(ManifestStrings.ResolveString(-42024785));
            {
                IList<double> averageLineTops = GetWidths();
                if (averageLineTops != null)
                {
                    int num = averageLineTops.Count;
                    try
                    {
                        // The Widths field holds the visitor only during the loop. finally
                        // detaches it even if a read throws.
                        Widths.SetVisitor(GetVisitor());
                        for (int i = 0; i < num; i++)
                        {
                            double a = averageLineTops[i];
                        }
                    }
                    finally
                    {
                        Widths.SetVisitor(null);
                    }
                }
            }
        }
        catch (Exception e)
        {
            // Errors go to the renderer and are not rethrown. The finally block still detaches the
            // visitor and ends the element.
            renderer.ReportError(this, e);
        }
        finally
        {
            SetVisitor(null);
            renderer.EndElement(this);
        }
    }

    public string Kind()
    {
        // Kind is read as a string value, while Label, Scope, Variant and Layout use the name
        // accessors.
        return GetStringValue(ManifestStrings.ResolveString(-42045466));
    }

    public void Kind(string value)
    {
        SetStringValue(ManifestStrings.ResolveString(-42045466), value);
    }

    public int? Start()
    {
        // Accept treats a null start as absent and sends only negative values.
        return GetIntValue(ManifestStrings.ResolveString(-42008893));
    }

    public void Start(int? value)
    {
        SetIntValue(ManifestStrings.ResolveString(-42008893), value);
    }

    public string Label()
    {
        return GetNameValue(ManifestStrings.ResolveString(-42008641));
    }

    public void Label(string value)
    {
        SetNameValue(ManifestStrings.ResolveString(-42008641), value);
    }

    public string Scope()
    {
        return GetNameValue(ManifestStrings.ResolveString(-42072653));
    }

    public void Scope(string value)
    {
        SetNameValue(ManifestStrings.ResolveString(-42072653), value);
    }

    public string Variant()
    {
        return GetNameValue(ManifestStrings.ResolveString(-42072681));
    }

    public void Variant(string value)
    {
        SetNameValue(ManifestStrings.ResolveString(-42072681), value);
    }

    public string Layout()
    {
        return GetNameValue(ManifestStrings.ResolveString(-42072699));
    }

    public void Layout(string value)
    {
        SetNameValue(ManifestStrings.ResolveString(-42072699), value);
    }
    #endregion

    override public void ResetElements()
    {
        // Only the six child fields are cleared. The scalar accessors read the dictionary on each
        // call, so they have nothing to reset.
        base.ResetElements();

        Caption = null;
        Body = null;
        Summary = null;
        Cells = null;
        Span = null;
        Widths = null;
    }

    /// <summary>
    /// Caption, Body and Summary are TableElements themselves, so Accept can recurse through nested
    /// tables.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected TableElement Caption;

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected TableElement Body;

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected TableElement Summary;

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected NoteElement Cells;

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected ImageElement2 Span;

    /// <summary>
    /// Numeric array that Accept lends the visitor to while reading each width.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected WebAlvetor.IG.Elements.AtomicArrayElement<double> Widths;
}
