/*
 * Wraps a dictionary atom as a form-field element with typed accessors for its string and name
 * entries, and with child elements for the header, footer, body and content. Construction or
 * Initialize first binds it to an atom and document. GetKeyKind and CollectKeys tell the shared
 * Element machinery which keys this type understands. Accept then walks those keys in a fixed
 * order, handing each present value or child to a ContentVisitor. The four child fields are
 * cleared by ResetElements.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class FormField : Element
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected ArrayValueElement Header;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected ColorSpaceElement3 Footer;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected ListElement2 Body;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected Element Content;
    public FormField() { }
    /// <summary>
    /// Throws ArgumentException when Initialize rejects the atom, for example when it is not a
    /// DictAtom.
    /// </summary>
    public FormField(Atom atom, IndirectObject document) : this()
    {
        if (!Initialize(atom, document))
        {
            throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
        }
    }
    public FormField(IndirectObject document) : this()
    {
        if (!Initialize(document))
        {
            throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
        }
    }
    /// <summary>
    /// Owned and Shared set atom ownership explicitly, while Default leaves the inherited setting
    /// unchanged. Only the given element's document is attached, not the element itself.
    /// </summary>
    public FormField(Element element, CreateMode mode = CreateMode.Default) : this()
    {
        if (mode == CreateMode.Owned)
        {
            SetOwnsAtom(true);
        }
        if (mode == CreateMode.Shared)
        {
            SetOwnsAtom(false);
        }
        AttachDocument(element.GetDocument());
    }
    public override bool Initialize(Atom atom, IndirectObject document)
    {
        // The base binding must succeed and the bound atom must be a dictionary; both are needed
        // for the keyed accessors below.
        return base.Initialize(atom, document) && GetAtom() is DictAtom;
    }
    internal override void CollectKeys(List<string> keys)
    {
        base.CollectKeys(keys);
        // Adds six of the keys handled in GetKeyKind to whatever the base class collected.
        keys.AddRange(new string[6] { ManifestStrings.ResolveString(-42045496), ManifestStrings.ResolveString(-42020581), ManifestStrings.ResolveString(-42008872), ManifestStrings.ResolveString(-42020485), ManifestStrings.ResolveString(-42012468), ManifestStrings.ResolveString(-42020541) });
    }
    public override ElementFlags GetKeyKind(string key)
    {
        ElementFlags result = base.GetKeyKind(key);
        // A non-zero kind from the base class wins, so inherited keys are never reclassified here.
        if (result != 0)
        {
            return result;
        }
        if (key != null)
        {
            // Nine keys, including the name, title, target, source, alt-text and style entries
            // read by the accessors, are simple values. Keys not matched here keep result 0.
            if (key == ManifestStrings.ResolveString(-42045466)
                || key == ManifestStrings.ResolveString(-42045496)
                || key == ManifestStrings.ResolveString(-42020522)
                || key == ManifestStrings.ResolveString(-42020581)
                || key == ManifestStrings.ResolveString(-42020424)
                || key == ManifestStrings.ResolveString(-42008872)
                || key == ManifestStrings.ResolveString(-42020485)
                || key == ManifestStrings.ResolveString(-42012468)
                || key == ManifestStrings.ResolveString(-42020541))
            {
                result = ElementFlags.Simple;
            }
            else if (key == ManifestStrings.ResolveString(-42020465))
            {
                // This is the key under which Accept visits the footer child, which is the only
                // one classed as indirect.
                result = ElementFlags.Indirect;
            }
        }
        return result;
    }
    public override void Accept(ContentVisitor visitor)
    {
        try
        {
            if (!visitor.BeginElement(this))
            {
                // This early return still runs the finally block, so EndElement is called and the
                // stored visitor is cleared even though the element was not visited.
                return;
            }
            base.Accept(visitor);
            // The visitor is stored for the duration of the walk so that code reached through
            // GetVisitor can use it. It is reset to null in finally.
            SetVisitor(visitor);
            visitor.BeginKey(ManifestStrings.ResolveString(-42045466));
            string text = GetName20();
            // The name is only passed on as an operator when it is present and differs from one
            // specific resolved string.
            if (!(text == ManifestStrings.ResolveString(-42022068)) && text != null)
            {
                visitor.ProcessOperator(text);
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42045496));
            // A missing title makes the visitor open a block, and a missing source does the same
            // below.
            if (GetTitle() == null)
            {
                visitor.BeginBlock();
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42020522));
            GetTarget();
            visitor.BeginKey(ManifestStrings.ResolveString(-42020581));
            if (GetSource() == null)
            {
                visitor.BeginBlock();
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42020424));
            GetAltText();
            visitor.BeginKey(ManifestStrings.ResolveString(-42008872));
            GetStyle();
            visitor.BeginKey(ManifestStrings.ResolveString(-42020485));
            ArrayValueElement header = GetHeader();
            if (header != null)
            {
                // A header with no reference closes the current block on the stored visitor before
                // the header visits itself.
                if (header.GetReference() == null && GetVisitor() != null)
                {
                    GetVisitor().EndBlock();
                }
                header.Accept(visitor);
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42020465));
            ColorSpaceElement3 footer = GetFooter();
            if (footer != null)
            {
                footer.Accept(visitor);
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42012468));
            ListElement2 body = GetBody();
            if (body != null)
            {
                body.Accept(visitor);
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42020541));
            Element element = GetContent();
            if (element != null)
            {
                element.Accept(visitor);
            }
        }
        catch (Exception error)
        {
            // Any exception from a getter or child visit is reported against this element instead
            // of propagating. The keys after the failure point are then skipped.
            visitor.ReportError(this, error);
        }
        finally
        {
            SetVisitor(null);
            visitor.EndElement(this);
        }
    }
    public string GetName20()
    {
        // The name and title are read as string values, while target, source, alt text and style
        // are read as name values through GetNameValue.
        return GetStringValue(ManifestStrings.ResolveString(-42045466));
    }
    public void SetName(string value)
    {
        SetStringValue(ManifestStrings.ResolveString(-42045466), value);
    }
    public string GetTitle()
    {
        return GetStringValue(ManifestStrings.ResolveString(-42045496));
    }
    public void SetTitle(string value)
    {
        SetStringValue(ManifestStrings.ResolveString(-42045496), value);
    }
    public string GetTarget()
    {
        return GetNameValue(ManifestStrings.ResolveString(-42020522));
    }
    public void SetTarget(string value)
    {
        SetNameValue(ManifestStrings.ResolveString(-42020522), value);
    }
    public string GetSource()
    {
        return GetNameValue(ManifestStrings.ResolveString(-42020581));
    }
    public void SetSource(string value)
    {
        SetNameValue(ManifestStrings.ResolveString(-42020581), value);
    }
    public string GetAltText()
    {
        return GetNameValue(ManifestStrings.ResolveString(-42020424));
    }
    public void SetAltText(string value)
    {
        SetNameValue(ManifestStrings.ResolveString(-42020424), value);
    }
    public string GetStyle()
    {
        return GetNameValue(ManifestStrings.ResolveString(-42008872));
    }
    public void SetStyle(string value)
    {
        SetNameValue(ManifestStrings.ResolveString(-42008872), value);
    }
    public override void ResetElements()
    {
        // Clears the base state first, then drops all four child references.
        base.ResetElements();
        Header = null;
        Footer = null;
        Body = null;
        Content = null;
    }
}
