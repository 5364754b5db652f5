/*
 * Dictionary-backed element with a nullable integer count and two arrays of doubles, each exposed
 * through keyed base-class values. Accept reports the count, the first values and the second
 * values, in that order, to a ContentVisitor. It attaches the visitor to each array wrapper only
 * while that list is read. The class is not sealed, and GroupElement10 visits instances of it as
 * its children.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal partial class SampleElement : Element
{
    /// <summary>
    /// Array wrapper for the first list. Accept sets its visitor for the read loop, and
    /// ResetElements clears it.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<double> FirstValues;

    /// <summary>
    /// Wrapper for the second list, handled the same way.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<double> SecondValues;

    public SampleElement()
    {
    }

    public SampleElement(Atom A_0, IndirectObject A_1) : this()
    {
        if (!this.Initialize(A_0, A_1))
        {
            throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
        }
    }

    public SampleElement(IndirectObject A_0) : this()
    {
        if (!this.Initialize(A_0))
        {
            throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
        }
    }

    public SampleElement(Element A_0, CreateMode A_1 = CreateMode.Default) : this()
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
        // Only a DictAtom passes; any other atom makes the constructor taking an Atom throw
        // ArgumentException.
        return base.Initialize(A_0, A_1) && this.GetAtom() is DictAtom;
    }

    internal override void CollectKeys(List<string> A_0)
    {
        base.CollectKeys(A_0);
        // Adds the same three keys that GetKeyKind accepts, after the base keys.
        A_0.AddRange(new string[]{ManifestStrings.ResolveString(-42020939), ManifestStrings.ResolveString(-42064051), ManifestStrings.ResolveString(-42064412)});
    }

    public override ElementFlags GetKeyKind(string A_0)
    {
        // A non-zero base flag wins; otherwise one of the three keys gives Known, and any other
        // key gives 0.
        ElementFlags result = base.GetKeyKind(A_0);
        if (result != 0)
        {
            return result;
        }
        if (A_0 == ManifestStrings.ResolveString(-42020939))
        {
            return ElementFlags.Known;
        }
        if (A_0 == ManifestStrings.ResolveString(-42064051))
        {
            return ElementFlags.Known;
        }
        if (A_0 == ManifestStrings.ResolveString(-42064412))
        {
            return ElementFlags.Known;
        }
        return result;
    }

    public override void Accept(ContentVisitor A_0)
    {
        try
        {
            // The early return still runs finally, so EndElement always follows BeginElement.
            if (!A_0.BeginElement(this))
            {
                return;
            }
            base.Accept(A_0);
            this.SetVisitor(A_0);
            A_0.BeginKey(ManifestStrings.ResolveString(-42020939));
            // A missing count is answered with BeginBlock; a present count produces no call.
            if (this.GetCount() == null)
            {
                A_0.BeginBlock();
            }
            A_0.BeginKey(ManifestStrings.ResolveString(-42064051));
            IList<double> list = this.GetFirstValues();
            // A missing first list is answered with BeginBlock, while a missing second list below
            // gets no such call.
            if (list == null)
            {
                A_0.BeginBlock();
            }
            if (list != null)
            {
                int count = list.Count;
                try
                {
                    // The wrapper's visitor is cleared in finally even if reading an item throws.
                    this.FirstValues.SetVisitor(this.GetVisitor());
                    for (int i = 0; i < count; i++)
                    {
                        double item = list[i];
                    }
                }
                finally
                {
                    this.FirstValues.SetVisitor(null);
                }
            }
            A_0.BeginKey(ManifestStrings.ResolveString(-42064412));
            IList<double> list2 = this.GetSecondValues();
            // Only a present second list is read, with its wrapper's visitor set and cleared the
            // same way.
            if (list2 != null)
            {
                int count2 = list2.Count;
                try
                {
                    this.SecondValues.SetVisitor(this.GetVisitor());
                    for (int j = 0; j < count2; j++)
                    {
                        double item2 = list2[j];
                    }
                }
                finally
                {
                    this.SecondValues.SetVisitor(null);
                }
            }
        }
        catch (Exception e)
        {
            // Exceptions are reported against this element instead of propagating.
            A_0.ReportError(this, e);
        }
        finally
        {
            this.SetVisitor(null);
            A_0.EndElement(this);
        }
    }

    public int? GetCount()
    {
        // Reads the same key that Accept begins first; null means the key has no integer value.
        return base.GetIntValue(ManifestStrings.ResolveString(-42020939));
    }

    public void SetCount(int? A_0)
    {
        base.SetIntValue(ManifestStrings.ResolveString(-42020939), A_0);
    }

    public override void ResetElements()
    {
        base.ResetElements();
        // Drops both array wrappers after the base reset.
        this.FirstValues = null;
        this.SecondValues = null;
    }
}
