/*
 * Exposes a page-like dictionary with a source string, several child elements and an enabled flag,
 * and reports them to a ContentVisitor key by key. The parameterless constructor makes the
 * instance own its atom, and the other constructors keep that unless CreateMode.Share overrides
 * it. GetKeyKind refines the base classification by key length and by a single character before it
 * compares the full key. Accept walks each key in a fixed order and sends selected string and name
 * values to ProcessOperator. ResetElements drops the child elements cached in the fields.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class FormElement4 : PageElement2
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected Element Header;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected Element Footer;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected FormFieldElement Style;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected RectangleElement Layout;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected DimensionElement Action;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected Element Content;

    public FormElement4()
    {
        // Ownership defaults to true, so CreateMode.Default in the element constructor leaves the
        // instance owning its atom.
        SetOwnsAtom(true);
    }

    public FormElement4(Atom atom, IndirectObject document) : this()
    {
        if (!Initialize(atom, document))
        {
            throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
        }
    }

    public FormElement4(IndirectObject document) : this()
    {
        if (!Initialize(document))
        {
            throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
        }
    }

    public FormElement4(Element element, CreateMode mode = CreateMode.Default) : this()
    {
        if (mode == CreateMode.Own) SetOwnsAtom(true);
        if (mode == CreateMode.Share) SetOwnsAtom(false);
        AttachDocument(element.GetDocument());
    }

    internal override void CollectKeys(List<string> keys)
    {
        base.CollectKeys(keys);
        keys.AddRange(new string[] {
            ManifestStrings.ResolveString(-42070989),
            ManifestStrings.ResolveString(-42009317)
        });
    }

    public override ElementFlags GetKeyKind(string key)
    {
        ElementFlags kind = base.GetKeyKind(key);
        // The base result wins when it is not None. A null key skips the switch and keeps None.
        if (kind != ElementFlags.None) return kind;
        if (key != null)
        {
            // Key length and one character narrow the search before a single string comparison.
            // For example, a three-character key ending in 'Q' matches no case and stays None, as
            // does any key of another length than 3 or 7.
            switch (key.Length)
            {
                case 3:
                    switch (key[2])
                    {
                        case 'A':
                            if (key == ManifestStrings.ResolveString(-42009233)) kind = ElementFlags.Known;
                            break;
                        case 'B':
                            if (key == ManifestStrings.ResolveString(-42009229)) kind = ElementFlags.Known;
                            break;
                        case 'D':
                            if (key == ManifestStrings.ResolveString(-42009317)) kind = ElementFlags.Known;
                            break;
                        case 'I':
                            if (key == ManifestStrings.ResolveString(-42009243)) kind = ElementFlags.Known;
                            break;
                        case 'O':
                            // This key alone is classified as ContentStream rather than Known.
                            if (key == ManifestStrings.ResolveString(-42009273)) kind = ElementFlags.ContentStream;
                            break;
                        case 'U':
                            // This key is marked Inheritable rather than Known.
                            if (key == ManifestStrings.ResolveString(-42009271)) kind = ElementFlags.Inheritable;
                            break;
                        case 'V':
                            if (key == ManifestStrings.ResolveString(-42009327)) kind = ElementFlags.Known;
                            break;
                    }
                    break;
                case 7:
                    if (key == ManifestStrings.ResolveString(-42070989)) kind = ElementFlags.Known;
                    break;
            }
        }
        return kind;
    }

    public override void Accept(ContentVisitor visitor)
    {
        // Exceptions from any child are reported through ReportError. The finally block clears the
        // visitor and calls EndElement on every path, including the early return.
        try
        {
            if (!visitor.BeginElement(this))
                return;
            base.Accept(visitor);
            SetVisitor(visitor);

            visitor.BeginKey(ManifestStrings.ResolveString(-42070989));
            string source = GetSource();
            // A null source opens an empty block. A non-null source goes to ProcessOperator unless
            // it equals one particular resolved value.
            if (source == null)
                visitor.BeginBlock();
            if (source != ManifestStrings.ResolveString(-42009251) && source != null)
                visitor.ProcessOperator(source);

            visitor.BeginKey(ManifestStrings.ResolveString(-42009317));
            Element header = GetHeader();
            if (header != null) header.Accept(visitor);

            visitor.BeginKey(ManifestStrings.ResolveString(-42009327));
            Element footer = GetFooter();
            // The footer is examined by atom kind. A number or string value is only read.
            if (footer != null && footer.GetAtom() is NumberAtom number)
                _ = number.IntValue;
            // A name footer is passed to ProcessOperator unless its text is null or equals one of
            // three resolved values.
            if (footer != null && footer.GetAtom() is NameAtom name)
            {
                string text = name.Text;
                if (text != ManifestStrings.ResolveString(-42070790)
                    && text != ManifestStrings.ResolveString(-42054987)
                    && text != ManifestStrings.ResolveString(-42071005)
                    && text != null)
                {
                    visitor.ProcessOperator(text);
                }
            }
            if (footer != null && footer.GetAtom() is StringAtom stringAtom)
                _ = stringAtom.Text;
            // Whatever its atom kind, a present footer is then visited as an element.
            if (footer != null)
                footer.Accept(visitor);

            visitor.BeginKey(ManifestStrings.ResolveString(-42009233));
            FormFieldElement style = GetStyle();
            if (style != null) style.Accept(visitor);

            visitor.BeginKey(ManifestStrings.ResolveString(-42009243));
            // The flag is read under its key, but no value from it is reported to the visitor.
            GetEnabled();

            visitor.BeginKey(ManifestStrings.ResolveString(-42009229));
            RectangleElement layout = GetLayout();
            if (layout != null) layout.Accept(visitor);

            visitor.BeginKey(ManifestStrings.ResolveString(-42009271));
            DimensionElement action = GetAction();
            if (action != null) action.Accept(visitor);

            visitor.BeginKey(ManifestStrings.ResolveString(-42009273));
            Element content = GetContent();
            if (content != null) content.Accept(visitor);
        }
        catch (Exception ex)
        {
            visitor.ReportError(this, ex);
        }
        finally
        {
            SetVisitor(null);
            visitor.EndElement(this);
        }
    }

    /// <summary>
    /// Reads and writes the same dictionary key that Accept opens for the flag; null stands for no
    /// value.
    /// </summary>
    public bool? GetEnabled()
    {
        return GetBoolValue(ManifestStrings.ResolveString(-42009243));
    }

    public void SetEnabled(bool? value)
    {
        SetBoolValue(ManifestStrings.ResolveString(-42009243), value);
    }

    public override void ResetElements()
    {
        // After the base reset, all six cached child fields are cleared together.
        base.ResetElements();
        Header = null;
        Footer = null;
        Style = null;
        Layout = null;
        Action = null;
        Content = null;
    }

    private static class HandlerCache
    {
        public static Element.ElementFactory Handler;
    }
}
