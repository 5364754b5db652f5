/*
 * Wraps a dictionary atom holding name, kind and mode strings plus two child element slots.
 * Classification of the kind and mode keys depends on the values currently stored, so GetKeyKind
 * can answer differently after a setter call. Accept visits the name, the kind, the primary child
 * (fully, through its own Accept), the secondary child (by reference only) and the mode.
 * CreateChildElement picks an element class from the stored kind.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class NestedElement : Element
{
    /// <summary>
    /// Cached child slots, both cleared by ResetElements.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected Element PrimaryChild;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected Element SecondaryChild;
    public NestedElement()
    {
    }
    public NestedElement(Atom a, IndirectObject b)
        : this()
    {
        if (!Initialize(a, b))
        {
            throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
        }
    }
    public NestedElement(IndirectObject a)
        : this()
    {
        if (!Initialize(a))
        {
            throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
        }
    }
    public NestedElement(Element a, CreateMode b = CreateMode.Default)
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
        return base.Initialize(a, b) && GetAtom() is DictAtom;
    }
    /// <summary>
    /// Appends the kind key and the secondary child's key after whatever the base collected.
    /// </summary>
    internal override void CollectKeys(List<string> a)
    {
        base.CollectKeys(a);
        a.AddRange(new string[2]
        {
            ManifestStrings.ResolveString(-42029253),
            ManifestStrings.ResolveString(-42011984)
        });
    }
    /// <summary>
    /// Worked outcomes for the mode key: null or either of the first two listed values gives Bit5 |
    /// Bit13; any of the four later values gives Bit12 alone, replacing Bit5; any other value gives
    /// Bit5.
    /// </summary>
    public override ElementFlags GetKeyKind(string a)
    {
        ElementFlags b = base.GetKeyKind(a);
        if (b != 0)
        {
            return b;
        }
        if (a == ManifestStrings.ResolveString(-42045466))
        {
            b = ElementFlags.Bit0;
        }
        else if (a == ManifestStrings.ResolveString(-42029253))
        {
            b = ElementFlags.Bit0;
            // The kind is read at call time, so the kind key gains Bit13 only while the stored
            // kind equals this one value.
            if (GetKind() == ManifestStrings.ResolveString(-42018879))
            {
                b |= ElementFlags.Bit13;
            }
        }
        else if (a == ManifestStrings.ResolveString(-42010819))
        {
            b = ElementFlags.Bit0;
        }
        else if (a == ManifestStrings.ResolveString(-42011984))
        {
            b = ElementFlags.Bit0;
        }
        else if (a == ManifestStrings.ResolveString(-42029459))
        {
            b = ElementFlags.Bit5;
            string text = GetMode();
            if (text == null || text == ManifestStrings.ResolveString(-42009174) || text == ManifestStrings.ResolveString(-42029330))
            {
                b |= ElementFlags.Bit13;
            }
            if (text == ManifestStrings.ResolveString(-42009174) || text == ManifestStrings.ResolveString(-42029330))
            {
                b = ElementFlags.Bit5 | ElementFlags.Bit13;
            }
            else if (text == ManifestStrings.ResolveString(-42029339) || text == ManifestStrings.ResolveString(-42029322) || text == ManifestStrings.ResolveString(-42029373) || text == ManifestStrings.ResolveString(-42029348))
            {
                b = ElementFlags.Bit12;
            }
        }
        return b;
    }
    public override void Accept(ContentVisitor a)
    {
        try
        {
            if (!a.BeginElement(this))
            {
                return;
            }
            base.Accept(a);
            SetVisitor(a);
            a.BeginKey(ManifestStrings.ResolveString(-42045466));
            string text = GetName5();
            // The name is passed on unless it is null or equals the one excluded value.
            if (!(text == ManifestStrings.ResolveString(-42022361)) && text != null)
            {
                a.ProcessOperator(text);
            }
            a.BeginKey(ManifestStrings.ResolveString(-42029253));
            string text2 = GetKind();
            // A missing kind opens a block; the next check also excludes null, so nothing else is
            // sent for it.
            if (text2 == null)
            {
                a.BeginBlock();
            }
            if (!(text2 == ManifestStrings.ResolveString(-42018828)) && !(text2 == ManifestStrings.ResolveString(-42018879)) && !(text2 == ManifestStrings.ResolveString(-42029299)) && text2 != null)
            {
                a.ProcessOperator(text2);
            }
            a.BeginKey(ManifestStrings.ResolveString(-42010819));
            Element element = GetPrimaryChild();
            if (element != null)
            {
                // The primary child is walked with the same visitor and brackets itself with its
                // own BeginElement and EndElement.
                element.Accept(a);
            }
            a.BeginKey(ManifestStrings.ResolveString(-42011984));
            Element element2 = GetSecondaryChild();
            // The secondary child contributes only its reference, and only when both it and the
            // stored visitor are non-null.
            if (element2 != null && GetVisitor() != null)
            {
                GetVisitor().ProcessResource(element2.GetReference());
            }
            a.BeginKey(ManifestStrings.ResolveString(-42029459));
            string text3 = GetMode();
            // The six excluded modes are exactly those that GetKeyKind gives special flags; any
            // other non-null mode goes to ProcessOperator.
            if (!(text3 == ManifestStrings.ResolveString(-42009174)) && !(text3 == ManifestStrings.ResolveString(-42029330)) && !(text3 == ManifestStrings.ResolveString(-42029339)) && !(text3 == ManifestStrings.ResolveString(-42029322)) && !(text3 == ManifestStrings.ResolveString(-42029373)) && !(text3 == ManifestStrings.ResolveString(-42029348)) && text3 != null)
            {
                a.ProcessOperator(text3);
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
    public string GetName5()
    {
        return GetStringValue(ManifestStrings.ResolveString(-42045466));
    }
    public void SetName(string a)
    {
        SetStringValue(ManifestStrings.ResolveString(-42045466), a);
    }
    public string GetKind()
    {
        return GetStringValue(ManifestStrings.ResolveString(-42029253));
    }
    public void SetKind(string a)
    {
        SetStringValue(ManifestStrings.ResolveString(-42029253), a);
    }
    /// <summary>
    /// Returns a HeadingElement, a DocumentSection (for two kind values) or a TextListElement only
    /// when the resolved atom is a DictAtom and the kind matches; anything else, including a null
    /// kind, falls back to LabelElement3. The IndirectObject argument must be non-null.
    /// </summary>
    private LabelElement3 CreateChildElement(Atom a, IndirectObject b, object e)
    {
        if (b.ResolveAtom(a) is DictAtom)
        {
            string text = GetKind();
            if (text == ManifestStrings.ResolveString(-42018828))
            {
                return new HeadingElement(a, b);
            }
            if (text == ManifestStrings.ResolveString(-42018879) || text == ManifestStrings.ResolveString(-42018850))
            {
                return new DocumentSection(a, b);
            }
            if (text == ManifestStrings.ResolveString(-42029299))
            {
                return new TextListElement(a, b);
            }
        }
        return new LabelElement3(a, b);
    }
    public string GetMode()
    {
        return GetStringValue(ManifestStrings.ResolveString(-42029459));
    }
    public void SetMode(string a)
    {
        SetStringValue(ManifestStrings.ResolveString(-42029459), a);
    }
    public override void ResetElements()
    {
        // Besides the base reset, drops both cached children.
        base.ResetElements();
        PrimaryChild = null;
        SecondaryChild = null;
    }
}
