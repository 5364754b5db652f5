/*
 * Wraps a dictionary atom as an element with two cached child slots, a ChartElement and a
 * ContainerElement9, each under its own key. GetKeyKind reports both keys as PixMap unless the
 * base class already classifies them. The atom-binding constructor throws if binding fails or the
 * bound atom is not a DictAtom. Accept walks the two children in a fixed order under those keys,
 * and ResetElements drops both cached children along with the base state.
 */
using System;
using System.Diagnostics;
using WebAlvetor.IG.Elements;
using WebAlvetor.IG.Atoms;



internal sealed partial class PageContentElement : Element
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ChartElement childElement;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ContainerElement9 childContent;

    public PageContentElement()
    {
    }

    public PageContentElement(Atom a, IndirectObject b)
        : this()
    {
        if (!this.Initialize(a, b))
            throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
    }

    public PageContentElement(IndirectObject a)
        : this()
    {
        if (!this.Initialize(a))
            throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
    }

    /// <summary>
    /// Builds an unbound element in a's document. OmitAllowed marks the atom as owned and
    /// OmitExcluded as not owned, while None leaves the default ownership untouched.
    /// </summary>
    public PageContentElement(Element a, CreateMode b = CreateMode.None)
        : this()
    {
        if (b == CreateMode.OmitAllowed)
            this.SetOwnsAtom(true);
        if (b == CreateMode.OmitExcluded)
            this.SetOwnsAtom(false);
        this.AttachDocument(a.GetDocument());
    }

    public override bool Initialize(
      Atom a,
      IndirectObject b)
    {
        return base.Initialize(a, b) && this.GetAtom() is DictAtom;
    }

    public override ElementFlags GetKeyKind(string a)
    {
        ElementFlags kind = base.GetKeyKind(a);
        // The base class's classification always wins, and only keys it leaves Undefined fall
        // through to the two child keys.
        if (kind != ElementFlags.Undefined)
            return kind;
        if (a == ManifestStrings.ResolveString(-42021763) || a == ManifestStrings.ResolveString(-42021813))
            return ElementFlags.PixMap;
        return kind;
    }

    public override void Accept(ContentVisitor a)
    {
        try
        {
            if (!a.BeginElement(this))
                return;
            base.Accept(a);
            // The visitor is attached only for this walk and detached in the finally block, so it
            // is cleared even after an error or an early return.
            this.SetVisitor(a);
            a.BeginKey(ManifestStrings.ResolveString(-42021763));
            ChartElement renderable1 = this.GetChildElement();
            if (renderable1 != null)
                renderable1.Accept(a);
            a.BeginKey(ManifestStrings.ResolveString(-42021813));
            ContainerElement9 renderable2 = this.GetChildContent();
            // Returning here, or at the BeginElement check, still runs the finally block, so
            // EndElement is called even when BeginElement declined the element.
            if (renderable2 == null)
                return;
            renderable2.Accept(a);
        }
        catch (Exception ex)
        {
            // A failure in this element or its children goes to the visitor instead of
            // propagating, so one bad element does not end the whole walk.
            a.ReportError(this, ex);
        }
        finally
        {
            this.SetVisitor(null);
            a.EndElement(this);
        }
    }

    public override void ResetElements()
    {
        base.ResetElements();
        this.childElement = null;
        this.childContent = null;
    }
}
