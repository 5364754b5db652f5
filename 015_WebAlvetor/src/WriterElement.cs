/*
 * A form field with two extra keys: a kind string and an inner element. Write first writes the
 * base form field, then announces the kind key. It reports a null kind to the writer and passes on
 * any non-null kind other than one table string. It then announces the inner key and writes the
 * inner element recursively. Errors are reported to the writer, and the finally block ends the
 * element even after an early return.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class WriterElement : FormField
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected Element InnerElement;

    public WriterElement()
    {
    }

    public WriterElement(Atom name, ParseContext context)
    : this()
    {
        if (!IsValid(name, context))
            throw new ArgumentException(StringTable.adwg(1990498551));
    }

    public WriterElement(ParseContext context)
    : this()
    {
        if (!IsValid(context))
            throw new ArgumentException(StringTable.adwg(1990500139));
    }

    public WriterElement(Element source, InitMode mode = InitMode.Full)
    : this()
    {
        if (mode == InitMode.Empty)
            algc(true);
        if (mode == InitMode.TopLevelOnly)
            algc(false);
        __ne206b58d82add01ce440cdd3(source.algm());
    }

    internal override void AddKeys(List<string> keys)
    {
        base.AddKeys(keys);
        // These two keys are also the only extra keys that GetNodeType marks as Known.
        keys.AddRange(new string[] { StringTable.adwg(1990524646), StringTable.adwg(1990478787) });
    }

    public override ElementFlags GetNodeType(string key)
    {
        ElementFlags flags = base.GetNodeType(key);
        // A classification from the base class wins; the two keys here are checked only when the
        // base returns None.
        if (flags != ElementFlags.None)
            return flags;
        if (key == StringTable.adwg(1990524646) || key == StringTable.adwg(1990478787))
            flags = ElementFlags.Known;
        return flags;
    }

    public override void Write(ElementWriter writer)
    {
        try
        {
            // If the writer declines the element this returns early, but the finally block still
            // runs algk(null) and the writer's closing call.
            if (!writer.__n44b977c5a62e178b77d1971d(this))
                return;
            base.Write(writer);
            algk(writer);
            writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990524646));
            string kind = GetKind();
            if (kind == null)
                writer.__n939bf9a9f8b22deef6899a7c();
            if (kind != StringTable.adwg(1990499903) && kind != null)
                writer.__nb37deacc37298ade0c624e89(kind);
            writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990478787));
            Element inner = GetInnerElement();
            // The inner text value read here is discarded. The inner element is then written
            // through its own Write.
            if (inner != null && inner.algo() is TextAtom text)
                _ = text.amxf;
            if (inner != null)
                inner.Write(writer);
        }
        catch (Exception ex)
        {
            writer.__n5af374e949600c2c55db5594(this, ex);
        }
        finally
        {
            algk(null);
            writer.__nc727bfa483894b81e42e2a03(this);
        }
    }

    public override void Reset()
    {
        base.Reset();
        // Clears the cached inner element so it is rebuilt on next access.
        InnerElement = null;
    }

    private static class DoaHolder
    {
        public static Element.ElementDefault SharedDoa;
    }
}
