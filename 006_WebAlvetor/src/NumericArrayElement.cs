/*
 * Array element that must live in a StreamObject. AttachDocument creates a fresh StreamObject in
 * the target document's object soup, and Initialize rejects any owner that is not a StreamObject.
 * Key lookup is layered: GetKeyKind asks the base class, then the inner TypedArrayElement, then
 * its own key list. Accept visits the base, the inner element and then each of its own keys in a
 * fixed order. It attaches the visitor to the doubleItems and styleItems collections only while
 * their entries are walked.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ImageGlue.Internal;

sealed partial class NumericArrayElement : DoubleArrayElement
{
    /// <summary>
    /// Cached collection for the double values. Accept gives it the current visitor while reading
    /// the entries, and ResetElements sets it to null.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected WebAlvetor.IG.Elements.AtomicArrayElement<double> doubleItems;

    /// <summary>
    /// Cached collection for the SampleElement values, handled the same way as doubleItems.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected WebAlvetor.IG.Elements.ArrayElement<SampleElement> styleItems;

    /// <summary>
    /// Unlike MarkupElement, the default constructor marks the atom as owned, so CreateMode.None
    /// keeps ownership.
    /// </summary>
    public NumericArrayElement()
    {
        this.SetOwnsAtom(true);
    }

    public NumericArrayElement(WebAlvetor.IG.Atoms.Atom atom, IndirectObject owner) : this()
    {
        if (!Initialize(atom, owner))
        {
            throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
        }
    }

    public NumericArrayElement(IndirectObject owner) : this()
    {
        if (!Initialize(owner))
        {
            throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
        }
    }

    public NumericArrayElement(WebAlvetor.IG.Elements.Element source, CreateMode mode = CreateMode.None) : this()
    {
        if (mode == CreateMode.Owned)
        {
            this.SetOwnsAtom(true);
        }
        if (mode == CreateMode.Shared)
        {
            this.SetOwnsAtom(false);
        }
        this.AttachDocument(source.GetDocument());
    }

    /// <summary>
    /// Only the document's ObjectSoup is used: a new StreamObject is created there and this element
    /// is initialized on it, not on the given document.
    /// </summary>
    protected override void AttachDocument(IndirectObject document)
    {
        this.Initialize(new StreamObject(document.ObjectSoup));
    }

    public override bool Initialize(WebAlvetor.IG.Atoms.Atom atom, IndirectObject owner)
    {
        return base.Initialize(atom, owner) && this.GetOwningDocument() is StreamObject;
    }

    /// <summary>
    /// Adds five keys after the base keys. GetKeyKind also recognizes the key that Accept uses for
    /// the SampleElement list, which is not added here.
    /// </summary>
    internal override void CollectKeys(List<string> keys)
    {
        base.CollectKeys(keys);
        keys.AddRange(new string[]
        {
                ManifestStrings.ResolveString(-42064030),
                ManifestStrings.ResolveString(-42031742),
                ManifestStrings.ResolveString(-42065582),
                ManifestStrings.ResolveString(-42018245),
                ManifestStrings.ResolveString(-42031638)
        });
    }

    /// <summary>
    /// A key already known to the base or the inner element keeps that classification. Only
    /// otherwise are this element's six keys reported as Simple.
    /// </summary>
    public override ElementFlags GetKeyKind(string key)
    {
        ElementFlags result;
        if ((result = base.GetKeyKind(key)) != ElementFlags.None)
        {
            return result;
        }
        TypedArrayElement inner;
        if ((inner = this.GetInnerElement()) != null)
        {
            result = inner.GetKeyKind(key);
            if (result != ElementFlags.None)
            {
                return result;
            }
        }
        if (!(key == ManifestStrings.ResolveString(-42064030)) && !(key == ManifestStrings.ResolveString(-42031742)) && !(key == ManifestStrings.ResolveString(-42065582)) && !(key == ManifestStrings.ResolveString(-42018245)) && !(key == ManifestStrings.ResolveString(-42041916)) && !(key == ManifestStrings.ResolveString(-42031638)))
        {
            return ElementFlags.None;
        }
        return ElementFlags.Simple;
    }

    public override void Accept(ContentVisitor visitor)
    {
        try
        {
            if (!visitor.BeginElement(this))
            {
                return;
            }
            // The base is visited before SetVisitor. The finally block detaches the visitor and
            // calls EndElement, even when BeginElement returned false.
            base.Accept(visitor);
            this.SetVisitor(visitor);
            TypedArrayElement inner;
            if ((inner = this.GetInnerElement()) != null)
            {
                inner.Accept(visitor);
            }
            if (inner == null)
            {
                visitor.BeginBlock();
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42064030));
            // A missing GetBitDepth value opens a block. A present value is emitted as an operator
            // unless it equals 4, so 8 writes "8" while 4 writes nothing.
            int? res_BitsPerComponent = this.GetBitDepth();
            if (res_BitsPerComponent == null)
            {
                visitor.BeginBlock();
            }
            if (res_BitsPerComponent != null && res_BitsPerComponent.GetValueOrDefault() != 4)
            {
                visitor.ProcessOperator(res_BitsPerComponent.ToString());
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42031742));
            // The first, second and third values only affect output when absent, each opening a
            // block; present values write nothing.
            if (!this.GetFirstValue().HasValue)
            {
                visitor.BeginBlock();
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42065582));
            if (!this.GetSecondValue().HasValue)
            {
                visitor.BeginBlock();
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42018245));
            IList<double> paramArry = this.GetDoubleValues();
            if (paramArry == null)
            {
                visitor.BeginBlock();
            }
            // Each double is read while doubleItems carries the visitor, and the value itself is
            // discarded. The visitor is removed in finally, even if a read throws.
            if (paramArry != null)
            {
                int count = paramArry.Count;
                try
                {
                    this.doubleItems.SetVisitor(this.GetVisitor());
                    for (int i = 0; i < count; i++)
                    {
                        _ = paramArry[i];
                    }
                }
                finally
                {
                    this.doubleItems.SetVisitor(null!);
                }
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42041916));
            WebAlvetor.IG.Elements.ArrayElement<SampleElement> arr = this.GetStyleValues();
            // Unlike the other keys, a missing style list opens no block. Null entries are skipped
            // and the rest are visited in list order.
            if (arr != null)
            {
                int count2 = arr.Count;
                try
                {
                    this.styleItems.SetVisitor(this.GetVisitor());
                    for (int j = 0; j < count2; j++)
                    {
                        SampleElement sample = arr[j];
                        if (sample != null)
                        {
                            sample.Accept(visitor);
                        }
                    }
                }
                finally
                {
                    this.styleItems.SetVisitor(null!);
                }
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42031638));
            if (!this.GetThirdValue().HasValue)
            {
                visitor.BeginBlock();
            }
        }
        catch (Exception ex)
        {
            visitor.ReportError(this, ex);
        }
        finally
        {
            this.SetVisitor(null!);
            visitor.EndElement(this);
        }
    }

    public TypedArrayElement GetInnerElement()
    {
        return this.GetBindingElement();
    }

    public int? GetFirstValue()
    {
        return this.GetIntValue(ManifestStrings.ResolveString(-42031742));
    }

    public void SetFirstValue(int? value)
    {
        this.SetIntValue(ManifestStrings.ResolveString(-42031742), value);
    }

    public int? GetSecondValue()
    {
        return this.GetIntValue(ManifestStrings.ResolveString(-42065582));
    }

    public void SetSecondValue(int? value)
    {
        this.SetIntValue(ManifestStrings.ResolveString(-42065582), value);
    }

    public int? GetThirdValue()
    {
        return this.GetIntValue(ManifestStrings.ResolveString(-42031638));
    }

    public void SetThirdValue(int? value)
    {
        this.SetIntValue(ManifestStrings.ResolveString(-42031638), value);
    }

    public override void ResetElements()
    {
        base.ResetElements();
        this.doubleItems = null!;
        this.styleItems = null!;
    }

    private static class SharedStyleHolder
    {
        public static WebAlvetor.IG.Elements.Element.ElementFactory sharedStyle;
    }
}
