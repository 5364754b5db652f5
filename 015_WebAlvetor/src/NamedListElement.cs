/*
 * An element whose value must be an AtomDictionary, holding a child element, a string list and a
 * tail element under three keys. Write walks them in that order and announces each key to the
 * writer. It writes the child and the tail recursively, and it reads the list while the list
 * wrapper temporarily carries the element's algj() value. Reset drops all three cached members so
 * they are rebuilt from the dictionary on next access.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class NamedListElement : Element
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected Element ChildElement;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<string> Items;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected Element TailElement;

    public NamedListElement()
    {
    }

    public NamedListElement(Atom name, ParseContext context)
    : this()
    {
        if (!IsValid(name, context))
            throw new ArgumentException(StringTable.adwg(1990498551));
    }

    public NamedListElement(ParseContext context)
    : this()
    {
        if (!IsValid(context))
            throw new ArgumentException(StringTable.adwg(1990500139));
    }

    public NamedListElement(Element source, InitMode mode = InitMode.Full)
    : this()
    {
        if (mode == InitMode.Empty)
            algc(true);
        if (mode == InitMode.TopLevelOnly)
            algc(false);
        __ne206b58d82add01ce440cdd3(source.algm());
    }

    public override bool IsValid(Atom name, ParseContext context)
    {
        return base.IsValid(name, context) && algo() is AtomDictionary;
    }

    /// <summary>
    /// Only one of the three keys is added here, while GetNodeType marks all three as Known.
    /// </summary>
    internal override void AddKeys(List<string> keys)
    {
        base.AddKeys(keys);
        keys.AddRange(new string[] { StringTable.adwg(1990484017) });
    }

    public override ElementFlags GetNodeType(string key)
    {
        ElementFlags flags = base.GetNodeType(key);
        // A classification from the base class wins; the three keys here are checked only when the
        // base returns None.
        if (flags != ElementFlags.None)
            return flags;
        if (key == StringTable.adwg(1990484045) || key == StringTable.adwg(1990484017) || key == StringTable.adwg(1990484062))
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
            writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990484045));
            Element child = GetChildElement();
            if (child != null)
                child.Write(writer);
            writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990484017));
            IList<string> items = GetItems();
            if (items != null)
            {
                int count = items.Count;
                try
                {
                    // Items holds algj() only while the entries are read. The finally block resets
                    // it to null, even when a read throws.
                    Items.algk(algj());
                    for (int i = 0; i < count; i++)
                        _ = items[i];
                }
                finally
                {
                    Items.algk(null);
                }
            }
            writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990484062));
            Element tail = GetTailElement();
            if (tail != null)
                tail.Write(writer);
        }
        catch (Exception ex)
        {
            // Any exception is handed to the writer together with this element instead of
            // propagating.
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
        ChildElement = null;
        Items = null;
        TailElement = null;
    }
}
