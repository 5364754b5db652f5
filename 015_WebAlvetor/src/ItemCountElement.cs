/*
 * Element holding one optional integer count under a single key, with typed get and set accessors.
 * Its writer emits the count only when the value falls outside 0 to 1. Constructors either
 * validate attachment to an atom or context, or take a source element's cloned atom and optionally
 * force direct or indirect storage. Write brackets all output between writer.Begin(this) and
 * writer.End(this) and clears the element's writer reference afterwards.
 */
using System;
internal sealed class ItemCountElement : PlainElement
{
    public ItemCountElement()
    {
    }
    public ItemCountElement(WebAlvetor.IG.Atoms.Atom atom, ParseContext context) : this()
    {
        // Throws ArgumentException when CanAttach rejects the atom and context pair.
        if (!CanAttach(atom, context))
        {
            throw new System.ArgumentException(StringTable.Get(1990498551));
        }
    }
    public ItemCountElement(ParseContext context) : this()
    {
        if (!CanAttach(context))
        {
            throw new System.ArgumentException(StringTable.Get(1990500139));
        }
    }
    public ItemCountElement(WebAlvetor.IG.Elements.Element source, InitMode mode = InitMode.Default) : this()
    {
        // InitMode.Default leaves the direct setting untouched; only Direct and Indirect change
        // it.
        if (mode == InitMode.Direct)
        {
            SetDirect(true);
        }
        if (mode == InitMode.Indirect)
        {
            SetDirect(false);
        }
        SetAtom(source.CloneAtom());
    }
    public override ElementFlags GetNodeType(string key)
    {
        ElementFlags flags = base.GetNodeType(key);
        // Base flags take precedence. Only keys the base reports as None are classified here, and
        // only the count key becomes Optional.
        if (flags != ElementFlags.None)
        {
            return flags;
        }
        if (key == StringTable.Get(1990517122))
        {
            flags = ElementFlags.Optional;
        }
        return flags;
    }
    public override void Write(ElementWriter writer)
    {
        try
        {
            // Returning here still runs the finally block, so writer.End(this) is called even when
            // Begin declines the element.
            if (!writer.Begin(this))
            {
                return;
            }
            base.Write(writer);
            SetWriter(writer);
            writer.Begin(StringTable.Get(1990517122));
            System.Nullable<int> count = GetCount();
            // Lifted comparisons with a null count are false, so null is never written. For
            // example 5 or -1 are written, while 0 and 1 are left out.
            if (count < 0 || count > 1)
            {
                writer.WriteValue(count.ToString());
            }
            return;
        }
        catch (System.Exception ex)
        {
            // Errors go to the writer instead of propagating; the finally block still clears the
            // writer and closes the element.
            writer.ReportError(this, ex);
            return;
        }
        finally
        {
            SetWriter(null);
            writer.End(this);
        }
    }
    public System.Nullable<int> GetCount()
    {
        return GetIntValue(StringTable.Get(1990517122));
    }
    public void SetCount(System.Nullable<int> value)
    {
        SetIntValue(StringTable.Get(1990517122), value);
    }
    public override void ClearState()
    {
        base.ClearState();
    }
}
