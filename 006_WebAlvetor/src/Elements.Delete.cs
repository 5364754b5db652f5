/*
 * FlagElement is a page element with up to three keyed entries, each named by a resolved key
 * string. Its constructors start from an owned atom, then either initialise from an atom and
 * defaults, initialise from defaults alone, or attach to another element's document. Accept walks
 * the entries in a fixed order with a ContentVisitor, reports any exception to that visitor, and
 * always clears the stored visitor and ends the element.
 */
using System.Collections.Generic;

internal sealed partial class FlagElement : PageElement2
{
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected PageElement2 Content = null;

    public FlagElement()
    {
        // Every constructor chains here, so a new element owns its atom unless the Detach option
        // of the model constructor turns that off.
        SetOwnsAtom(true);
    }

    public FlagElement(WebAlvetor.IG.Atoms.Atom atom, IndirectObject defaults) : this()
    {
        // A false result from Initialize becomes an exception, so a caller never gets an element
        // whose atom and defaults were rejected.
        if (!Initialize(atom, defaults))
        {
            throw new System.ArgumentException(ManifestStrings.ResolveString(-42071591));
        }
    }

    public FlagElement(IndirectObject defaults) : this()
    {
        if (!Initialize(defaults))
        {
            throw new System.ArgumentException(ManifestStrings.ResolveString(-42070523));
        }
    }

    public FlagElement(WebAlvetor.IG.Elements.Element model, CreateMode options = CreateMode.CopyAll) : this()
    {
        // Any option other than ClearAll or Detach keeps the ownership set by this(), so CopyAll
        // leaves the atom owned.
        if (options == CreateMode.ClearAll)
        {
            SetOwnsAtom(true);
        }

        if (options == CreateMode.Detach)
        {
            SetOwnsAtom(false);
        }

        AttachDocument(model.GetDocument());
    }

    internal override void CollectKeys(List<string> names)
    {
        base.CollectKeys(names);
        names.AddRange(new string[] { ManifestStrings.ResolveString(-42070989) });
    }

    public override ElementFlags GetKeyKind(string name)
    {
        // The base class classifies keys first. Only a Void result lets this class match its own
        // three names, and a name matching none of them stays Void.
        ElementFlags rs2 = base.GetKeyKind(name);
        if (rs2 != ElementFlags.Void)
        {
            return rs2;
        }

        if (name == ManifestStrings.ResolveString(-42070989))
        {
            rs2 = ElementFlags.Single;
        }
        else if (name == ManifestStrings.ResolveString(-42010631))
        {
            rs2 = ElementFlags.Single;
        }
        else if (name == ManifestStrings.ResolveString(-42017063))
        {
            rs2 = ElementFlags.Single;
        }

        return rs2;
    }

    public override void Accept(ContentVisitor queries)
    {
        try
        {
            // When BeginElement declines, nothing is visited, but the finally block still runs, so
            // SetVisitor(null) and EndElement are called anyway.
            if (!queries.BeginElement(this)) return;
            base.Accept(queries);
            SetVisitor(queries);

            queries.BeginKey(ManifestStrings.ResolveString(-42070989));
            {
                string s = GetSource();
                // A null source opens a block, one specific resolved value emits nothing, and any
                // other string is passed on as an operator.
                if (s == null) queries.BeginBlock();
                else if (s == ManifestStrings.ResolveString(-42070821)) { }
                else if (s != null) queries.ProcessOperator(s);
            }

            queries.BeginKey(ManifestStrings.ResolveString(-42010631));
            {
                PageElement2 p = GetContent();
                if (p != null)
                {
                    // Content with no reference of its own is emitted in place, so the current
                    // visitor's block is ended before the content is visited.
                    if (p.GetReference() == null && GetVisitor() != null)
                    {
                        GetVisitor().EndBlock();
                    }
                    p.Accept(queries);
                }
            }

            queries.BeginKey(ManifestStrings.ResolveString(-42017063));
            {
                GetFlag();
            }
        }
        catch (System.Exception __0Query)
        {
            // The exception is reported against this element instead of propagating, so the
            // caller's traversal can go on.
            queries.ReportError(this, __0Query);
        }
        finally
        {
            SetVisitor(null);
            queries.EndElement(this);
        }
    }

    public bool? GetFlag()
    {
        return GetBoolValue(ManifestStrings.ResolveString(-42017063));
    }

    public void SetFlag(bool? value)
    {
        SetBoolValue(ManifestStrings.ResolveString(-42017063), value);
    }

    public override void ResetElements()
    {
        base.ResetElements();
        // Drops the cached content after the base reset.
        Content = null;
    }

    private static class SharedDefaults
    {
        public static WebAlvetor.IG.Elements.Element.ElementFactory Factory;
    }
}
