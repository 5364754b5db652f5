/*
 * Dictionary-backed element with a string name, a name-typed kind and a child element that is
 * written as a reference to its id. CanAttach also requires the element's current atom to be an
 * AtomDictionary, and AddKeys contributes the kind key. GetNodeType marks the name, kind and child
 * keys as inheritable. Write emits each key in turn inside a Begin/End pair, and ClearState drops
 * the held child.
 */
using System;
internal sealed partial class LinkElement2 : WebAlvetor.IG.Elements.Element
{
    /// <summary>
    /// Child element held by this link. Write emits only its id, and ClearState sets it back to
    /// null.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected WebAlvetor.IG.Elements.Element ChildElement;
    public LinkElement2()
    {
    }
    public LinkElement2(WebAlvetor.IG.Atoms.Atom atom, ParseContext context) : this()
    {
        if (!CanAttach(atom, context))
        {
            throw new System.ArgumentException(StringTable.Get(1990498551));
        }
    }
    public LinkElement2(ParseContext context) : this()
    {
        if (!CanAttach(context))
        {
            throw new System.ArgumentException(StringTable.Get(1990500139));
        }
    }
    public LinkElement2(WebAlvetor.IG.Elements.Element source, InitMode mode = InitMode.Default) : this()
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
        // The dictionary test uses GetAtom(), the atom already on this element; the atom argument
        // reaches only the base check.
        return base.CanAttach(atom, context) && GetAtom() is AtomDictionary;
    }
    internal override void AddKeys(System.Collections.Generic.List<string> keys)
    {
        base.AddKeys(keys);
        keys.AddRange(new string[] {StringTable.Get(1990499804)});
    }
    public override ElementFlags GetNodeType(string key)
    {
        ElementFlags flags = base.GetNodeType(key);
        if (flags != ElementFlags.None)
        {
            return flags;
        }
        // Consulted only when the base returns None. The three keys named here become Inheritable
        // and all others stay None.
        if (key == StringTable.Get(1990524616) || key == StringTable.Get(1990499804) || key == StringTable.Get(1990494997))
        {
            flags = ElementFlags.Inheritable;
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
            // A name equal to the fixed default table value is skipped, as is null; any other name
            // is written.
            if (!(name == StringTable.Get(1990482250)))
            {
                if (name != null)
                {
                    writer.WriteValue(name);
                }
            }
            writer.Begin(StringTable.Get(1990499804));
            // When the kind is null, the writer records the key as missing.
            if (GetKind() == null)
            {
                writer.WriteMissing();
            }
            writer.Begin(StringTable.Get(1990494997));
            WebAlvetor.IG.Elements.Element child = GetChildElement();
            // GetWriter() returns the writer set above. A reference to the child's id is written
            // rather than the child itself, and with no child nothing is written for the key.
            if (child != null && GetWriter() != null)
            {
                GetWriter().WriteReference(child.GetId());
            }
            return;
        }
        catch (System.Exception ex)
        {
            writer.ReportError(this, ex);
            return;
        }
        finally
        {
            // Runs on every path, including the early return and the error path, so the writer
            // reference does not outlive this call.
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
    public string GetKind()
    {
        return GetNameValue(StringTable.Get(1990499804));
    }
    public void SetKind(string value)
    {
        SetNameValue(StringTable.Get(1990499804), value);
    }
    public override void ClearState()
    {
        base.ClearState();
        ChildElement = null;
    }
}
