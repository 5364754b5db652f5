/*
 * Reads and walks a tree-shaped array element. Each node holds nested nodes of the same generic
 * type, a flat list of entries and a list of integer bounds that should have exactly two items;
 * the entries alternate between a number at even positions and a T value at odd positions. Accept
 * drives a visitor through these three keys in a fixed order, checks entry types and sizes, and
 * reports mismatches and exceptions to the visitor instead of throwing. CreateChildNode and
 * CreateEntry build the nested nodes and entries, and they pass the node's settings down so every
 * level creates its odd entries with the same factory.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class ElementArray<T> : DisplayElement
    where T : Element, new()
{
    /// <summary>
    /// Nested nodes of the same generic type; Accept visits them before the entries.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ArrayElement<ElementArray<T>> childNodes;
    /// <summary>
    /// Flat entry list. Even positions are checked as numbers and odd ones as T, so a well-formed
    /// list has an even count.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ArrayElement<Element> entries;
    /// <summary>
    /// Integer bounds. Accept reports a size mismatch unless there are exactly two.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private AtomicArrayElement<int> range;

    /// <summary>
    /// A plain construction already owns its atom. The Element-based constructor can change this
    /// afterwards.
    /// </summary>
    public ElementArray()
    {
        this.SetOwnsAtom(true);
    }

    /// <summary>
    /// Throws ArgumentException when Initialize rejects the atom, so this constructor never returns
    /// an uninitialized instance.
    /// </summary>
    public ElementArray(Atom atom, IndirectObject document)
        : this()
    {
        if (!this.Initialize(atom, document))
        {
            throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
        }
    }

    public ElementArray(IndirectObject document)
        : this()
    {
        if (!this.Initialize(document))
        {
            throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
        }
    }

    /// <summary>
    /// CreateMode.Default keeps the ownership set by the parameterless constructor, which is owned.
    /// Owned and NotOwned override it. The element argument only supplies the document and must not
    /// be null.
    /// </summary>
    public ElementArray(Element element, CreateMode mode = CreateMode.Default)
        : this()
    {
        if (mode == CreateMode.Owned)
        {
            this.SetOwnsAtom(true);
        }
        if (mode == CreateMode.NotOwned)
        {
            this.SetOwnsAtom(false);
        }
        this.AttachDocument(element.GetDocument());
    }

    /// <summary>
    /// A base classification other than None wins. Otherwise the three resolved keys count as
    /// Known; these are the same three keys Accept visits. Any other key gives None.
    /// </summary>
    public override ElementFlags GetKeyKind(string key)
    {
        ElementFlags kind = base.GetKeyKind(key);
        if (kind != ElementFlags.None)
        {
            return kind;
        }
        if (key == ManifestStrings.ResolveString(-42021727) || key == ManifestStrings.ResolveString(-42019992) || key == ManifestStrings.ResolveString(-42020241))
        {
            return ElementFlags.Known;
        }
        return ElementFlags.None;
    }

    /// <summary>
    /// Everything runs inside the try. If BeginElement declines the element, the finally block
    /// still clears the visitor and calls EndElement. An exception from any step goes to
    /// visitor.ReportError and is not rethrown, so a failure among the nodes also stops the entries
    /// and bounds from being visited.
    /// </summary>
    public override void Accept(ContentVisitor visitor)
    {
        try
        {
            if (!visitor.BeginElement(this))
            {
                return;
            }
            base.Accept(visitor);
            this.SetVisitor(visitor);
            visitor.BeginKey(ManifestStrings.ResolveString(-42021727));
            Element entry;
            int index;
            // Each nested node is visited recursively with the same visitor and null slots are
            // skipped. The finally clears the array's visitor even if a child throws.
            ArrayElement<ElementArray<T>> nodes = this.GetChildNodes();
            if (nodes != null)
            {
                try
                {
                    nodes.SetVisitor(visitor);
                    int nodeIndex;
                    int nodeCount = nodes.Count;
                    for (nodeIndex = 0; nodeIndex < nodeCount; nodeIndex++)
                    {
                        ElementArray<T> node = nodes[nodeIndex];
                        if (node != null)
                        {
                            node.Accept(visitor);
                        }
                    }
                }
                finally
                {
                    nodes.SetVisitor(null);
                }
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42019992));
            ArrayElement<Element> items = this.GetEntries();
            if (items != null)
            {
                try
                {
                    items.SetVisitor(visitor);
                    int count = items.Count;
                    // An odd count leaves the last number without its value. The visitor then gets
                    // the count and the next even size: 5 entries report 5 and 6.
                    if (count % 2 == 1)
                    {
                        visitor.SetSize(count, count + 1);
                    }
                    for (index = 0; index < count; index++)
                    {
                        entry = items[index];
                        if (entry != null)
                        {
                            // Even positions are the number slots. The entry's reference is
                            // processed, and a non-number is reported as a mismatch against
                            // NumberAtom, but traversal continues.
                            if (index % 2 == 0)
                            {
                                visitor.BeginIndex(index);
                                visitor.ProcessResource(entry.GetReference());
                                if (entry.GetNumber() == null)
                                {
                                    visitor.ReportTypeMismatch(typeof(NumberAtom).Name, entry.GetAtom().GetType().Name, entry.GetAtom());
                                }
                            }
                            // Odd positions must be T. A matching entry is visited in full;
                            // anything else is only positioned and reported under T's name.
                            if (index % 2 == 1)
                            {
                                if (entry is T)
                                {
                                    entry.Accept(visitor);
                                }
                                else
                                {
                                    visitor.BeginIndex(index);
                                    visitor.ReportTypeMismatch(typeof(T).Name, entry.GetType().Name, entry.GetAtom());
                                }
                            }
                        }
                    }
                }
                finally
                {
                    items.SetVisitor(null);
                }
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42020241));
            IList<int> bounds = this.GetRange();
            if (bounds != null)
            {
                try
                {
                    this.range.SetVisitor(visitor);
                    int boundCount = bounds.Count;
                    // Any count other than two is reported; for example, three bounds report 2 and
                    // 3. The bounds are still read one by one below.
                    if (boundCount != 2)
                    {
                        visitor.SetSize(2, boundCount);
                    }
                    int boundIndex;
                    for (boundIndex = 0; boundIndex < boundCount; boundIndex++)
                    {
                        // Each bound is read and discarded. An exception raised by the read
                        // reaches the outer catch and is reported to the visitor.
                        _ = bounds[boundIndex];
                    }
                }
                finally
                {
                    this.range.SetVisitor(null);
                }
            }
        }
        catch (Exception ex)
        {
            visitor.ReportError(this, ex);
        }
        finally
        {
            this.SetVisitor(null);
            visitor.EndElement(this);
        }
    }

    /// <summary>
    /// Builds one nested node after the document resolves the atom. The new node gets this node's
    /// settings, so it creates its odd entries with the same factory. Returns null when
    /// initialization fails.
    /// </summary>
    private Element CreateChildNode(Atom atom, IndirectObject document, object state)
    {
        document.ResolveAtom(atom);
        ElementArray<T> node = new ElementArray<T>();
        if (node.Initialize(atom, document))
        {
            node.SetSettings(this.GetSettings());
            return node;
        }
        return null;
    }

    /// <summary>
    /// Chooses the element type from the position passed in state. State must be a boxed int, or
    /// the cast throws.
    /// </summary>
    private Element CreateEntry(Atom atom, IndirectObject document, object state)
    {
        // Even positions become plain Elements, because Accept only checks them for a number.
        if ((int)state % 2 == 0)
        {
            return new Element(atom, document);
        }
        // A factory held in the settings takes precedence over all the type-based choices below.
        if (this.GetSettings() != null)
        {
            return this.GetSettings().Invoke(atom, document, state);
        }
        // These four T types are built through the shared ElementFactory. SimpleElement3 uses its
        // list-creating method and the other three use CreateElement.
        if (typeof(T) == typeof(SimpleElement3))
        {
            return global::ElementFactory.CreateListElement(atom, document, state);
        }
        if (typeof(T) == typeof(GroupElement))
        {
            return global::ElementFactory.CreateElement(atom, document, state);
        }
        if (typeof(T) == typeof(GroupElement17))
        {
            return global::ElementFactory.CreateElement(atom, document, state);
        }
        if (typeof(T) == typeof(Element))
        {
            return global::ElementFactory.CreateElement(atom, document, state);
        }
        // Any other T is created with its parameterless constructor. If it rejects the atom, null
        // is returned.
        T item = new T();
        if (!item.Initialize(atom, document))
        {
            return null;
        }
        return item;
    }
}
