/*
 * Dictionary-backed element with four optional keys: a name and a title stored as strings, a label
 * stored as a name value, and an integer order. Each accessor pair reads or writes one of these
 * keys through the base value helpers. Write emits the name and title inside a Begin/End pair,
 * leaving out values that equal fixed default table entries.
 */
using System;
internal sealed class ShapeElement : WebAlvetor.IG.Elements.Element
{
    public ShapeElement()
    {
    }
    public ShapeElement(WebAlvetor.IG.Atoms.Atom atom, ParseContext context) : this()
    {
        if (!CanAttach(atom, context))
        {
            throw new System.ArgumentException(StringTable.Get(1990498551));
        }
    }
    public ShapeElement(ParseContext context) : this()
    {
        if (!CanAttach(context))
        {
            throw new System.ArgumentException(StringTable.Get(1990500139));
        }
    }
    public ShapeElement(WebAlvetor.IG.Elements.Element source, InitMode mode = InitMode.Default) : this()
    {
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
    public override bool CanAttach(WebAlvetor.IG.Atoms.Atom atom, ParseContext context)
    {
        // The dictionary test uses GetAtom(), the atom already on this element, while the atom
        // argument only reaches the base check.
        return base.CanAttach(atom, context) && GetAtom() is AtomDictionary;
    }
    public override ElementFlags GetNodeType(string key)
    {
        ElementFlags flags = base.GetNodeType(key);
        if (flags != ElementFlags.None)
        {
            return flags;
        }
        // All four keys become Optional, but only when the base class reports None for the key;
        // every other key stays None.
        if (key == StringTable.Get(1990524616) || key == StringTable.Get(1990524646) || key == StringTable.Get(1990499619) || key == StringTable.Get(1990477590))
        {
            flags = ElementFlags.Optional;
        }
        return flags;
    }
    public override void Write(ElementWriter writer)
    {
        try
        {
            if (!writer.Begin(this))
            {
                return;
            }
            base.Write(writer);
            SetWriter(writer);
            writer.Begin(StringTable.Get(1990524616));
            string name = GetName();
            // Null names and the single default name value are not written.
            if (!(name == StringTable.Get(1990482183)))
            {
                if (name != null)
                {
                    writer.WriteValue(name);
                }
            }
            writer.Begin(StringTable.Get(1990524646));
            string title = GetTitle();
            // The title is written only when it is non-null and differs from all five fixed table
            // values; matching any one of them skips it.
            if (!(title == StringTable.Get(1990499597)))
            {
                if (!(title == StringTable.Get(1990515619)))
                {
                    if (!(title == StringTable.Get(1990518263)))
                    {
                        if (!(title == StringTable.Get(1990494997)))
                        {
                            if (!(title == StringTable.Get(1990520735)))
                            {
                                if (title != null)
                                {
                                    writer.WriteValue(title);
                                }
                            }
                        }
                    }
                }
            }
            writer.Begin(StringTable.Get(1990499619));
            GetLabel();
            writer.Begin(StringTable.Get(1990477590));
            GetOrder();
            return;
        }
        catch (System.Exception ex)
        {
            // Errors are reported to the writer rather than rethrown.
            writer.ReportError(this, ex);
            return;
        }
        finally
        {
            // Runs after the early return, the error path and normal completion alike.
            SetWriter(null);
            writer.End(this);
        }
    }
    public string GetName()
    {
        return GetStringValue(StringTable.Get(1990524616));
    }
    public void SetName(string value)
    {
        SetStringValue(StringTable.Get(1990524616), value);
    }
    public string GetTitle()
    {
        return GetStringValue(StringTable.Get(1990524646));
    }
    public void SetTitle(string value)
    {
        SetStringValue(StringTable.Get(1990524646), value);
    }
    /// <summary>
    /// The label uses the name-value helpers, while name and title use the string-value helpers.
    /// </summary>
    public string GetLabel()
    {
        return GetNameValue(StringTable.Get(1990499619));
    }
    public void SetLabel(string value)
    {
        SetNameValue(StringTable.Get(1990499619), value);
    }
    /// <summary>
    /// The order is read and written through the integer helpers under its own key.
    /// </summary>
    public System.Nullable<int> GetOrder()
    {
        return GetIntValue(StringTable.Get(1990477590));
    }
    public void SetOrder(System.Nullable<int> value)
    {
        SetIntValue(StringTable.Get(1990477590), value);
    }
    public override void ClearState()
    {
        base.ClearState();
    }
}
