/*
 * Element whose underlying atom must resolve to a content stream, holding a nested list plus two
 * string attributes stored under fixed names. Every constructor starts inline; the parsing
 * constructors throw ArgumentException when validation fails, and the copying one may change
 * inline mode before revalidating against a new content stream built from the other element's
 * source. WriteTo emits the base data, the nested list or a null, then the two attributes,
 * skipping values equal to their default strings.
 */
using System;
using System.Collections.Generic;

sealed class ListItemElement : WebAlvetor.IG.Elements.Element
{
    public ListItemElement()
    {
        SetInline(true);
    }

    public ListItemElement(WebAlvetor.IG.Atoms.Atom atom, ParseContext context) : this()
    {
        if (!Validate(atom, context))
        {
            throw new System.ArgumentException(StringTable.Get(1990498551));
        }
    }

    public ListItemElement(ParseContext context) : this()
    {
        if (!Validate(context))
        {
            throw new System.ArgumentException(StringTable.Get(1990500139));
        }
    }

    /// <summary>
    /// Default mode keeps the inline setting from the chained constructor; Inline sets it again and
    /// Reference clears it.
    /// </summary>
    public ListItemElement(WebAlvetor.IG.Elements.Element element, InitMode mode = InitMode.Default) : this()
    {
        if (mode == InitMode.Inline)
        {
            SetInline(true);
        }

        if (mode == InitMode.Reference)
        {
            SetInline(false);
        }

        InitializeFrom(element.GetContext());
    }

    protected override void InitializeFrom(ParseContext context)
    {
        Validate(new ContentStream(context.Source));
    }

    public override bool Validate(WebAlvetor.IG.Atoms.Atom atom, ParseContext context)
    {
        return base.Validate(atom, context) && GetResolvedAtom() is ContentStream;
    }

    internal override void CollectNames(List<string> names)
    {
        base.CollectNames(names);
        names.AddRange(new string[]
        {
            StringTable.Get(1990524616),
            StringTable.Get(1990499613)
        });
    }

    /// <summary>
    /// Checks the base class first, then the nested list, and only then the two attribute names;
    /// any other name yields the base result of zero.
    /// </summary>
    public override ElementFlags GetFlagsForName(string name)
    {
        var flags = base.GetFlagsForName(name);
        if (flags != 0)
        {
            return flags;
        }

        var nestedList = GetNestedList();
        if (nestedList != null)
        {
            flags = nestedList.GetFlagsForName(name);
            if (flags != 0)
            {
                return flags;
            }
        }

        if (name == StringTable.Get(1990524616))
        {
            flags = ElementFlags.Attribute;
        }
        else if (name == StringTable.Get(1990499613))
        {
            flags = ElementFlags.Attribute;
        }

        return flags;
    }

    public override void WriteTo(ElementWriter writer)
    {
        try
        {
            // Returning here still runs the finally block, so End is called even when Begin
            // refused the element.
            if (!writer.Begin(this))
            {
                return;
            }
            base.WriteTo(writer);
            SetWriter(writer);
            var nestedList = GetNestedList();
            if (nestedList != null)
            {
                nestedList.WriteTo(writer);
            }
            if (nestedList == null)
            {
                writer.WriteNull();
            }
            writer.Begin(StringTable.Get(1990524616));
            var prefix = GetPrefix();
            // A null value writes a null marker, a value equal to the default string writes
            // nothing, and any other value is written as is.
            if (prefix == null)
            {
                writer.WriteNull();
            }
            if (!(prefix == StringTable.Get(1990496354)) && prefix != null)
            {
                writer.WriteValue(prefix);
            }
            writer.Begin(StringTable.Get(1990499613));
            var suffix = GetSuffix();
            // Same rule as the prefix, checked against the suffix's own default string.
            if (suffix == null)
            {
                writer.WriteNull();
            }
            if (!(suffix == StringTable.Get(1990517360)) && suffix != null)
            {
                writer.WriteValue(suffix);
            }
        }
        catch (Exception exception)
        {
            writer.ReportError(this, exception);
        }
        finally
        {
            // The writer is detached before End, so after output the element holds no writer
            // whether or not an error was reported.
            SetWriter(null);
            writer.End(this);
        }
    }

    public ElementGroup6 GetNestedList()
    {
        return GetGroup();
    }

    public string GetPrefix()
    {
        return GetStringValue(StringTable.Get(1990524616));
    }

    public void SetPrefix(string value)
    {
        SetStringValue(StringTable.Get(1990524616), value);
    }

    public string GetSuffix()
    {
        return GetStringValue(StringTable.Get(1990499613));
    }

    public void SetSuffix(string value)
    {
        SetStringValue(StringTable.Get(1990499613), value);
    }

    public override void ClearReferences()
    {
        base.ClearReferences();
    }
}
