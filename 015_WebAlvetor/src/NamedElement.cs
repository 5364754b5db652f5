/*
 * Validates and serializes a dictionary-backed element that has a name, two nested page elements,
 * a parent link and an optional limit, and gives typed access to the name and limit. WriteElement
 * visits five keyed entries in a fixed order and records null, invalid or orphaned values on the
 * writer instead of throwing. ResolveFlags marks the same five keys as supported.
 * AddAttributeNames advertises only the name and limit keys. The current writer is set only during
 * one WriteElement call and cleared in its finally block.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class NamedElement : Element
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected PageElement NestedElement;
    
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected PageElement2 AltElement;
    
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected Element ParentElement;
    
    public NamedElement()
    {
    }
    
    public NamedElement(Atom atom, ParseContext context) : this()
    {
        if (!Accepts(atom, context))
            throw new ArgumentException(StringTable.Get(1990498551));
    }
    
    public NamedElement(ParseContext context) : this()
    {
        if (!Accepts(context))
            throw new ArgumentException(StringTable.Get(1990500139));
    }
    
    /// <summary>
    /// Shares the source's atom. KeepAlive and Inactive set keep-alive on or off, and Default
    /// leaves it unchanged.
    /// </summary>
    public NamedElement(Element source, InitMode mode = InitMode.Default) : this()
    {
        if (mode == InitMode.KeepAlive)
            SetKeepAlive(true);
        if (mode == InitMode.Inactive)
            SetKeepAlive(false);
        SetAtom(source.GetAtom());
    }
    
    public override bool Accepts(Atom atom, ParseContext context)
    {
        return base.Accepts(atom, context) && (object)GetValue() is AtomDictionary;
    }
    
    /// <summary>
    /// Appends the name and limit keys, in that order, after the base names; the three
    /// element-valued keys are not listed.
    /// </summary>
    internal override void AddAttributeNames(List<string> names)
    {
        base.AddAttributeNames(names);
        names.AddRange(new string[] { StringTable.Get(1990524616), StringTable.Get(1990477942) });
    }
    
    /// <summary>
    /// A base result is returned unchanged, with no Collection flag added. Otherwise the five keys
    /// WriteElement enters give Supported, and any other name gives zero.
    /// </summary>
    public override ElementFlags ResolveFlags(string name)
    {
        ElementFlags flags = base.ResolveFlags(name);
        if (flags != 0)
            return flags;
        if (name == StringTable.Get(1990524616)
            || name == StringTable.Get(1990477945)
            || name == StringTable.Get(1990477954)
            || name == StringTable.Get(1990477972)
            || name == StringTable.Get(1990477942))
        {
            flags = ElementFlags.Supported;
        }
        return flags;
    }
    
    public override void WriteElement(ElementWriter writer)
    {
        try
        {
            if (!writer.Enter(this))
            {
                return;
            }
            base.WriteElement(writer);
            SetCurrentWriter(writer);
            
            writer.Enter(StringTable.Get(1990524616));
            string name = GetName();
            // A missing name records a null, and a present name must equal one fixed string or be
            // recorded as invalid. A null name therefore never triggers both records.
            if (name == null)
            {
                writer.RecordNull();
            }
            if (name != StringTable.Get(1990482217) && name != null)
            {
                writer.RecordInvalid(name);
            }
            
            writer.Enter(StringTable.Get(1990477945));
            PageElement nested = GetNestedElement();
            if (nested != null)
            {
                // A nested page with no parent is reported as an orphan but is still written. The
                // report relies on the current writer set just above.
                if (nested.GetParent() == null && GetCurrentWriter() != null)
                {
                    GetCurrentWriter().ReportOrphan();
                }
                nested.WriteElement(writer);
            }
            
            writer.Enter(StringTable.Get(1990477954));
            PageElement2 alt = GetAltElement();
            if (alt != null)
            {
                if (alt.GetParent() == null && GetCurrentWriter() != null)
                {
                    GetCurrentWriter().ReportOrphan();
                }
                alt.WriteElement(writer);
            }
            
            writer.Enter(StringTable.Get(1990477972));
            Element parent = GetParentElement();
            // Records a reference to the parent element's own parent rather than to the parent
            // itself; nothing is written for the parent element.
            if (parent != null && GetCurrentWriter() != null)
            {
                GetCurrentWriter().AddReference(parent.GetParent());
            }
            
            writer.Enter(StringTable.Get(1990477942));
            // Only a missing limit is recorded; any integer, zero or negative included, passes.
            if (!GetLimit().HasValue)
            {
                writer.RecordNull();
            }
        }
        catch (Exception ex)
        {
            writer.RecordError(this, ex);
        }
        finally
        {
            // Runs even when Enter refused the element, so Leave is called once for every
            // WriteElement call.
            SetCurrentWriter(null);
            writer.Leave(this);
        }
    }
    
    public string GetName()
    {
        return GetStringProperty(StringTable.Get(1990524616));
    }
    
    public void SetName(string value)
    {
        SetStringProperty(StringTable.Get(1990524616), value);
    }
    
    public int? GetLimit()
    {
        return GetIntProperty(StringTable.Get(1990477942));
    }
    
    public void SetLimit(int? value)
    {
        SetIntProperty(StringTable.Get(1990477942), value);
    }
    
    public override void ResetState()
    {
        // Clears the nested, alternate and parent element fields after the base reset.
        base.ResetState();
        NestedElement = null;
        AltElement = null;
        ParentElement = null;
    }
}
