/*
 * Describes a form element whose named properties include a header, a tag list, several element
 * arrays, text values, metadata and an action. LookupFlags sorts eleven names into Required,
 * Optional and Extended. WriteTo opens each key on the ElementWriter in that fixed order, writes
 * the present values, and attaches the writer to each array only for the duration of its block.
 * IsValidFor adds an atom-type requirement to the base check. ResetState drops all eight cached
 * child objects.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class FormElement2 : Element
{
    /// <summary>
    /// These are cached child objects and arrays, hidden from debugger views. ResetState clears all
    /// eight.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ContentElement7 Header;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<string> Tags;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ArrayElement<BlockContainer> Items;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ArrayElement<ChildListElement> Shapes;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ArrayElement<Annotation> Children;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ElementGroup6 Meta;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ArrayElement<ContentElement7> Labels;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ActionElement Action;

    public FormElement2()
    {
    }

    /// <summary>
    /// IsValidFor is the override below, so construction also fails when the element's atom is not
    /// a dictionary.
    /// </summary>
    public FormElement2(Atom atom, ParseContext context) : this()
    {
        if (!IsValidFor(atom, context))
        {
            throw new ArgumentException(StringTable.Get(1990498551));
        }
    }

    public FormElement2(ParseContext context) : this()
    {
        if (!IsValidFor(context))
        {
            throw new ArgumentException(StringTable.Get(1990500139));
        }
    }

    public FormElement2(Element element, InitMode mode = InitMode.Default) : this()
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

    public override bool IsValidFor(Atom atom, ParseContext context)
    {
        // The type test uses this element's own atom from GetAtom(), not the atom parameter.
        // Validation passes only if the base check succeeds and that atom is an AtomDictionary.
        return base.IsValidFor(atom, context) && GetAtom() is AtomDictionary;
    }

    public override ElementFlags LookupFlags(string name)
    {
        // A nonzero base result is returned unchanged. Otherwise four names are Required, three
        // Optional and four Extended, and any other name gives 0.
        ElementFlags flags = base.LookupFlags(name);
        if (flags != 0)
        {
            return flags;
        }

        if (name == StringTable.Get(1990499796))
        {
            flags = ElementFlags.Required;
        }
        else if (name == StringTable.Get(1990488045))
        {
            flags = ElementFlags.Required;
        }
        else if (name == StringTable.Get(1990480833))
        {
            flags = ElementFlags.Required;
        }
        else if (name == StringTable.Get(1990480854))
        {
            flags = ElementFlags.Required;
        }
        else if (name == StringTable.Get(1990496615))
        {
            flags = ElementFlags.Optional;
        }
        else if (name == StringTable.Get(1990482910))
        {
            flags = ElementFlags.Optional;
        }
        else if (name == StringTable.Get(1990480859))
        {
            flags = ElementFlags.Optional;
        }
        else if (name == StringTable.Get(1990483127))
        {
            flags = ElementFlags.Extended;
        }
        else if (name == StringTable.Get(1990484262))
        {
            flags = ElementFlags.Extended;
        }
        else if (name == StringTable.Get(1990480872))
        {
            flags = ElementFlags.Extended;
        }
        else if (name == StringTable.Get(1990499903))
        {
            flags = ElementFlags.Extended;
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

            writer.Begin(StringTable.Get(1990499796));
            ContentElement7 header = GetHeader();
            if (header != null)
            {
                header.WriteTo(writer);
            }

            writer.Begin(StringTable.Get(1990488045));
            IList<string> tags = GetTags();
            if (tags != null)
            {
                // The tag list is expected to hold exactly two entries. Any other count, such as
                // 3, is reported as ReportCountMismatch(2, 3), and writing continues.
                int count = tags.Count;
                if (count != 2)
                {
                    writer.ReportCountMismatch(2, count);
                }
                try
                {
                    Tags.SetWriter(GetWriter());
                }
                finally
                {
                    Tags.SetWriter(null);
                }
            }

            writer.Begin(StringTable.Get(1990480833));
            ArrayElement<BlockContainer> items = GetItems();
            if (items != null)
            {
                // The count is read once before the loop. Each array attaches the current writer
                // only for its loop, and finally detaches it even on failure.
                int count = items.Count;
                try
                {
                    Items.SetWriter(GetWriter());
                    for (int i = 0; i < count; i++)
                    {
                        BlockContainer item = items[i];
                        // Null array entries are skipped, so an array of [a, null, b] writes only
                        // a and b.
                        if (item != null)
                        {
                            item.WriteTo(writer);
                        }
                    }
                }
                finally
                {
                    Items.SetWriter(null);
                }
            }

            writer.Begin(StringTable.Get(1990480854));
            GetPrefix();

            writer.Begin(StringTable.Get(1990496615));
            ArrayElement<ChildListElement> shapes = GetShapes();
            if (shapes != null)
            {
                int count = shapes.Count;
                try
                {
                    Shapes.SetWriter(GetWriter());
                    for (int i = 0; i < count; i++)
                    {
                        ChildListElement shape = shapes[i];
                        if (shape != null)
                        {
                            shape.WriteTo(writer);
                        }
                    }
                }
                finally
                {
                    Shapes.SetWriter(null);
                }
            }

            writer.Begin(StringTable.Get(1990482910));
            string format = GetFormat();
            // The format is written only when it is non-null and differs from all six table
            // entries.
            if (format != StringTable.Get(1990480891) && format != StringTable.Get(1990480400) && format != StringTable.Get(1990480420) && format != StringTable.Get(1990480426) && format != StringTable.Get(1990480444) && format != StringTable.Get(1990480454) && format != null)
            {
                writer.WriteString(format);
            }

            writer.Begin(StringTable.Get(1990480859));
            ArrayElement<Annotation> children = GetChildren();
            if (children != null)
            {
                int count = children.Count;
                try
                {
                    Children.SetWriter(GetWriter());
                    for (int i = 0; i < count; i++)
                    {
                        Annotation child = children[i];
                        if (child != null)
                        {
                            // Annotation children are written through Serialize, while the other
                            // arrays use WriteTo.
                            child.Serialize(writer);
                        }
                    }
                }
                finally
                {
                    Children.SetWriter(null);
                }
            }

            writer.Begin(StringTable.Get(1990483127));
            ElementGroup6 meta = GetMeta();
            if (meta != null)
            {
                // A metadata group with no owner is noted on the writer when one is attached, but
                // it is still written.
                if (meta.GetOwner() == null && GetWriter() != null)
                {
                    GetWriter().NoteMissingOwner();
                }
                meta.WriteTo(writer);
            }

            writer.Begin(StringTable.Get(1990484262));
            GetMode();

            writer.Begin(StringTable.Get(1990480872));
            ArrayElement<ContentElement7> labels = GetLabels();
            if (labels != null)
            {
                int count = labels.Count;
                try
                {
                    Labels.SetWriter(GetWriter());
                    for (int i = 0; i < count; i++)
                    {
                        ContentElement7 label = labels[i];
                        if (label != null)
                        {
                            label.WriteTo(writer);
                        }
                    }
                }
                finally
                {
                    Labels.SetWriter(null);
                }
            }

            writer.Begin(StringTable.Get(1990499903));
            ActionElement action = GetAction();
            if (action != null)
            {
                action.WriteTo(writer);
            }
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

    public string GetPrefix()
    {
        return GetTextValue(StringTable.Get(1990480854));
    }

    public void SetPrefix(string prefix)
    {
        SetTextValue(StringTable.Get(1990480854), prefix);
    }

    public string GetFormat()
    {
        return GetNameValue(StringTable.Get(1990482910));
    }

    public void SetFormat(string format)
    {
        SetNameValue(StringTable.Get(1990482910), format);
    }

    public string GetMode()
    {
        return GetTextValue(StringTable.Get(1990484262));
    }

    public void SetMode(string mode)
    {
        SetTextValue(StringTable.Get(1990484262), mode);
    }

    public override void ResetState()
    {
        // Base state is cleared first, then all eight cached fields.
        base.ResetState();
        Header = null;
        Tags = null;
        Items = null;
        Shapes = null;
        Children = null;
        Meta = null;
        Labels = null;
        Action = null;
    }

    /// <summary>
    /// These static fields share one value of each handler across every instance.
    /// </summary>
    private static class FormCache
    {
        public static Element.ElementDefault ValueHandler;
        public static Element.ElementDefault ClickHandler;
    }
}
