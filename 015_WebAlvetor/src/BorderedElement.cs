/*
 * Describes an annotation element as a set of named properties. It reports the names it adds, maps
 * a name to flags, and writes each property to an ElementWriter under its own key in a fixed
 * order. Constructors either validate against an atom and parse context, throwing
 * ArgumentException on a mismatch, or bind to another element's data with a chosen strictness. The
 * protected fields cache child element objects, and Reset sets them back to null.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class BorderedElement : Annotation
{
    /// <summary>
    /// These cached child objects are hidden from debugger views. Reset clears all five, so callers
    /// must not expect them to survive a reset.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected FormField Options;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected Element Content;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected CheckableInputElement Source2;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<double> Values;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected CompositeElement3 Composite;

    public BorderedElement()
    {
        // Every other constructor chains here, so each one starts in strict mode.
        SetStrict(true);
    }

    public BorderedElement(Atom atom, ParseContext context) : this()
    {
        // IsValidFor is virtual, so the check uses the most derived override. A failed check
        // throws, so no instance is returned.
        if (!IsValidFor(atom, context))
        {
            throw new ArgumentException(StringTable.Get(1990498551));
        }
    }

    public BorderedElement(ParseContext context) : this()
    {
        if (!IsValidFor(context))
        {
            throw new ArgumentException(StringTable.Get(1990500139));
        }
    }

    public BorderedElement(Element element, InitMode mode = InitMode.Default) : this()
    {
        // InitMode.Default changes nothing here, so the strict setting from the default
        // constructor stays true. Strict and Loose set it explicitly before Bind attaches the
        // other element's data.
        if (mode == InitMode.Strict)
        {
            SetStrict(true);
        }
        if (mode == InitMode.Loose)
        {
            SetStrict(false);
        }
        Bind(element.GetData());
    }

    internal override void CollectPropertyNames(List<string> names)
    {
        base.CollectPropertyNames(names);
        names.AddRange(new string[] { StringTable.Get(1990499613) });
    }

    public override ElementFlags GetPropertyCode(string name)
    {
        // A nonzero base result wins, so a name the base class already flags is never reflagged
        // here. Other names are matched by exact string equality down the chain, and an unmatched
        // name returns 0.
        ElementFlags flags = base.GetPropertyCode(name);
        if (flags != 0)
        {
            return flags;
        }

        if (name == StringTable.Get(1990499613))
        {
            flags = ElementFlags.Required;
        }
        else if (name == "A")
        {
            flags = ElementFlags.Array;
        }
        else if (name == StringTable.Get(1990477845))
        {
            flags = ElementFlags.Required;
        }
        else if (name == "H")
        {
            flags = ElementFlags.Hidden;
        }
        else if (name == StringTable.Get(1990477848))
        {
            flags = ElementFlags.Optional;
        }
        else if (name == StringTable.Get(1990477857))
        {
            flags = ElementFlags.Deprecated;
        }
        else if (name == StringTable.Get(1990497665))
        {
            flags = ElementFlags.Deprecated;
        }
        return flags;
    }

    public override void Serialize(ElementWriter writer)
    {
        try
        {
            // Returning here still runs the finally block, so SetWriter(null) and writer.End(this)
            // are called even when Begin refuses the element.
            if (!writer.Begin(this))
            {
                return;
            }
            base.Serialize(writer);
            SetWriter(writer);

            writer.Begin(StringTable.Get(1990499613));
            string kind = GetKind();
            // A null kind is written as an explicit null. A kind equal to the table entry below
            // writes nothing after its key, and any other kind is written as a string.
            if (kind == null)
            {
                writer.WriteNull();
            }
            if (kind != StringTable.Get(1990499338) && kind != null)
            {
                writer.WriteString(kind);
            }

            writer.Begin(StringTable.Get(1990494997));
            FormField options = GetOptions();
            if (options != null)
            {
                options.Write(writer);
            }

            writer.Begin(StringTable.Get(1990477845));
            Element content = GetContent();
            if (content != null)
            {
                content.WriteTo(writer);
            }

            writer.Begin(StringTable.Get(1990497407));
            string tag = GetTag();
            // The tag is written only when it is non-null and differs from all four table entries.
            // Any of those values leaves its key with no value.
            if (tag != StringTable.Get(1990503333) && tag != StringTable.Get(1990499439) && tag != StringTable.Get(1990499519) && tag != StringTable.Get(1990499619) && tag != null)
            {
                writer.WriteString(tag);
            }

            writer.Begin(StringTable.Get(1990477848));
            CheckableInputElement source = GetSource2();
            if (source != null)
            {
                source.Write(writer);
            }

            writer.Begin(StringTable.Get(1990477857));
            IList<double> values = GetValues();
            if (values != null)
            {
                // Values holds the writer only inside this block, and finally detaches it even if
                // attaching throws.
                try
                {
                    Values.SetWriter(GetWriter());
                }
                finally
                {
                    Values.SetWriter(null);
                }
            }

            writer.Begin(StringTable.Get(1990497665));
            CompositeElement3 composite = GetComposite();
            if (composite != null)
            {
                composite.WriteTo(writer);
            }
        }
        catch (Exception ex)
        {
            // Exceptions from any property block are reported to the writer and not rethrown to
            // the caller.
            writer.ReportError(this, ex);
        }
        finally
        {
            SetWriter(null);
            writer.End(this);
        }
    }

    public string GetTag()
    {
        return GetNameValue(StringTable.Get(1990497407));
    }

    public void SetTag(string tag)
    {
        SetNameValue(StringTable.Get(1990497407), tag);
    }

    public override void Reset()
    {
        base.Reset();
        Options = null;
        Content = null;
        Source2 = null;
        Values = null;
        Composite = null;
    }

    private static class BorderedCache
    {
        public static Element.ElementDefault Handler;
    }
}
