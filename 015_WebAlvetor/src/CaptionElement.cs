/*
 * Describes a caption element with four named properties, all flagged Required by LookupFlags.
 * WriteTo opens each key on the ElementWriter in turn and writes the title, target and child
 * values. Exceptions are reported to the writer instead of being rethrown, and the writer is
 * always detached and the element ended in the finally block. ResetState drops the two cached
 * child objects.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class CaptionElement : ElementWithChild
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected Element Target;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected DocumentElement Child;

    /// <summary>
    /// This constructor does not call SetStrict, so InitMode.Default leaves strictness at whatever
    /// the base class sets.
    /// </summary>
    public CaptionElement()
    {
    }

    public CaptionElement(Atom atom, ParseContext context) : this()
    {
        if (!IsValidFor(atom, context))
        {
            throw new ArgumentException(StringTable.Get(1990498551));
        }
    }

    public CaptionElement(ParseContext context) : this()
    {
        if (!IsValidFor(context))
        {
            throw new ArgumentException(StringTable.Get(1990500139));
        }
    }

    public CaptionElement(Element element, InitMode mode = InitMode.Default) : this()
    {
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

    internal override void CollectNames(List<string> names)
    {
        base.CollectNames(names);
        // Three names are appended after the base names. The fourth name known to LookupFlags is
        // not added here.
        names.AddRange(new string[] { StringTable.Get(1990499613), StringTable.Get(1990487105), StringTable.Get(1990487103) });
    }

    public override ElementFlags LookupFlags(string name)
    {
        // A nonzero base result is returned unchanged. Otherwise each of the four known names maps
        // to Required, and any other name gives 0.
        ElementFlags flags = base.LookupFlags(name);
        if (flags != 0)
        {
            return flags;
        }

        if (name == StringTable.Get(1990499613))
        {
            flags = ElementFlags.Required;
        }
        else if (name == StringTable.Get(1990487105))
        {
            flags = ElementFlags.Required;
        }
        else if (name == StringTable.Get(1990487103))
        {
            flags = ElementFlags.Required;
        }
        else if (name == StringTable.Get(1990487172))
        {
            flags = ElementFlags.Required;
        }
        return flags;
    }

    public override void WriteTo(ElementWriter writer)
    {
        try
        {
            // An early return still runs the finally block, which calls SetWriter(null) and
            // writer.End(this).
            if (!writer.Begin(this))
            {
                return;
            }
            base.WriteTo(writer);
            SetWriter(writer);

            writer.Begin(StringTable.Get(1990499613));
            string title = GetTitle();
            // A null title is written as an explicit null. A title equal to the table entry below
            // writes nothing, and any other title is written as a string.
            if (title == null)
            {
                writer.WriteNull();
            }
            if (title != StringTable.Get(1990487182) && title != null)
            {
                writer.WriteString(title);
            }

            writer.Begin(StringTable.Get(1990487105));
            Element target = GetTarget();
            if (target != null)
            {
                target.WriteTo(writer);
            }

            writer.Begin(StringTable.Get(1990487103));
            DocumentElement child = GetChild();
            // A missing child is written as an explicit null instead of leaving the key empty.
            if (child == null)
            {
                writer.WriteNull();
            }
            if (child != null)
            {
                child.WriteTo(writer);
            }

            writer.Begin(StringTable.Get(1990487172));
            GetHeading();
        }
        catch (Exception ex)
        {
            // Exceptions are reported against this element and not rethrown.
            writer.ReportError(this, ex);
        }
        finally
        {
            SetWriter(null);
            writer.End(this);
        }
    }

    public string GetHeading()
    {
        return GetTextValue(StringTable.Get(1990487172));
    }

    public void SetHeading(string heading)
    {
        SetTextValue(StringTable.Get(1990487172), heading);
    }

    public override void ResetState()
    {
        // Base state is cleared first, then both cached child fields.
        base.ResetState();
        Target = null;
        Child = null;
    }

    private static class CaptionCache
    {
        public static Element.ElementDefault CaptionHandler;
    }
}
