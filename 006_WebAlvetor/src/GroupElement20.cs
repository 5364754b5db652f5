/*
 * Models a recursive group whose dictionary holds child groups of the same type, a flat array of
 * alternating name keys and TValue values, and a range of strings, and checks their shape while
 * visiting. Accept walks the three keys in order and reports several problems: pair arrays of odd
 * length, keys that are not names, values of the wrong type, and ranges whose length is not two.
 * CreateGroupItem and CreatePairItem produce array items from atoms. Nested groups receive this
 * group's settings, and when settings are present they also decide how pair values are created.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class GroupElement20<TValue> : DisplayElement where TValue : Element, new()
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ArrayElement<GroupElement20<TValue>> Groups;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ArrayElement<Element> Pairs;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private AtomicArrayElement<string> Range;

    public GroupElement20()
    {
        SetOwnsAtom(true);
    }

    public GroupElement20(Atom atom, IndirectObject document) : this()
    {
        if (!Initialize(atom, document))
        {
            throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
        }
    }

    public GroupElement20(IndirectObject document) : this()
    {
        if (!Initialize(document))
        {
            throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
        }
    }

    public GroupElement20(Element element, CreateMode mode = CreateMode.Default) : this()
    {
        if (mode == CreateMode.Own) SetOwnsAtom(true);
        if (mode == CreateMode.Share) SetOwnsAtom(false);
        AttachDocument(element.GetDocument());
    }

    public override ElementFlags GetKeyKind(string key)
    {
        // Beyond the base classification, only three keys are Known. Any other key returns None
        // directly.
        ElementFlags kind = base.GetKeyKind(key);
        if (kind != ElementFlags.None) return kind;
        if (key == ManifestStrings.ResolveString(-42021727)
            || key == ManifestStrings.ResolveString(-42073897)
            || key == ManifestStrings.ResolveString(-42020241))
        {
            return ElementFlags.Known;
        }
        return ElementFlags.None;
    }

    public override void Accept(ContentVisitor visitor)
    {
        // Exceptions are reported against this element. The finally block clears the visitor and
        // ends the element even when BeginElement declined.
        try
        {
            if (!visitor.BeginElement(this))
                return;
            base.Accept(visitor);
            SetVisitor(visitor);

            visitor.BeginKey(ManifestStrings.ResolveString(-42021727));
            ArrayElement<GroupElement20<TValue>> groups = GetGroups();
            if (groups != null)
            {
                try
                {
                    // Each child group is visited recursively while the array holder carries the
                    // visitor. Null slots are skipped.
                    groups.SetVisitor(visitor);
                    int count = groups.Count;
                    for (int index = 0; index < count; index++)
                    {
                        GroupElement20<TValue> group = groups[index];
                        if (group != null) group.Accept(visitor);
                    }
                }
                finally
                {
                    groups.SetVisitor(null);
                }
            }

            visitor.BeginKey(ManifestStrings.ResolveString(-42073897));
            ArrayElement<Element> pairs = GetPairs();
            if (pairs != null)
            {
                try
                {
                    pairs.SetVisitor(visitor);
                    int count = pairs.Count;
                    // An odd count means the last key has no value. For 5 items, SetSize receives
                    // 5 and 6, and all five items are still processed.
                    if (count % 2 == 1)
                        visitor.SetSize(count, count + 1);
                    for (int index = 0; index < count; index++)
                    {
                        Element item = pairs[index];
                        if (item == null) continue;
                        // Even indexes hold keys: each is reported as a resource reference and
                        // flagged when it has no name.
                        if (index % 2 == 0)
                        {
                            visitor.BeginIndex(index);
                            visitor.ProcessResource(item.GetReference());
                            if (item.GetName() == null)
                                visitor.ReportTypeMismatch(typeof(NameAtom).Name, item.GetAtom().GetType().Name, item.GetAtom());
                        }
                        else if (item is TValue)
                        {
                            item.Accept(visitor);
                        }
                        else
                        {
                            visitor.BeginIndex(index);
                            visitor.ReportTypeMismatch(typeof(TValue).Name, item.GetType().Name, item.GetAtom());
                        }
                    }
                }
                finally
                {
                    pairs.SetVisitor(null);
                }
            }

            visitor.BeginKey(ManifestStrings.ResolveString(-42020241));
            IList<string> range = GetRange();
            if (range != null)
            {
                try
                {
                    Range.SetVisitor(visitor);
                    int count = range.Count;
                    // The range must hold exactly two strings. A count of 3 reports SetSize(2, 3),
                    // and all three entries are still read.
                    if (count != 2)
                        visitor.SetSize(2, count);
                    for (int index = 0; index < count; index++)
                    {
                        _ = range[index];
                    }
                }
                finally
                {
                    Range.SetVisitor(null);
                }
            }
        }
        catch (Exception ex)
        {
            visitor.ReportError(this, ex);
        }
        finally
        {
            SetVisitor(null);
            visitor.EndElement(this);
        }
    }

    /// <summary>
    /// Returns null when initialization rejects the atom. Copying settings into the child lets a
    /// nested group create its own items the same way.
    /// </summary>
    private Element CreateGroupItem(Atom atom, IndirectObject document, object state)
    {
        document.ResolveAtom(atom);
        GroupElement20<TValue> group = new GroupElement20<TValue>();
        if (group.Initialize(atom, document))
        {
            group.SetSettings(GetSettings());
            return group;
        }
        return null;
    }

    private Element CreatePairItem(Atom atom, IndirectObject document, object state)
    {
        // state is treated as the item's index and cast to int. Index 4 is even and yields a plain
        // Element for a key. Index 5 is odd and falls through to the value rules.
        if ((int)state % 2 == 0)
            return new Element(atom, document);
        // A settings factory, when present, takes precedence over every type-based rule below.
        if (GetSettings() != null)
            return GetSettings().Invoke(atom, document, state);
        // Known TValue types go to shared factories. Any other type is created with new TValue and
        // is returned only if Initialize accepts the atom; otherwise the result is null.
        if (typeof(TValue) == typeof(SimpleElement3))
            return global::ElementFactory.CreateListElement(atom, document, state);
        if (typeof(TValue) == typeof(GroupElement))
            return global::ElementFactory.CreateElement(atom, document, state);
        if (typeof(TValue) == typeof(GroupElement17))
            return global::ElementFactory.CreateElement(atom, document, state);
        if (typeof(TValue) == typeof(Element))
            return global::ElementFactory.CreateElement(atom, document, state);
        TValue item = new TValue();
        return item.Initialize(atom, document) ? item : null;
    }
}
