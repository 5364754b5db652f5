/*
 * Exposes an element backed by a dictionary atom with two group-typed child entries to a
 * ContentVisitor. Every constructor that takes an atom or document runs Initialize and throws
 * ArgumentException when it fails. Initialize fails unless the base initializer succeeds and the
 * atom is a DictAtom. GetKeyKind marks the two child keys as groups only after the base class
 * reports None. Accept visits those same two keys in a fixed order between BeginElement and
 * EndElement, and ResetElements drops both child fields.
 */
using System;

using WebAlvetor.IG;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class FigureElement : Element
{
    /// <summary>
    /// Child element for the first group key. ResetElements sets it back to null.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected GroupElement15 Head;

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected GroupElement15 Foot;

    #region Constructors

    /// <summary>
    /// FigureElement constructor.
    /// </summary>
    public FigureElement()
    {
    }

    /// <summary>
    /// FigureElement constructor.
    /// </summary>
    public FigureElement(Atom o, IndirectObject doc)
        :
        this()
    {
        // A failed Initialize raises ArgumentException, so a constructed instance has always
        // passed the DictAtom check.
        if (!Initialize(o, doc))
            throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
    }

    /// <summary>
    /// FigureElement constructor.
    /// </summary>
    public FigureElement(IndirectObject doc)
        :
        this()
    {
        if (!Initialize(doc))
            throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
    }

    /// <summary>
    /// FigureElement constructor.
    /// </summary>
    public FigureElement(Element elem, CreateMode indirect = CreateMode.Default)
        :
        this()
    {
        // Only Indirect and Direct change ownership. Default leaves whatever the parameterless
        // constructor set.
        if (indirect == CreateMode.Indirect)
            SetOwnsAtom(true);
        if (indirect == CreateMode.Direct)
            SetOwnsAtom(false);

        AttachDocument(elem.GetDocument());
    }
    #endregion

    #region Overrides
    /// <include file='all_elements.xml' path='//all/elements[@type="FigureElement"]/Initialize/*'/>
    override public bool Initialize(Atom o, IndirectObject doc)
    {
        // The DictAtom test runs only when the base initializer succeeds, because &&
        // short-circuits.
        return base.Initialize(o, doc) && GetAtom() is DictAtom;
    }

    override public ElementFlags GetKeyKind(string fieldName)
    {
        // The base class answers first, so a key it classifies never reaches the group checks
        // below.
        ElementFlags ret = base.GetKeyKind(fieldName);
        if (ElementFlags.None != ret)
            return ret;
        if (fieldName == ManifestStrings.ResolveString(-42070639))
        {
            ret = ElementFlags.Group;
        }
        else if (fieldName == ManifestStrings.ResolveString(-42070798))
        {
            ret = ElementFlags.Group;
        }
        return ret;
    }

    override public void Accept(ContentVisitor renderer)
    {
        try
        {
            // Returning here still runs the finally block, so EndElement and SetVisitor(null) run
            // even when BeginElement declines.
            if (!renderer.BeginElement(this))
                return;
            base.Accept(renderer);

            // The visitor is attached only for the child traversal below and is detached in
            // finally.
            SetVisitor(renderer);

            // BeginKey is sent even when the child is null, so the visitor sees both keys every
            // time.
            renderer.BeginKey(ManifestStrings.ResolveString(-42070639));
            {
                GroupElement15 actualText = GetHead();
                if (actualText != null)
                    actualText.Accept(renderer);
            }

            renderer.BeginKey(ManifestStrings.ResolveString(-42070798));
            {
                GroupElement15 actualText = GetFoot();
                if (actualText != null)
                    actualText.Accept(renderer);
            }
        }
        catch (Exception e)
        {
            // Exceptions are reported to the renderer, not rethrown. EndElement still follows in
            // finally.
            renderer.ReportError(this, e);
        }
        finally
        {
            SetVisitor(null);
            renderer.EndElement(this);
        }
    }

    override public void ResetElements()
    {
        base.ResetElements();

        Head = null;
        Foot = null;
    }
    #endregion
    private static class ElementDefaults
    {
        public static WebAlvetor.IG.Elements.Element.ElementFactory Default;
    }
}
