/*
 * Wraps an element whose numeric array should hold values between 0 and 1, and walks it for a
 * ContentVisitor. Alongside the array it holds a subtype name, three child elements and a Text
 * entry. Accept announces every key in a fixed order. It passes on a subtype that is not null or
 * excluded, visits the present children, and reports each out-of-range number through
 * ProcessOperator. It always clears the visitor and calls EndElement.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class UnitIntervalElement : ElementBase3
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected GroupElement16 Metadata;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<double> Values;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ShapeElement Layout;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected RectangleElement Style;

    public UnitIntervalElement()
    {
        // Elements start owning their atom; only CreateMode.Borrowed in the parent constructor
        // turns this off.
        SetOwnsAtom(true);
    }

    public UnitIntervalElement(Atom atom, IndirectObject document) : this()
    {
        if (!Initialize(atom, document))
        {
            throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
        }
    }

    public UnitIntervalElement(IndirectObject document) : this()
    {
        if (!Initialize(document))
        {
            throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
        }
    }

    public UnitIntervalElement(Element parent, CreateMode mode = CreateMode.Default) : this()
    {
        if (mode == CreateMode.Owned)
        {
            SetOwnsAtom(true);
        }
        if (mode == CreateMode.Borrowed)
        {
            SetOwnsAtom(false);
        }
        AttachDocument(parent.GetDocument());
    }

    internal override void CollectKeys(List<string> keys)
    {
        base.CollectKeys(keys);
        // Only the subtype key is appended to the base keys, although GetKeyKind classifies six.
        keys.AddRange(new string[] { ManifestStrings.ResolveString(-42070989) });
    }

    public override ElementFlags GetKeyKind(string key)
    {
        ElementFlags flags = base.GetKeyKind(key);
        // Base results take precedence. The six keys map to Level0, Level0, Level4, Level5, Level5
        // and Level6, and any other key returns zero.
        if (flags != 0)
        {
            return flags;
        }
        if (key == ManifestStrings.ResolveString(-42070989))
        {
            flags = ElementFlags.Level0;
        }
        else if (key == ManifestStrings.ResolveString(-42072913))
        {
            flags = ElementFlags.Level0;
        }
        else if (key == ManifestStrings.ResolveString(-42072924))
        {
            flags = ElementFlags.Level4;
        }
        else if (key == ManifestStrings.ResolveString(-42072899))
        {
            flags = ElementFlags.Level5;
        }
        else if (key == ManifestStrings.ResolveString(-42074090))
        {
            flags = ElementFlags.Level5;
        }
        else if (key == ManifestStrings.ResolveString(-42074012))
        {
            flags = ElementFlags.Level6;
        }
        return flags;
    }

    public override void Accept(ContentVisitor visitor)
    {
        try
        {
            if (!visitor.BeginElement(this))
            {
                return;
            }
            base.Accept(visitor);
            SetVisitor(visitor);

            visitor.BeginKey(ManifestStrings.ResolveString(-42070989));
            string subtype = GetSubtype();
            // A missing subtype makes the visitor enter a block; the null value is then excluded
            // from ProcessOperator by the check below.
            if (subtype == null)
            {
                visitor.BeginBlock();
            }
            if (subtype != ManifestStrings.ResolveString(-42072950) && subtype != null)
            {
                visitor.ProcessOperator(subtype);
            }

            visitor.BeginKey(ManifestStrings.ResolveString(-42072913));
            GroupElement16 metadata = GetMetadata();
            if (metadata != null)
            {
                metadata.Accept(visitor);
            }

            visitor.BeginKey(ManifestStrings.ResolveString(-42072924));
            IList<double> values = GetValues();
            if (values != null)
            {
                // The count is read once before the loop, and the array field shares the visitor
                // only until finally clears it.
                int count = values.Count;
                try
                {
                    Values.SetVisitor(GetVisitor());
                    for (int i = 0; i < count; i++)
                    {
                        double value = values[i];
                        // Each value outside the closed range 0 to 1 is reported as its
                        // current-culture string. For {0.5, -0.2, 1.3}, only -0.2 and 1.3 are
                        // passed on, while 0 and 1 themselves pass silently. NaN fails both
                        // comparisons and is not reported.
                        if (value < 0d)
                        {
                            visitor.ProcessOperator(value.ToString());
                        }
                        if (value > 1d)
                        {
                            visitor.ProcessOperator(value.ToString());
                        }
                    }
                }
                finally
                {
                    Values.SetVisitor(null);
                }
            }

            visitor.BeginKey(ManifestStrings.ResolveString(-42072899));
            ShapeElement layout = GetLayout();
            if (layout != null)
            {
                layout.Accept(visitor);
            }

            visitor.BeginKey(ManifestStrings.ResolveString(-42074090));
            RectangleElement style = GetStyle();
            if (style != null)
            {
                style.Accept(visitor);
            }

            visitor.BeginKey(ManifestStrings.ResolveString(-42074012));
            _ = Text;
        }
        catch (Exception ex)
        {
            // Any exception ends the walk of this element and is handed to ReportError.
            visitor.ReportError(this, ex);
        }
        finally
        {
            // Runs after success, refusal or error, so the visitor is detached and the element
            // always closed.
            SetVisitor(null);
            visitor.EndElement(this);
        }
    }

    public override string Text
    {
        // Text is read from and written to a string entry under its own key rather than a field,
        // so ResetElements leaves it untouched.
        get { return GetStringValue(ManifestStrings.ResolveString(-42074012)); }
        set { SetStringValue(ManifestStrings.ResolveString(-42074012), value); }
    }

    public override void ResetElements()
    {
        // After the base reset the four cached child fields are dropped.
        base.ResetElements();
        Metadata = null;
        Values = null;
        Layout = null;
        Style = null;
    }
}
