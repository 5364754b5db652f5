/*
 * Dictionary-backed tree node holding a title and a scale as keyed values, two GroupElement15
 * children and two NodeElement children. Accept visits the title, header and footer, then the
 * first and second nodes. The walk therefore descends recursively, and its depth follows how
 * deeply nodes nest. GetKeyKind recognizes six keys after asking the base class, and key
 * collection is left to the base class.
 */
using System;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class NodeElement : Element
{
    /// <summary>
    /// Header and Footer hold GroupElement15 children; ResetElements clears them together with
    /// First and Second.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected GroupElement15 Header;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected GroupElement15 Footer;

    /// <summary>
    /// First and Second are typed as NodeElement, so these two links make the structure recursive.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected NodeElement First;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected NodeElement Second;

    public NodeElement()
    {
    }

    public NodeElement(Atom A_0, IndirectObject A_1) : this()
    {
        if (!this.Initialize(A_0, A_1))
        {
            throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
        }
    }

    public NodeElement(IndirectObject A_0) : this()
    {
        if (!this.Initialize(A_0))
        {
            throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
        }
    }

    public NodeElement(Element A_0, CreateMode A_1 = CreateMode.Default) : this()
    {
        if (A_1 == CreateMode.Owned)
        {
            this.SetOwnsAtom(true);
        }
        if (A_1 == CreateMode.Shared)
        {
            this.SetOwnsAtom(false);
        }
        this.AttachDocument(A_0.GetDocument());
    }

    public override bool Initialize(Atom A_0, IndirectObject A_1)
    {
        // Requires a DictAtom; otherwise the constructor taking an Atom throws.
        return base.Initialize(A_0, A_1) && this.GetAtom() is DictAtom;
    }

    public override ElementFlags GetKeyKind(string A_0)
    {
        // The base flag is used first. After that, each of the six keys below is Known, and
        // anything else returns 0.
        ElementFlags result = base.GetKeyKind(A_0);
        if (result != 0)
        {
            return result;
        }
        if (A_0 == ManifestStrings.ResolveString(-42045466))
        {
            return ElementFlags.Known;
        }
        if (A_0 == ManifestStrings.ResolveString(-42011649))
        {
            return ElementFlags.Known;
        }
        if (A_0 == ManifestStrings.ResolveString(-42018506))
        {
            return ElementFlags.Known;
        }
        if (A_0 == ManifestStrings.ResolveString(-42070440))
        {
            return ElementFlags.Known;
        }
        if (A_0 == ManifestStrings.ResolveString(-42008849))
        {
            return ElementFlags.Known;
        }
        if (A_0 == ManifestStrings.ResolveString(-42020219))
        {
            return ElementFlags.Known;
        }
        return result;
    }

    public override void Accept(ContentVisitor A_0)
    {
        try
        {
            // The early return still runs finally, so EndElement is always paired with
            // BeginElement.
            if (!A_0.BeginElement(this))
            {
                return;
            }
            base.Accept(A_0);
            this.SetVisitor(A_0);
            A_0.BeginKey(ManifestStrings.ResolveString(-42045466));
            string text = this.GetTitle();
            // The title is forwarded only if it is non-null and not equal to a fixed resolved
            // string. Unlike StringValueElement's name, a null title produces no BeginBlock.
            if (!(text == ManifestStrings.ResolveString(-42022319)))
            {
                if (text != null)
                {
                    A_0.ProcessOperator(text);
                }
            }
            A_0.BeginKey(ManifestStrings.ResolveString(-42011649));
            GroupElement15 header = this.GetHeader();
            // Each child is visited only when present, and absent children get no BeginBlock.
            if (header != null)
            {
                header.Accept(A_0);
            }
            A_0.BeginKey(ManifestStrings.ResolveString(-42018506));
            GroupElement15 footer = this.GetFooter();
            if (footer != null)
            {
                footer.Accept(A_0);
            }
            A_0.BeginKey(ManifestStrings.ResolveString(-42070440));
            NodeElement first = this.GetFirst();
            if (first != null)
            {
                // Recursive call: the whole first subtree is walked before the second node's key
                // is begun.
                first.Accept(A_0);
            }
            A_0.BeginKey(ManifestStrings.ResolveString(-42008849));
            NodeElement second = this.GetSecond();
            if (second != null)
            {
                second.Accept(A_0);
            }
            A_0.BeginKey(ManifestStrings.ResolveString(-42020219));
            this.GetScale();
        }
        catch (Exception e)
        {
            // An exception anywhere in the subtree walk that was not caught deeper is reported
            // against this node.
            A_0.ReportError(this, e);
        }
        finally
        {
            this.SetVisitor(null);
            A_0.EndElement(this);
        }
    }

    public string GetTitle()
    {
        // Uses the same key that Accept begins first and that GetKeyKind checks first.
        return base.GetStringValue(ManifestStrings.ResolveString(-42045466));
    }

    public void SetTitle(string A_0)
    {
        base.SetStringValue(ManifestStrings.ResolveString(-42045466), A_0);
    }

    public double? GetScale()
    {
        return base.GetDoubleValue(ManifestStrings.ResolveString(-42020219));
    }

    public void SetScale(double? A_0)
    {
        base.SetDoubleValue(ManifestStrings.ResolveString(-42020219), A_0);
    }

    public override void ResetElements()
    {
        base.ResetElements();
        // Drops all four cached child references after the base reset.
        this.Header = null;
        this.Footer = null;
        this.First = null;
        this.Second = null;
    }

    private static class SharedHolder
    {
        public static Element.ElementFactory Shared;
    }
}
