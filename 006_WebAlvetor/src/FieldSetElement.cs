/*
 * Wraps a dictionary atom as an element with three string-like entries and seven child entries,
 * and walks them for a ContentVisitor. Construction and initialization follow the same pattern as
 * the other element types: a non-dictionary atom is rejected, and a parent supplies the document.
 * GetKeyKind sorts ten keys into two levels once the base class has had its say. Accept announces
 * every key in order, even those it does not forward. It filters out null and excluded string
 * values, visits present children, and always ends with SetVisitor(null) and EndElement.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class FieldSetElement : Element
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected TextElement4 Title;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected TextArrayElement Toolbar;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected FormElement Icon;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected GroupElement20<TypedArrayElement> Items;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ColorProfileElement Table;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected TableElement Border;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected StyledElement2 Footer;

    /// <summary>
    /// Unlike elements that set ownership here, this constructor leaves the owning state as the
    /// base class sets it.
    /// </summary>
    public FieldSetElement()
    {
    }

    public FieldSetElement(Atom atom, IndirectObject document) : this()
    {
        if (!Initialize(atom, document))
        {
            throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
        }
    }

    public FieldSetElement(IndirectObject document) : this()
    {
        if (!Initialize(document))
        {
            throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
        }
    }

    public FieldSetElement(Element parent, CreateMode mode = CreateMode.Default) : this()
    {
        // Only Owned and Borrowed change ownership; Default keeps whatever the base class chose.
        // The parent must not be null.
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

    public override bool Initialize(Atom atom, IndirectObject document)
    {
        // True only when base initialization succeeds and the resulting atom is a DictAtom;
        // otherwise the atom is not inspected.
        return base.Initialize(atom, document) && GetAtom() is DictAtom;
    }

    internal override void CollectKeys(List<string> keys)
    {
        // Appends two keys after the base class's own keys.
        base.CollectKeys(keys);
        keys.AddRange(new string[]
        {
            ManifestStrings.ResolveString(-42072821),
            ManifestStrings.ResolveString(-42072805)
        });
    }

    public override ElementFlags GetKeyKind(string key)
    {
        ElementFlags flags = base.GetKeyKind(key);
        // Base classification takes precedence. Of the remaining keys, the first group yields
        // Level0, the second Level10, and any other key returns zero.
        if (flags != 0)
        {
            return flags;
        }
        if (key == ManifestStrings.ResolveString(-42045466)
            || key == ManifestStrings.ResolveString(-42072705)
            || key == ManifestStrings.ResolveString(-42071005)
            || key == ManifestStrings.ResolveString(-42072811)
            || key == ManifestStrings.ResolveString(-42072736))
        {
            flags = ElementFlags.Level0;
        }
        else if (key == ManifestStrings.ResolveString(-42072821)
            || key == ManifestStrings.ResolveString(-42045604)
            || key == ManifestStrings.ResolveString(-42072760)
            || key == ManifestStrings.ResolveString(-42072805)
            || key == ManifestStrings.ResolveString(-42072763))
        {
            flags = ElementFlags.Level10;
        }
        return flags;
    }

    public override void Accept(ContentVisitor visitor)
    {
        try
        {
            // A refused element still reaches the finally block, so the visitor always gets a
            // matching EndElement.
            if (!visitor.BeginElement(this))
            {
                return;
            }
            base.Accept(visitor);
            SetVisitor(visitor);

            visitor.BeginKey(ManifestStrings.ResolveString(-42045466));
            string caption = GetCaption();
            // Forwarded only when non-null and different from the one excluded resolved string.
            if (caption != ManifestStrings.ResolveString(-42073910) && caption != null)
            {
                visitor.ProcessOperator(caption);
            }

            visitor.BeginKey(ManifestStrings.ResolveString(-42072705));
            TextElement4 title = GetTitle();
            if (title != null)
            {
                title.Accept(visitor);
            }

            visitor.BeginKey(ManifestStrings.ResolveString(-42071005));
            GetKind();

            visitor.BeginKey(ManifestStrings.ResolveString(-42072811));
            TextArrayElement toolbar = GetToolbar();
            if (toolbar != null)
            {
                toolbar.Accept(visitor);
            }

            visitor.BeginKey(ManifestStrings.ResolveString(-42072736));
            string label = GetLabel();
            // Four resolved strings and null are excluded; any other label, including an empty
            // one, goes to ProcessOperator.
            if (label != ManifestStrings.ResolveString(-42071005)
                && label != ManifestStrings.ResolveString(-42055035)
                && label != ManifestStrings.ResolveString(-42072751)
                && label != ManifestStrings.ResolveString(-42070798)
                && label != null)
            {
                visitor.ProcessOperator(label);
            }

            visitor.BeginKey(ManifestStrings.ResolveString(-42072821));
            FormElement icon = GetIcon();
            if (icon != null)
            {
                // The visitor receives EndBlock before an icon that has no reference; the border
                // below follows the same rule, while the other children are visited without it.
                if (icon.GetReference() == null && GetVisitor() != null)
                {
                    GetVisitor().EndBlock();
                }
                icon.Accept(visitor);
            }

            visitor.BeginKey(ManifestStrings.ResolveString(-42045604));
            GroupElement20<TypedArrayElement> items = GetItems();
            if (items != null)
            {
                items.Accept(visitor);
            }

            visitor.BeginKey(ManifestStrings.ResolveString(-42072760));
            ColorProfileElement table = GetTable();
            if (table != null)
            {
                table.Accept(visitor);
            }

            visitor.BeginKey(ManifestStrings.ResolveString(-42072805));
            TableElement border = GetBorder();
            if (border != null)
            {
                if (border.GetReference() == null && GetVisitor() != null)
                {
                    GetVisitor().EndBlock();
                }
                border.Accept(visitor);
            }

            visitor.BeginKey(ManifestStrings.ResolveString(-42072763));
            StyledElement2 footer = GetFooter();
            if (footer != null)
            {
                footer.Accept(visitor);
            }
        }
        catch (Exception ex)
        {
            // Errors are reported rather than rethrown, and the remaining keys of this element are
            // skipped.
            visitor.ReportError(this, ex);
        }
        finally
        {
            // Clears the visitor and closes the element on every path, including early refusal.
            SetVisitor(null);
            visitor.EndElement(this);
        }
    }

    public string GetCaption()
    {
        return GetStringValue(ManifestStrings.ResolveString(-42045466));
    }

    public void SetCaption(string value)
    {
        SetStringValue(ManifestStrings.ResolveString(-42045466), value);
    }

    public string GetKind()
    {
        return GetNameValue(ManifestStrings.ResolveString(-42071005));
    }

    public void SetKind(string value)
    {
        SetNameValue(ManifestStrings.ResolveString(-42071005), value);
    }

    public string GetLabel()
    {
        return GetStringValue(ManifestStrings.ResolveString(-42072736));
    }

    public void SetLabel(string value)
    {
        SetStringValue(ManifestStrings.ResolveString(-42072736), value);
    }

    public override void ResetElements()
    {
        // The base reset runs first, then all seven cached child fields are dropped; the three
        // string-like entries have no fields.
        base.ResetElements();
        Title = null;
        Toolbar = null;
        Icon = null;
        Items = null;
        Table = null;
        Border = null;
        Footer = null;
    }
}
