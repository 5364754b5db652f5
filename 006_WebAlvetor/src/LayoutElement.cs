/*
 * An element type based on NamedTextElement that adds a text name, a text value and an integer
 * count, reports their keys as known, and writes them in order to a ContentVisitor. Its
 * constructors either initialize from an atom or a document and throw on failure, or attach to
 * another element's document with optional atom ownership.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed class LayoutElement : NamedTextElement
{
    public LayoutElement() : base()
    {
    }
    public LayoutElement(Atom a, IndirectObject doc) : this()
    {
        if (!Initialize(a, doc))
            throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
    }
    public LayoutElement(IndirectObject doc) : this()
    {
        if (!Initialize(doc))
            throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
    }
    public LayoutElement(Element element, CreateMode constraint = CreateMode.Default) : this()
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
        x.AddRange(new string[] { ManifestStrings.ResolveString(-42045496), ManifestStrings.ResolveString(-42070790) });
    }
    /// <summary>
    /// Base classes answer first; a key matching none of the three checked here yields 0.
    /// </summary>
    public override ElementFlags GetKeyKind(string key)
    {
        ElementFlags kind;
        kind = base.GetKeyKind(key);
        if (kind != 0)
        {
            return kind;
        }
        if (key == ManifestStrings.ResolveString(-42045466))
            kind = ElementFlags.Known;
        else if (key == ManifestStrings.ResolveString(-42045496))
            kind = ElementFlags.Known;
        else if (key == ManifestStrings.ResolveString(-42070790))
            kind = ElementFlags.Known;
        return kind;
    }
    /// <summary>
    /// If BeginElement returns false nothing is written, yet EndElement still runs in finally. Any
    /// exception is passed to ReportError.
    /// </summary>
    public override void Accept(ContentVisitor doc)
    {
        try
        {
            if (!doc.BeginElement(this)) return;
            base.Accept(doc);
            SetVisitor(doc);
            doc.BeginKey(ManifestStrings.ResolveString(-42045466));
            string str = GetTextName();
            // A null name writes nothing, and a name equal to a fixed default string is also left
            // out.
            if ((str != ManifestStrings.ResolveString(-42018350)) && (str != null)) doc.ProcessOperator(str);
            doc.BeginKey(ManifestStrings.ResolveString(-42045496));
            string y = GetTextValue();
            // A null value opens an empty block instead of writing an operator; a value equal to a
            // fixed default string is left out.
            if (y == null) doc.BeginBlock();
            if ((y != ManifestStrings.ResolveString(-42070790)) && (y != null)) doc.ProcessOperator(y);
            doc.BeginKey(ManifestStrings.ResolveString(-42070790));
            // Without a count only an empty block is opened; a present count writes nothing here.
            if (!(GetCount().HasValue))
                doc.BeginBlock();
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
    public int? GetCount()
    {
        return GetIntValue(ManifestStrings.ResolveString(-42070790));
    }
    public void SetCount(int? value)
    {
        SetIntValue(ManifestStrings.ResolveString(-42070790), value);
    }
    public override void ResetElements()
    {
        base.ResetElements();
    }
}
