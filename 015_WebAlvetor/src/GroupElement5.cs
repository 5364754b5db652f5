/*
 * Describes a dictionary-backed group element with two child arrays, a border, a target and scalar
 * settings for enabled, limit, title and order, all read and written by key. Constructors validate
 * or copy as in the other elements. ResolveFlags assigns each key a flag set built from Stored,
 * Indexed, Inherited and Reference. WriteElement walks the keys in a fixed order through an
 * ElementWriter, calling Enter with each key name before reading that key's value. The scalar
 * getters and setters go through the base-class typed accessors with the same key strings that
 * ResolveFlags uses.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

/// <summary>
/// Group element holding child arrays, a border, a target and simple settings.
/// </summary>
internal sealed partial class GroupElement5 : Element
{
    /// <summary>
    /// Both arrays get the active writer only while their elements are written, and ResetState
    /// nulls them.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected ArrayElement<ArrayBase> Children;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected ArrayElement<ArrayBase> Items;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected BorderElement Border;
    /// <summary>
    /// Typed as plain Element because WriteElement checks at run time whether it is a generic
    /// ArrayElement and handles it differently.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected Element Target;

    /// <summary>
    /// Default constructor for GroupElement5
    /// </summary>
    public GroupElement5()
    {
    }

    /// <summary>
    /// Atom based constructor for GroupElement5.
    /// </summary>
    public GroupElement5(Atom a, ParseContext b) : this()
    {
        // Validation goes through the IsValid override, which also requires a dictionary atom.
        if (!IsValid(a, b))
        {
            throw new System.ArgumentException(StringTable.Get(1990498551));
        }
    }

    /// <summary>
    /// Context based constructor for GroupElement5.
    /// </summary>
    public GroupElement5(ParseContext a) : this()
    {
        if (!IsValid(a))
        {
            throw new System.ArgumentException(StringTable.Get(1990500139));
        }
    }

    /// <summary>
    /// Copy constructor for GroupElement5.  Create a copy of the contents of A.
    /// </summary>
    public GroupElement5(Element a, InitMode b = InitMode.Default) : this()
    {
        // Only Recursive and Shallow change the recursion setting; Default keeps it.
        if (b == InitMode.Recursive)
        {
            SetRecursive(true);
        }
        if (b == InitMode.Shallow)
        {
            SetRecursive(false);
        }
        CopyFrom(a.ToAtom());
    }

    public override bool IsValid(Atom a, ParseContext b)
    {
        // The dictionary check is reached only when the base validation passes.
        return base.IsValid(a, b) && GetAtom() is AtomDictionary;
    }

    internal override void AddAttributeNames(List<string> a)
    {
        base.AddAttributeNames(a);
        // Only two of the keys handled in ResolveFlags are registered as attribute names; the
        // others are still resolved there.
        a.AddRange(new string[] {
            StringTable.Get(1990480833),
            StringTable.Get(1990484670),
        });
    }

    public override ElementFlags ResolveFlags(string a)
    {
        ElementFlags result = base.ResolveFlags(a);
        // Base flags take precedence; a key that matches none of the branches yields zero.
        if (result != 0) return result;
        if (a == StringTable.Get(1990480833))
        {
            result = ElementFlags.Stored;
        }
        else if (a == StringTable.Get(1990478748))
        {
            // This key combines Inherited with Stored, while the target key at the end combines
            // Inherited with Reference instead.
            result = ElementFlags.Inherited | ElementFlags.Stored;
        }
        else if (a == StringTable.Get(1990478762))
        {
            // The limit key and the items key resolve to Indexed alone rather than Stored.
            result = ElementFlags.Indexed;
        }
        else if (a == StringTable.Get(1990484670))
        {
            result = ElementFlags.Indexed;
        }
        else if (a == StringTable.Get(1990487499))
        {
            result = ElementFlags.Stored;
        }
        else if (a == StringTable.Get(1990480639))
        {
            result = ElementFlags.Stored;
        }
        else if (a == StringTable.Get(1990524162))
        {
            result = ElementFlags.Stored;
        }
        else if (a == StringTable.Get(1990478777))
        {
            result = ElementFlags.Inherited | ElementFlags.Reference;
        }
        return result;
    }

    public override void WriteElement(ElementWriter a)
    {
        try
        {
            // A refused Enter ends the write early; the finally block still runs.
            if (!a.Enter(this)) return;
            base.WriteElement(a);
            SetWriter(a);

            a.Enter(StringTable.Get(1990480833));
            ArrayElement<ArrayBase> children = GetChildren();
            // Missing children are reported but writing goes on; the items array below has no
            // missing report, so an absent items list passes silently.
            if (children == null) a.ReportMissing();

            if (children != null)
            {
                int childCount = children.Count;
                try
                {
                    // The array shares this element's writer only for the loop, and the inner
                    // finally detaches it even when a child throws.
                    Children.SetWriter(GetWriter());
                    for (int i = 0; i < childCount; i++)
                    {
                        ArrayBase child = children[i];
                        if (child != null)
                        {
                            child.WriteElement(a);
                        }
                    }
                }
                finally
                {
                    Children.SetWriter(null);
                }
            }
            a.Enter(StringTable.Get(1990478748));
            // For scalar settings, Enter is called with the key first and the typed getter is then
            // called under it; the value is not checked here.
            GetEnabled();

            a.Enter(StringTable.Get(1990478762));
            GetLimit();

            a.Enter(StringTable.Get(1990484670));
            ArrayElement<ArrayBase> items = GetItems();
            if (items != null)
            {
                int itemCount = items.Count;
                try
                {
                    // Same attach-loop-detach pattern as the children array, skipping null slots.
                    Items.SetWriter(GetWriter());
                    for (int i = 0; i < itemCount; i++)
                    {
                        ArrayBase item = items[i];
                        if (item != null)
                        {
                            item.WriteElement(a);
                        }
                    }
                }
                finally
                {
                    Items.SetWriter(null);
                }
            }
            a.Enter(StringTable.Get(1990487499));
            BorderElement border = GetBorder();
            // The border is written only when present, with no missing report.
            if (border != null)
            {
                border.WriteElement(a);
            }
            a.Enter(StringTable.Get(1990480639));
            GetTitle();

            a.Enter(StringTable.Get(1990524162));
            GetOrder();

            a.Enter(StringTable.Get(1990478777));
            Element target = GetTarget();
            // When the target's run-time type is a closed ArrayElement generic, it is cast to a
            // list and each non-null element is written on its own.
            if (target != null && target.GetType().IsGenericType && target.GetType().GetGenericTypeDefinition() == typeof(ArrayElement<>))
            {
                IList<Element> list = (IList<Element>)target;
                if (list != null)
                {
                    int listCount = list.Count;
                    for (int i = 0; i < listCount; i++)
                    {
                        Element entry = list[i];
                        if (entry != null)
                        {
                            entry.WriteElement(a);
                        }
                    }
                }
            }
            if (target != null)
            {
                // Runs whether or not the list branch ran, so an array target has both its
                // elements and itself written.
                target.WriteElement(a);
            }
        } // try
        catch (Exception ex)
        {
            // Exceptions are reported against this element rather than rethrown.
            a.ReportError(this, ex);
        } // catch
        finally
        {
            // Clears the writer and pairs Enter with Leave on every exit path.
            SetWriter(null);
            a.Leave(this);
        } // finally
    }

    public System.Nullable<bool> GetEnabled()
    {
        // Uses the same key that ResolveFlags marks Inherited and Stored.
        return GetBoolValue(StringTable.Get(1990478748));
    }

    public void SetEnabled(System.Nullable<bool> a)
    {
        SetBoolValue(StringTable.Get(1990478748), a);
    }

    public System.Nullable<int> GetLimit()
    {
        // Uses the key that ResolveFlags marks Indexed.
        return GetIntValue(StringTable.Get(1990478762));
    }

    public void SetLimit(System.Nullable<int> a)
    {
        SetIntValue(StringTable.Get(1990478762), a);
    }

    public string GetTitle()
    {
        // Title is stored as a plain string under its Stored key.
        return GetStringValue(StringTable.Get(1990480639));
    }

    public void SetTitle(string a)
    {
        SetStringValue(StringTable.Get(1990480639), a);
    }

    public System.Nullable<int> GetOrder()
    {
        // Order shares the int accessors with limit but uses its own Stored key.
        return GetIntValue(StringTable.Get(1990524162));
    }

    public void SetOrder(System.Nullable<int> a)
    {
        SetIntValue(StringTable.Get(1990524162), a);
    }

    /// <summary>
    /// Clean up any references to other objects.
    /// </summary>
    public override void ResetState()
    {
        // Base state is reset before the four cached child fields are nulled.
        base.ResetState();
        Children = null;
        Items = null;
        Border = null;
        Target = null;
    }

    /// <summary>
    /// Static delegate slots shared by all instances of the class, one for reading and one for
    /// writing.
    /// </summary>
    private static class ElementDelegates
    {
        public static Element.ElementDefault Reader;
        public static Element.ElementDefault Writer;
    }
}
