/*
 * Wraps a stream-backed element that holds two integer indexes, a level, a list of doubles and a
 * list of SampleElement children, each read and written through keyed getters on the base class.
 * GetKeyKind and CollectKeys describe the keys. Accept walks them in a fixed order for a
 * ContentVisitor: the binding child, bit depth, the two indexes, the values, the children and the
 * level. Instances own their atom by default, and Initialize only accepts an owning document that
 * is a StreamObject.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class GroupElement10 : DoubleArrayElement
{
    /// <summary>
    /// Double array wrapper that Accept gives the current visitor while the values are read;
    /// ResetElements clears it.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<double> ValueSlots;

    /// <summary>
    /// Plays the same role for the SampleElement array, with Accept setting and clearing its
    /// visitor around the child loop.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ArrayElement<SampleElement> ChildSlots;

    public GroupElement10()
    {
        // Ownership starts as true here, so CreateMode.Default keeps the atom owned.
        this.SetOwnsAtom(true);
    }

    public GroupElement10(Atom A_0, IndirectObject A_1) : this()
    {
        // A false Initialize, such as when the owning document is not a StreamObject, becomes an
        // ArgumentException.
        if (!this.Initialize(A_0, A_1))
        {
            throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
        }
    }

    public GroupElement10(IndirectObject A_0) : this()
    {
        if (!this.Initialize(A_0))
        {
            throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
        }
    }

    public GroupElement10(Element A_0, CreateMode A_1 = CreateMode.Default) : this()
    {
        // Owned and Shared override the ownership set by this(), while Default leaves it true.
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

    protected override void AttachDocument(IndirectObject A_0)
    {
        // Wraps the document's ObjectSoup in a new StreamObject, so an element built from another
        // element gets stream backing; the result of Initialize is not checked here.
        this.Initialize(new StreamObject(A_0.ObjectSoup));
    }

    public override bool Initialize(Atom A_0, IndirectObject A_1)
    {
        // Both checks must pass: base initialization and an owning document that is a
        // StreamObject.
        return base.Initialize(A_0, A_1) && this.GetOwningDocument() is StreamObject;
    }

    internal override void CollectKeys(List<string> A_0)
    {
        base.CollectKeys(A_0);
        // These keys are added after the base keys. GetKeyKind accepts one more key, the one
        // Accept uses for the children.
        A_0.AddRange(new string[]{ManifestStrings.ResolveString(-42064030), ManifestStrings.ResolveString(-42031742), ManifestStrings.ResolveString(-42065582), ManifestStrings.ResolveString(-42018245), ManifestStrings.ResolveString(-42031638)});
    }

    public override ElementFlags GetKeyKind(string A_0)
    {
        // Lookup order is the base class, then the binding child element, then this class's own
        // keys, and the first non-zero flag wins. For example, a key the base already reports
        // keeps the base flag even if it is listed below.
        ElementFlags result = base.GetKeyKind(A_0);
        if (result != 0)
        {
            return result;
        }
        TypedArrayElement typedArrayElement = this.GetChildElement();
        if (typedArrayElement != null)
        {
            result = typedArrayElement.GetKeyKind(A_0);
            if (result != 0)
            {
                return result;
            }
        }
        if (A_0 == ManifestStrings.ResolveString(-42064030))
        {
            return ElementFlags.Known;
        }
        if (A_0 == ManifestStrings.ResolveString(-42031742))
        {
            return ElementFlags.Known;
        }
        if (A_0 == ManifestStrings.ResolveString(-42065582))
        {
            return ElementFlags.Known;
        }
        if (A_0 == ManifestStrings.ResolveString(-42018245))
        {
            return ElementFlags.Known;
        }
        if (A_0 == ManifestStrings.ResolveString(-42041916))
        {
            return ElementFlags.Known;
        }
        if (A_0 == ManifestStrings.ResolveString(-42031638))
        {
            return ElementFlags.Known;
        }
        // Here result is 0, so the key is unknown to every layer.
        return result;
    }

    public override void Accept(ContentVisitor A_0)
    {
        try
        {
            // A refusal returns early, but the finally block still clears the visitor and calls
            // EndElement, so begin and end calls stay paired.
            if (!A_0.BeginElement(this))
            {
                return;
            }
            base.Accept(A_0);
            // The visitor is recorded only after base.Accept has run.
            this.SetVisitor(A_0);
            TypedArrayElement typedArrayElement = this.GetChildElement();
            if (typedArrayElement != null)
            {
                typedArrayElement.Accept(A_0);
            }
            // Without a binding child, the visitor gets BeginBlock in its place.
            if (typedArrayElement == null)
            {
                A_0.BeginBlock();
            }
            A_0.BeginKey(ManifestStrings.ResolveString(-42064030));
            int? num = this.GetBitDepth();
            if (num == null)
            {
                A_0.BeginBlock();
            }
            // Only a present bit depth other than 6 is forwarded. For example, 8 passes "8" to
            // ProcessOperator and 6 passes nothing. A null value was already answered with
            // BeginBlock.
            bool? flag = (num != null) ? new bool?(num.GetValueOrDefault() != 6) : null;
            if (flag != null && flag.GetValueOrDefault())
            {
                A_0.ProcessOperator(num.ToString());
            }
            A_0.BeginKey(ManifestStrings.ResolveString(-42031742));
            if (this.GetPrimaryIndex() == null)
            {
                A_0.BeginBlock();
            }
            A_0.BeginKey(ManifestStrings.ResolveString(-42065582));
            if (this.GetSecondaryIndex() == null)
            {
                A_0.BeginBlock();
            }
            A_0.BeginKey(ManifestStrings.ResolveString(-42018245));
            IList<double> list = this.GetValues();
            if (list == null)
            {
                A_0.BeginBlock();
            }
            if (list != null)
            {
                int count = list.Count;
                try
                {
                    // The finally clears the slot visitor even if reading an item throws.
                    this.ValueSlots.SetVisitor(this.GetVisitor());
                    for (int i = 0; i < count; i++)
                    {
                        double item = list[i];
                    }
                }
                finally
                {
                    this.ValueSlots.SetVisitor(null);
                }
            }
            A_0.BeginKey(ManifestStrings.ResolveString(-42041916));
            ArrayElement<SampleElement> arrayElement = this.GetChildren();
            if (arrayElement != null)
            {
                int count2 = arrayElement.Count;
                try
                {
                    this.ChildSlots.SetVisitor(this.GetVisitor());
                    for (int j = 0; j < count2; j++)
                    {
                        SampleElement obj = arrayElement[j];
                        // Null entries in the child array are skipped rather than visited.
                        if (obj != null)
                        {
                            obj.Accept(A_0);
                        }
                    }
                }
                finally
                {
                    this.ChildSlots.SetVisitor(null);
                }
            }
            A_0.BeginKey(ManifestStrings.ResolveString(-42031638));
            int? level = this.GetLevel();
            if (level == null)
            {
                A_0.BeginBlock();
            }
            // Lifted comparisons are false for null, so only a present level outside 0 to 3 is
            // forwarded. For example, -1 or 4 is passed as text, while 2 is not.
            if (level < 0)
            {
                A_0.ProcessOperator(level.ToString());
            }
            if (level > 3)
            {
                A_0.ProcessOperator(level.ToString());
            }
        }
        catch (Exception e)
        {
            // An exception from the walk is reported against this element instead of propagating,
            // and the finally still runs.
            A_0.ReportError(this, e);
        }
        finally
        {
            this.SetVisitor(null);
            A_0.EndElement(this);
        }
    }

    public TypedArrayElement GetChildElement()
    {
        // Comes from the base class binding element. It may be null, and both Accept and
        // GetKeyKind handle that.
        return base.GetBindingElement();
    }

    public int? GetPrimaryIndex()
    {
        return base.GetIntValue(ManifestStrings.ResolveString(-42031742));
    }

    public void SetPrimaryIndex(int? A_0)
    {
        base.SetIntValue(ManifestStrings.ResolveString(-42031742), A_0);
    }

    public int? GetSecondaryIndex()
    {
        return base.GetIntValue(ManifestStrings.ResolveString(-42065582));
    }

    public void SetSecondaryIndex(int? A_0)
    {
        base.SetIntValue(ManifestStrings.ResolveString(-42065582), A_0);
    }

    public int? GetLevel()
    {
        return base.GetIntValue(ManifestStrings.ResolveString(-42031638));
    }

    public void SetLevel(int? A_0)
    {
        base.SetIntValue(ManifestStrings.ResolveString(-42031638), A_0);
    }

    public override void ResetElements()
    {
        base.ResetElements();
        // Drops the cached array wrappers after the base reset.
        this.ValueSlots = null;
        this.ChildSlots = null;
    }

    private static class DefaultsHolder
    {
        public static Element.ElementFactory Default;
    }
}
