/*
 * Element backed by an atom that must be a dictionary, with a title string and two array-valued
 * members held in the Texts and Flags element fields. GetFlagsForName treats three fixed names as
 * attributes when the base class does not claim them, while CollectNames adds only one of them.
 * WriteTo emits the base data, then visits the title, the text list and the flag list in turn,
 * binding each array element to this element's writer only while its list is read. ClearReferences
 * drops both array elements after the base cleanup.
 */
using System;
using System.Collections.Generic;

sealed partial class OptionListElement : WebAlvetor.IG.Elements.Element
{
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected WebAlvetor.IG.Elements.AtomicArrayElement<string> Texts;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected WebAlvetor.IG.Elements.AtomicArrayElement<bool> Flags;

    public OptionListElement()
    {
    }

    public OptionListElement(WebAlvetor.IG.Atoms.Atom atom, ParseContext context) : this()
    {
        if (!Validate(atom, context))
        {
            throw new ArgumentException(StringTable.Get(1990498551));
        }
    }

    public OptionListElement(ParseContext context) : this()
    {
        if (!Validate(context))
        {
            throw new ArgumentException(StringTable.Get(1990500139));
        }
    }

    /// <summary>
    /// Unlike the default constructor, which leaves the inline setting to the base class, this one
    /// sets it only for Inline or Reference mode before initializing from the other element's
    /// context.
    /// </summary>
    public OptionListElement(WebAlvetor.IG.Elements.Element element, InitMode mode = InitMode.Default) : this()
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

    public override bool Validate(WebAlvetor.IG.Atoms.Atom atom, ParseContext context)
    {
        // Requires the base checks to pass and the element's atom to be an AtomDictionary.
        return base.Validate(atom, context) && GetAtom() is AtomDictionary;
    }

    internal override void CollectNames(List<string> names)
    {
        base.CollectNames(names);
        names.AddRange(new string[]
        {
            StringTable.Get(1990524646)
        });
    }

    public override ElementFlags GetFlagsForName(string name)
    {
        var flags = base.GetFlagsForName(name);
        if (flags != 0)
        {
            return flags;
        }
        if (name == StringTable.Get(1990524616))
        {
            flags = ElementFlags.Attribute;
        }
        else if (name == StringTable.Get(1990524646))
        {
            flags = ElementFlags.Attribute;
        }
        else if (name == StringTable.Get(1990494997))
        {
            flags = ElementFlags.Attribute;
        }
        return flags;
    }

    public override void WriteTo(ElementWriter writer)
    {
        try
        {
            // Returning here still runs the finally block, so End is called for this element
            // either way.
            if (!writer.Begin(this))
            {
                return;
            }
            base.WriteTo(writer);
            SetWriter(writer);
            writer.Begin(StringTable.Get(1990524616));
            string title = GetTitle();
            // A null title or one equal to the default string writes nothing; unlike the text
            // list, there is no null marker for the title.
            if (!(title == StringTable.Get(1990495005)) && title != null)
            {
                writer.WriteValue(title);
            }
            writer.Begin(StringTable.Get(1990524646));
            IList<string> texts = GetTextList();
            if (texts == null)
            {
                writer.WriteNull();
            }
            if (texts != null)
            {
                int count = texts.Count;
                try
                {
                    // The Texts element is bound to this element's writer only for the loop and
                    // unbound in finally, even if reading an entry throws.
                    Texts.SetWriter(GetWriter());
                    for (int num = 0; num < count; num++)
                    {
                        string text = texts[num];
                    }
                }
                finally
                {
                    Texts.SetWriter(null);
                }
            }
            writer.Begin(StringTable.Get(1990494997));
            IList<bool> flagList = GetFlagList();
            // When the flag list is null nothing is written for it, not even a null marker.
            if (flagList != null)
            {
                int count2 = flagList.Count;
                try
                {
                    Flags.SetWriter(GetWriter());
                    for (int num2 = 0; num2 < count2; num2++)
                    {
                        bool flag = flagList[num2];
                    }
                }
                finally
                {
                    Flags.SetWriter(null);
                }
            }
        }
        catch (Exception exception)
        {
            writer.ReportError(this, exception);
        }
        finally
        {
            SetWriter(null);
            writer.End(this);
        }
    }

    public string GetTitle()
    {
        return GetStringValue(StringTable.Get(1990524616));
    }

    public void SetTitle(string value)
    {
        SetStringValue(StringTable.Get(1990524616), value);
    }

    public override void ClearReferences()
    {
        base.ClearReferences();
        Texts = null;
        Flags = null;
    }
}
