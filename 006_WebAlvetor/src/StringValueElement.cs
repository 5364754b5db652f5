/*
 * Dictionary-backed element with a name, a MatrixElement child and a nullable width and height,
 * each read through keyed base-class accessors. Accept reports them to a ContentVisitor in that
 * order: name, matrix, width, height. CollectKeys lists only the name key, while GetKeyKind
 * recognizes all four keys, with base flags taking precedence.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class StringValueElement : Element
{
    /// <summary>
    /// Cached MatrixElement wrapper, which ResetElements clears.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected MatrixElement ChildElement;

    public StringValueElement()
    {
    }

    public StringValueElement(Atom A_0, IndirectObject A_1) : this()
    {
        if (!this.Initialize(A_0, A_1))
        {
            throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
        }
    }

    public StringValueElement(IndirectObject A_0) : this()
    {
        if (!this.Initialize(A_0))
        {
            throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
        }
    }

    public StringValueElement(Element A_0, CreateMode A_1 = CreateMode.Default) : this()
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
        // Only a DictAtom passes; otherwise the constructor taking an Atom throws
        // ArgumentException.
        return base.Initialize(A_0, A_1) && this.GetAtom() is DictAtom;
    }

    internal override void CollectKeys(List<string> A_0)
    {
        base.CollectKeys(A_0);
        // Only the name key is collected, although Accept and GetKeyKind also use the matrix,
        // width and height keys.
        A_0.AddRange(new string[]{ManifestStrings.ResolveString(-42045466)});
    }

    public override ElementFlags GetKeyKind(string A_0)
    {
        ElementFlags result = base.GetKeyKind(A_0);
        // A non-zero base flag is used first; then the four keys below are Known, and anything
        // else returns 0.
        if (result != 0)
        {
            return result;
        }
        if (A_0 == ManifestStrings.ResolveString(-42045466))
        {
            return ElementFlags.Known;
        }
        if (A_0 == ManifestStrings.ResolveString(-42045357))
        {
            return ElementFlags.Known;
        }
        if (A_0 == ManifestStrings.ResolveString(-42072751))
        {
            return ElementFlags.Known;
        }
        if (A_0 == ManifestStrings.ResolveString(-42073366))
        {
            return ElementFlags.Known;
        }
        return result;
    }

    public override void Accept(ContentVisitor A_0)
    {
        try
        {
            // The early return still reaches finally, keeping BeginElement and EndElement paired.
            if (!A_0.BeginElement(this))
            {
                return;
            }
            base.Accept(A_0);
            this.SetVisitor(A_0);
            A_0.BeginKey(ManifestStrings.ResolveString(-42045466));
            string text = this.GetName19();
            // A null name gets BeginBlock. The next test then skips it, because forwarding
            // requires a non-null name.
            if (text == null)
            {
                A_0.BeginBlock();
            }
            // The name is forwarded only when it is non-null and differs from a fixed resolved
            // string. A name equal to that string produces no call at all.
            if (!(text == ManifestStrings.ResolveString(-42022237)))
            {
                if (text != null)
                {
                    A_0.ProcessOperator(text);
                }
            }
            A_0.BeginKey(ManifestStrings.ResolveString(-42045357));
            MatrixElement matrixElement = this.GetMatrix();
            // The matrix is visited only when present, and its absence produces no BeginBlock.
            if (matrixElement != null)
            {
                matrixElement.Accept(A_0);
            }
            A_0.BeginKey(ManifestStrings.ResolveString(-42072751));
            this.GetWidth();
            A_0.BeginKey(ManifestStrings.ResolveString(-42073366));
            this.GetHeight();
        }
        catch (Exception e)
        {
            // Exceptions are reported against this element, and finally still clears the visitor.
            A_0.ReportError(this, e);
        }
        finally
        {
            this.SetVisitor(null);
            A_0.EndElement(this);
        }
    }

    public string GetName19()
    {
        // Uses the key that Accept begins first; GetName19 and SetName share it.
        return base.GetStringValue(ManifestStrings.ResolveString(-42045466));
    }

    public void SetName(string A_0)
    {
        base.SetStringValue(ManifestStrings.ResolveString(-42045466), A_0);
    }

    public double? GetWidth()
    {
        return base.GetDoubleValue(ManifestStrings.ResolveString(-42072751));
    }

    public void SetWidth(double? A_0)
    {
        base.SetDoubleValue(ManifestStrings.ResolveString(-42072751), A_0);
    }

    public double? GetHeight()
    {
        return base.GetDoubleValue(ManifestStrings.ResolveString(-42073366));
    }

    public void SetHeight(double? A_0)
    {
        base.SetDoubleValue(ManifestStrings.ResolveString(-42073366), A_0);
    }

    public override void ResetElements()
    {
        base.ResetElements();
        // Clears the cached matrix reference after the base reset.
        this.ChildElement = null;
    }
}
