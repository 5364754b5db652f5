/*
 * An element type extending GroupElement15 with five keys of its own, which it reports as known
 * and writes to a ContentVisitor in a fixed order. Three constructors build from an atom or a
 * document and throw if Initialize fails. The fourth only attaches to another element's document,
 * optionally setting atom ownership. ResetElements clears three child fields, and priority is read
 * and written as a nullable integer.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class GroupElement2 : GroupElement15
{
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected GroupElement styleNode;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected ObjectGroupElement annotation;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected Element container;
    public GroupElement2() : base()
    {
    }
    public GroupElement2(Atom a, IndirectObject doc) : this()
    {
        if (!Initialize(a, doc))
            throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
    }
    public GroupElement2(IndirectObject doc) : this()
    {
        if (!Initialize(doc))
            throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
    }
    /// <summary>
    /// CreateMode.Default leaves atom ownership unchanged; only the document is taken from element,
    /// not its content.
    /// </summary>
    public GroupElement2(Element element, CreateMode constraint = CreateMode.Default) : this()
    {
        if (constraint == CreateMode.Owned)
            SetOwnsAtom(true);
        else if (constraint == CreateMode.Shared)
            SetOwnsAtom(false);
        AttachDocument(element.GetDocument());
    }
    internal override void CollectKeys(List<string> x)
    {
        base.CollectKeys(x);
        // These are the same five keys that GetKeyKind reports as known below.
        x.AddRange(new string[] { ManifestStrings.ResolveString(-42045496), ManifestStrings.ResolveString(-42055027), ManifestStrings.ResolveString(-42011870), ManifestStrings.ResolveString(-42023693), ManifestStrings.ResolveString(-42018067) });
    }
    /// <summary>
    /// Base classes answer first and a nonzero result is returned unchanged; a key matching none of
    /// the five yields 0.
    /// </summary>
    public override ElementFlags GetKeyKind(string key)
    {
        ElementFlags kind;
        kind = base.GetKeyKind(key);
        if (kind != 0)
        {
            return kind;
        }
        if (key == ManifestStrings.ResolveString(-42045496))
            kind = ElementFlags.Known;
        else if (key == ManifestStrings.ResolveString(-42055027))
            kind = ElementFlags.Known;
        else if (key == ManifestStrings.ResolveString(-42011870))
            kind = ElementFlags.Known;
        else if (key == ManifestStrings.ResolveString(-42023693))
            kind = ElementFlags.Known;
        else if (key == ManifestStrings.ResolveString(-42018067))
            kind = ElementFlags.Known;
        return kind;
    }
    /// <summary>
    /// If BeginElement returns false nothing is written, but the finally block still calls
    /// EndElement. Exceptions go to ReportError instead of propagating.
    /// </summary>
    public override void Accept(ContentVisitor doc)
    {
        try
        {
            if (!doc.BeginElement(this))
                return;
            base.Accept(doc);
            // The visitor stays reachable through GetVisitor while children are written and is
            // cleared in the finally block.
            SetVisitor(doc);
            doc.BeginKey(ManifestStrings.ResolveString(-42045496));
            string str = GetKind();
            // A null kind opens an empty block; a kind equal to a fixed default string is left
            // out.
            if (str == null)
                doc.BeginBlock();
            if (str != ManifestStrings.ResolveString(-42070201) && str != null)
              doc.ProcessOperator(str);
            doc.BeginKey(ManifestStrings.ResolveString(-42055027));
            GroupElement style = GetStyleNode();
            if (style != null)
                style.Accept(doc);
            doc.BeginKey(ManifestStrings.ResolveString(-42011870));
            ObjectGroupElement group = GetAnnotation();
            if (group != null)
            {
                // A group with no reference has the visitor's current block closed before the
                // group is written.
                if (group.GetReference() == null && GetVisitor() != null)
                    GetVisitor().EndBlock();
                group.Accept(doc);
            }
            doc.BeginKey(ManifestStrings.ResolveString(-42023693));
            // Only priorities below 0 or above 4 are written; null and 0 to 4 make both lifted
            // comparisons false.
            int? priority = GetPriority();
            if (priority < 0)
                doc.ProcessOperator(priority.ToString());
            if (priority > 4)
                doc.ProcessOperator(priority.ToString());
            doc.BeginKey(ManifestStrings.ResolveString(-42018067));
            Element element = GetContainer();
            if (element != null)
                element.Accept(doc);
        }
        catch (Exception exc)
        {
            doc.ReportError(this, exc);
        }
        finally
        {
            SetVisitor(null);
            doc.EndElement(this);
        }
    }
    public int? GetPriority()
    {
        return GetIntValue(ManifestStrings.ResolveString(-42023693));
    }
    public void SetPriority(int? value)
    {
        SetIntValue(ManifestStrings.ResolveString(-42023693), value);
    }
    /// <summary>
    /// Clears this type's three child fields after the base reset.
    /// </summary>
    public override void ResetElements()
    {
        base.ResetElements();
        styleNode = null;
        annotation = null;
        container = null;
    }
    private static class ElementDefaults
    {
        public static Element.ElementFactory Fallback;
    }
}
