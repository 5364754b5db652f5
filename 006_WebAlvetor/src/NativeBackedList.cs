/*
 * Holds several internal helpers. NativeBackedList keeps a sparse managed cache of wrapper objects
 * in step with a native list reached through its source's handle: mutating calls write the native
 * side first and then update the cache, nativeCount tracks the native length, and null cache slots
 * mark items not yet wrapped. XpsResourceWriter streams resource elements into a separate resource
 * dictionary part linked from the page. PathForwarder relays path events to a DrawingRecorder,
 * StrokeParameters is a read-only value holder, and ImageHyperlinkElement builds a nested
 * annotation structure for a clickable image area pointing at a link or an embedded file.
 */
using System;
using System.Runtime.InteropServices;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

#region NativeBackedList
/// <summary>
/// Source is the wrapped list; items[i] caches the wrapper for native slot i, null meaning not
/// cached, and items.Count can be smaller than nativeCount. Calls that read Source.NPtr are
/// followed by GC.KeepAlive so the owning object is not collected while its native handle is still
/// in use.
/// </summary>
[StructLayout(LayoutKind.Auto)]
internal struct NativeBackedList<TChild, TList> where TChild : class, IHandleProvider<AtomHandle> where TList : IHandleProvider<AtomHandle>, System.Collections.Generic.IList<TChild>
{
    public readonly TList Source;
    public readonly bool HasLimit;

    private System.Collections.Generic.List<TChild> items;
    private int nativeCount;

    public NativeBackedList(TList list)
    {
        Source = list;

        AtomHandle listHandle = list.NPtr;

        // Native length and the limit flag are read once here; afterwards nativeCount changes only
        // through SetCount and this struct's own insert, add, remove and clear calls.
        this.nativeCount = listHandle.GetInt32Prop(LookupKeys.LookupKey22, 0);
        HasLimit = listHandle.GetInt32Prop(LookupKeys.LookupKey30, 0) != 0;

        GC.KeepAlive(list);

        // Capacity is preallocated to the native length, but the cache starts empty.
        items = new System.Collections.Generic.List<TChild>(this.nativeCount);
    }

    public int GetCount() => this.nativeCount;

    public System.Collections.Generic.List<TChild> Items
    {
        get { return items; }
    }

    /// <summary>
    /// Overwrites the tracked native length without touching the native list or the cache.
    /// </summary>
    public void SetCount(int size)
    {
        this.nativeCount = size;
    }

    /// <summary>
    /// Returns the cached wrapper when one exists, with elementHandle left default; otherwise
    /// returns null and fetches the raw native element handle at index so the caller can build a
    /// wrapper, even when index lies past the cache.
    /// </summary>
    public TChild? GetItemAt(int index, out AtomHandle elementHandle)
    {
        TChild? element = index < items.Count ? items[index] : default;

        AtomHandle elementHandle2;
        if (element == null)
        {
            TList list = Source;
            elementHandle2 = list.NPtr.GetAtomProp(LookupKeys.LookupKey17, index);
        }
        else
        {
            elementHandle2 = default;
        }

        elementHandle = elementHandle2;
        GC.KeepAlive(Source);

        return element;
    }

    /// <summary>
    /// Stores element at index in the cache; past the end the cache is null-padded up to index
    /// first. Example: with 3 cached slots and index 5, slots 3 and 4 become null and element lands
    /// at 5. insert is passed on as the flag that lets growth exceed nativeCount.
    /// </summary>
    public void SetItemAt(int index, TChild? element, bool insert)
    {
        if (index < items.Count)
        {
            items[index] = element!;
            return;
        }

        PadTo(index, index + 1, insert);
        items.Add(element!);
    }

    /// <summary>
    /// Replaces the native element at index with child.Second, then mirrors child.First into the
    /// cache; a null wrapper beyond the cached range is not stored, since an absent slot already
    /// reads as uncached.
    /// </summary>
    public void SetElement(int index, in Pair<TChild, AtomHandle> child)
    {
        TList list = Source;
        list.NPtr.SetAtomProp(LookupKeys.LookupKey17, index, child.Second);
        GC.KeepAlive(Source);
        GC.KeepAlive(child.First);

        if (index < items.Count)
        {
            items[index] = child.First;
            return;
        }

        if (child.First != null)
        {
            SetItemAt(index, child.First, false);
        }
    }

    /// <summary>
    /// Grows the cache only when capacity exceeds the current one: a capacity of 2 or less jumps to
    /// 4, near the array limit it jumps to Array.MaxLength or int.MaxValue, otherwise it doubles.
    /// Unless allowExceedByAPI_DOMCount is set, the grown size is clamped to nativeCount, but never
    /// below the requested capacity. Example: capacity 8, request 10, nativeCount 12 gives 16,
    /// clamped to 12.
    /// </summary>
    public void EnsureCapacity(int capacity, bool allowExceedByAPI_DOMCount)
    {
        if (capacity > items.Capacity)
        {
            int num = items.Capacity <= 2 ? 4 : (capacity <= Array.MaxLength && items.Capacity > Array.MaxLength / 2) ? Array.MaxLength : (items.Capacity > 0x3fffffff) ? 0x7fffffff : (items.Capacity * 2);
            if (!allowExceedByAPI_DOMCount && num > nativeCount)
            {
                num = nativeCount;
            }

            items.Capacity = Math.Max(num, capacity);
        }
    }

    /// <summary>
    /// Makes room for newCapacity, then appends null placeholders until the cache holds size slots;
    /// an already longer cache is left as is.
    /// </summary>
    private void PadTo(int size, int newCapacity, bool insert)
    {
        EnsureCapacity(newCapacity, insert);

        if (size > items.Count)
        {
            items.AddRange(System.Linq.Enumerable.Repeat(default(TChild)!, size - items.Count));
        }
    }

    /// <summary>
    /// Searches forward from index over at most count slots, clipped at nativeCount, and returns
    /// the first match or -1. The range is split into runs: runs of null cache slots, and
    /// everything past the cache, are searched natively with mode 1, while runs of cached wrappers
    /// are compared one by one with ContentEquals.
    /// </summary>
    public int FindNextIndex(TChild element, int index, int count)
    {
        if ((count <= 0) || (index >= nativeCount) || (element == null))
        {
            return -1;
        }

        AtomHandle elementHandle = element.NPtr;
        // Exclusive end. Example: nativeCount 10 and index 4 give 7 for count 3 and 10 for count
        // 100.
        int num = (count > (nativeCount - index)) ? nativeCount : (index + count);

        for (int i = index; i < num;)
        {
            int num4 = i;
            // Skip over uncached slots to find where the next native search must stop.
            while ((num4 < num) && (num4 < items.Count) && (items[num4] == null))
            {
                num4++;
            }

            // Past the cache nothing is wrapped, so the native search covers the rest of the
            // range.
            if (num4 >= items.Count)
            {
                num4 = num;
            }

            if (i < num4)
            {
                TList list = Source;
                // A miss returns a negative value; i is reset to num4 below either way.
                if ((i = list.NPtr.FindAtomIndex(1, i, num4 - i, elementHandle)) >= 0)
                {
                    return i;
                }
            }

            GC.KeepAlive(Source);

            i = num4;

            // Compare cached wrappers until a null slot, the end of the cache or the range end; a
            // null slot hands control back to the outer loop for another native run.
            while ((i < num) && (i < items.Count))
            {
                TChild? obj3 = items[i];
                if (obj3 == null)
                {
                    break;
                }

                if (obj3.NPtr.ContentEquals(elementHandle))
                {
                    return i;
                }

                GC.KeepAlive(obj3);
                i++;
            }
        }

        GC.KeepAlive(element);

        return -1;
    }

    /// <summary>
    /// Backward mirror of FindNextIndex: starts at index clipped to nativeCount - 1, covers at most
    /// count slots and uses native mode 3 for uncached runs, returning the highest match or -1.
    /// </summary>
    public int FindPreviousIndex(TChild element, int index, int count)
    {
        if (((count <= 0) || (index < 0)) || (nativeCount <= 0) || (element == null))
        {
            return -1;
        }

        AtomHandle elementHandle = element.NPtr;
        // Exclusive lower bound. Example: index 9 and count 4 give 5, so slots 9 down to 6 are
        // searched; a count greater than index gives -1, searching down to 0.
        int num2 = (count > index) ? -1 : (index - count);
        int num = Math.Min(index, nativeCount - 1);

        while (num > num2)
        {
            // Walk down over null slots from the nearer of num and the last cached slot; i ends on
            // the highest cached wrapper or at the bound.
            int i = Math.Min(items.Count - 1, num);
            for (; i > num2 && items[i] == null; i--)
            {
            }

            if (num > i)
            {
                TList list = Source;
                // The native search covers slots i + 1 through num, which is num - i slots.
                if ((num = list.NPtr.FindAtomIndex(3, i + 1, num - i, elementHandle)) >= 0)
                {
                    return num;
                }
            }

            GC.KeepAlive(Source);

            // Check cached wrappers downward until a null slot or the bound.
            for (num = i; num > num2; num--)
            {
                TChild? obj3 = items[num];
                if (obj3 == null)
                {
                    break;
                }

                if (obj3.NPtr.ContentEquals(elementHandle))
                {
                    return num;
                }

                GC.KeepAlive(obj3);
            }
        }

        GC.KeepAlive(element);

        return -1;
    }

    /// <summary>
    /// Inserts child.Second natively before updating the cache so both shift in step; inside the
    /// cached range the wrapper is inserted and later slots shift, beyond it a non-null wrapper is
    /// placed with padding. nativeCount grows by one in every case.
    /// </summary>
    public void InsertElement(int index, in Pair<TChild, AtomHandle> child)
    {
        TList list = Source;
        list.NPtr.SetAtomProp(LookupKeys.LookupKey25, index, child.Second);
        GC.KeepAlive(Source);
        GC.KeepAlive(child.First);

        if (index < items.Count)
        {
            items.Insert(index, child.First);
        }
        else if (child.First != null)
        {
            SetItemAt(index, child.First, true);
        }

        nativeCount++;
    }

    /// <summary>
    /// Asks the native list to remove index; a zero result means nothing was removed, and the
    /// exception is returned rather than thrown, with cache and count unchanged. On success the
    /// cached slot, if any, is removed and nativeCount drops by one.
    /// </summary>
    public Exception? RemoveAt(int index)
    {
        TList list = Source;
        var num = list.NPtr.GetInt32Prop(LookupKeys.LookupKey26, index);
        GC.KeepAlive(Source);

        if (num == 0)
        {
            return new ArgumentOutOfRangeException("Index not in tree.");
        }

        if (index < items.Count)
        {
            items.RemoveAt(index);
        }

        nativeCount--;
        return null;
    }

    /// <summary>
    /// Appends natively, then caches a non-null wrapper at the old nativeCount, which is the new
    /// last index; the cache is null-padded up to it.
    /// </summary>
    public void AddElement(in Pair<TChild, AtomHandle> child)
    {
        TList list = Source;
        list.NPtr.SetAtomProp(LookupKeys.LookupKey24, 0, child.Second);
        GC.KeepAlive(Source);
        GC.KeepAlive(child.First);

        if (child.First != null)
        {
            SetItemAt(nativeCount, child.First, true);
        }

        nativeCount++;
    }

    /// <summary>
    /// Issues the native call keyed by LookupKey23, ignores its result, then empties the cache and
    /// zeroes the count.
    /// </summary>
    public void Clear()
    {
        TList list = Source;
        list.NPtr.GetInt32Prop(LookupKeys.LookupKey23, 0);
        GC.KeepAlive(Source);

        items.Clear();
        nativeCount = 0;
    }

    /// <summary>
    /// Searches only the cache, by reference, from index over at most count slots, so uncached
    /// native items are never found here. Returns -1 for an empty range, a null child or an index
    /// past the cache.
    /// </summary>
    public int IndexOfRange(int index, int count, TChild child)
    {
        if ((count <= 0) || (index >= items.Count) || (child == null))
        {
            return -1;
        }

        int num = (count > (items.Count - index)) ? items.Count : (index + count);

        for (int i = index; i < num; i++)
        {
            if (ReferenceEquals(items[i], child))
            {
                return i;
            }
        }

        return -1;
    }

    /// <summary>
    /// Backward counterpart of IndexOfRange: starts at the lower of index and the last cached slot
    /// and stops above index - count, or at 0 when count exceeds index.
    /// </summary>
    public int LastIndexOfRange(int index, int count, TChild child)
    {
        if ((count <= 0) || (index < 0) || (items.Count <= 0) || (child == null))
        {
            return -1;
        }

        int num = (count > index) ? -1 : (index - count);

        for (int i = Math.Min(index, items.Count - 1); i > num; i--)
        {
            if (ReferenceEquals(items[i], child))
            {
                return i;
            }
        }

        return -1;
    }

    /// <summary>
    /// Inserts wrappers into the cache only; the native list and nativeCount are left unchanged.
    /// The count comes from ICollection or IReadOnlyCollection when available, and -1 means
    /// unknown.
    /// </summary>
    public int InsertItems(int position, System.Collections.Generic.IEnumerable<TChild> collection)
    {
        int num;
        if (collection is System.Collections.Generic.ICollection<TChild> children)
        {
            num = Math.Max(0, children.Count);
        }
        else
        {
            num = (collection is System.Collections.Generic.IReadOnlyCollection<TChild> roChildren) ? Math.Max(0, roChildren.Count) : -1;
        }

        if (num == 0)
        {
            return 0;
        }

        // With a known count the cache is sized for nativeCount plus the new items; with an
        // unknown count it is only padded when position lies past the cache, so InsertRange never
        // gets an index beyond Count.
        if ((num > 0) || (position > items.Count))
        {
            PadTo(position, (num > 0) ? (nativeCount + num) : position, true);
        }

        int count = items.Count;
        items.InsertRange(position, collection);

        // Returns how many items were actually inserted, which also covers sequences of unknown
        // length.
        return items.Count - count;
    }

    /// <summary>
    /// Inserts count null placeholders so cached wrappers after index keep lining up with shifted
    /// native slots; when index is past the cache there is nothing to shift and nothing is done.
    /// </summary>
    public void InsertEmpty(int index, int count)
    {
        if (index < items.Count)
        {
            EnsureCapacity(items.Count + count, true);
            items.InsertRange(index, System.Linq.Enumerable.Repeat(default(TChild)!, count));
        }
    }

    /// <summary>
    /// Removes the cached part of the range, clipped to the cache, then removes count items
    /// natively and lowers nativeCount by the full count. Non-positive counts do nothing.
    /// </summary>
    public void RemoveItems(int index, int count)
    {
        if (count > 0)
        {
            if (index < items.Count)
            {
                items.RemoveRange(index, Math.Min(items.Count - index, count));
            }

            TList list = Source;
            list.NPtr.SetInt32Prop(LookupKeys.LookupKey28, index, count);
            GC.KeepAlive(Source);

            nativeCount -= count;
        }
    }

}
#endregion

#region XpsResourceWriter
/// <summary>
/// Writes shared resources into a separate resource dictionary part of an XPS page. The constructor
/// opens that part and links it from the page's FixedPage.Resources; AddPage writes each element
/// once and indexes it by label; Commit2 closes the root element and commits the part, after which
/// the lookup map is null, so lookups and AddPage belong before it.
/// </summary>
internal sealed class XpsResourceWriter : IDisposable
{
    private System.Collections.Generic.Dictionary<string, XmlElement2>? resources;

    private System.Windows.Xps.Packaging.XpsResourceDictionary? resourceDictionary;
    private System.Xml.XmlWriter? resourceWriter;

    [System.Security.SecuritySafeCritical]
    public XpsResourceWriter(System.Windows.Xps.Packaging.IXpsFixedPageWriter xpsWriter)
    {
        // The root element and key namespace declaration are written at once, so the stream holds
        // an unclosed root until Commit2.
        resourceDictionary = xpsWriter.AddResourceDictionary();
        resourceWriter = System.Xml.XmlWriter.Create(resourceDictionary.GetStream());

        resourceWriter.WriteStartElement("ResourceDictionary", "http://schemas.microsoft.com/xps/2005/06");
        resourceWriter.WriteAttributeString("xmlns", "", null, "http://schemas.microsoft.com/xps/2005/06/resourcedictionary-key");

        resources = new System.Collections.Generic.Dictionary<string, XmlElement2>();

        // The page markup gets a ResourceDictionary reference whose Source is the new part's URI.
        xpsWriter.XmlWriter.WriteStartElement("FixedPage.Resources");
        xpsWriter.XmlWriter.WriteStartElement("ResourceDictionary");
        xpsWriter.XmlWriter.WriteAttributeString("Source", resourceDictionary.Uri.ToString());
        xpsWriter.XmlWriter.WriteEndElement();
        xpsWriter.XmlWriter.WriteEndElement();
    }

    /// <summary>
    /// Writes every recorded element again, in dictionary enumeration order, into another writer
    /// wrapped in its own ResourceDictionary element.
    /// </summary>
    public void WriteAllPages(XpsResourceCache context, System.Xml.XmlWriter xmlWriter)
    {
        xmlWriter.WriteStartElement("ResourceDictionary");

        foreach (XmlElement2 page in GetPages().Values)
            page.WriteElement(context, xmlWriter);

        xmlWriter.WriteEndElement();
    }

    /// <summary>
    /// Only closes the resource stream; writing the end element and committing the part are left to
    /// Commit2.
    /// </summary>
    public void Dispose()
    {
        if (resourceWriter != null)
        {
            resourceWriter.Close();
        }
    }

    [System.Security.SecuritySafeCritical]
    public void Commit2()
    {
        if (resourceWriter != null)
        {
            resourceWriter.WriteEndElement();
            resourceWriter.Close();
            resourceWriter = null;
        }

        if (resourceDictionary != null)
        {
            resourceDictionary.Commit();
            resourceDictionary = null;
        }

        resources = null;
    }

    public bool Contains(string descriptor)
    {
        return resources!.ContainsKey(descriptor);
    }

    public bool TryGetPage(string descriptor, out XmlElement2 page)
    {
        return resources!.TryGetValue(descriptor, out page);
    }

    /// <summary>
    /// Writes the element to the resource stream, then records it by its label; a duplicate label
    /// makes Dictionary.Add throw.
    /// </summary>
    public void AddPage(XpsResourceCache context, XmlElement2 page)
    {
        page.WriteElement(context, resourceWriter!);
        resources!.Add(page.GetLabel(), page);
    }

    /// <summary>
    /// Returns the default value for an unknown descriptor instead of throwing.
    /// </summary>
    public XmlElement2 this[string descriptor]
    {
        get
        {
            resources!.TryGetValue(descriptor, out var value);
            return value;
        }
    }

    /// <summary>
    /// Returns the live map itself, so changes through it affect Contains and lookups.
    /// </summary>
    public System.Collections.Generic.Dictionary<string, XmlElement2> GetPages()
    {
        return resources!;
    }
}
#endregion

#region PathForwarder
/// <summary>
/// Relays path-building events to Target, each call mapped to one DrawingRecorder write; with no
/// Target every event is dropped. OnBegin and OnEnd are empty virtual hooks that subclasses can
/// override.
/// </summary>
internal class PathForwarder
{
    public DrawingRecorder Target;

    private PathForwarder()
    {
    }

    public PathForwarder(DrawingRecorder path)
    {
        Target = path;
    }

    public virtual void OnMoveTo(double x, double y)
    {
        if (Target != null)
        {
            Target.WriteMoveTo(x, y);
        }
    }

    public virtual void OnLineTo(double x, double y)
    {
        if (Target != null)
        {
            Target.WriteLineTo(x, y);
        }
    }

    public virtual void OnCubicTo(double x1, double y1, double x2, double y2, double x, double y)
    {
        if (Target != null)
        {
            Target.WriteCurveTo(x1, y1, x2, y2, x, y);
        }
    }

    public virtual void OnQuadTo(double x1, double y1, double x2, double y2)
    {
        if (Target != null)
        {
            Target.WriteQuadCurveTo(x1, y1, x2, y2);
        }
    }

    /// <summary>
    /// The four values are passed straight to WriteRectangleOperands in the same order.
    /// </summary>
    public virtual void OnArcTo(double low, double lhigh, double hlow, double hhigh)
    {
        if (Target != null)
        {
            Target.WriteRectangleOperands(low, lhigh, hlow, hhigh);
        }
    }

    public virtual void OnClose()
    {
        if (Target != null)
        {
            Target.EmitFifthOperator();
        }
    }

    public virtual void OnBegin()
    {
    }

    public virtual void OnEnd()
    {
    }
}
#endregion

#region StrokeParameters
/// <summary>
/// All five values are set once in the constructor through private setters and only read
/// afterwards.
/// </summary>
internal sealed class StrokeParameters
{
    private double start;
    private double length;
    private double scale;
    private BlendMode owner;
    private int order;

    internal StrokeParameters(double start, double length, double scale, BlendMode owner, int order)
    {
        SetStart(start);
        SetLength(length);
        SetScale(scale);
        SetOwner(owner);
        SetOrder(order);
    }

    public double GetStart()
    {
        return start;
    }

    private void SetStart(double value)
    {
        start = value;
    }

    public double GetLength()
    {
        return length;
    }

    private void SetLength(double value)
    {
        length = value;
    }

    public double GetScale()
    {
        return scale;
    }

    private void SetScale(double value)
    {
        scale = value;
    }

    public BlendMode GetOwner()
    {
        return owner;
    }

    private void SetOwner(BlendMode value)
    {
        owner = value;
    }

    public int GetOrder()
    {
        return order;
    }

    private void SetOrder(int value)
    {
        order = value;
    }
}
#endregion

#region ImageHyperlinkElement
/// <summary>
/// Builds a clickable image-area annotation whose content nests a go-to action, a titled section, a
/// coordinate entry and an alt header. SetAltText, SetComment and SetUrl later walk that same
/// nesting, so they expect the structure the public constructor builds.
/// </summary>
internal sealed class ImageHyperlinkElement : Annotation2
{
    private PairElement content;

    public ImageHyperlinkElement(Document2 owner, XRect2 rect, string href, string coordinates) : base(owner, "area")
    {
        // coordinates must equal one of four accepted shape values, one of them the literal
        // square; anything else throws before any object is built.
        if (((coordinates != ManifestStrings.ResolveString(-42030316)) && (coordinates != ManifestStrings.ResolveString(-42030240))) && (coordinates != "square") && (coordinates != ManifestStrings.ResolveString(-42009251)))
        {
            throw new ArgumentException("Coordinates must be \"poly\", \"circle\", \"rect\", or \"square\".", "coordinates");
        }

        SetContent(new PairElement(GetAppearance().GetOwningDocument()));
        // The annotation's rect is stored as an array built from rect.
        GetContent().SetRect(new RectangleElement(ArrayAtom.FindArray(rect), this));

        GoToAction action = new GoToAction(GetContent(), CreateMode.Direct);
        action.SetTypeName("title");

        string text;
        // An href with one of three recognized prefixes is treated as a link and escaped by
        // EscapeQuery; any other href is treated as a local file path, embedded as a file spec,
        // with its trimmed name as the display text.
        if (href.StartsWith(ManifestStrings.ResolveString(-42375681), StringComparison.OrdinalIgnoreCase) || href.StartsWith(ManifestStrings.ResolveString(-42375735), StringComparison.OrdinalIgnoreCase) || href.StartsWith(ManifestStrings.ResolveString(-42375720), StringComparison.OrdinalIgnoreCase))
        {
            action.SetTarget(ManifestStrings.ResolveString(-42073020));
            text = EscapeQuery(href);
        }
        else
        {
            System.IO.FileInfo fileInfo = new System.IO.FileInfo(href);
            action.SetSlot(new SlotElement(GetContent(), CreateMode.Direct));
            action.GetSlot().SetFileSpec(CreateEmbeddedFile(fileInfo));
            text = TrimFileName(fileInfo.Name);
        }

        // The same text serves as title, description and the name entry added below.
        action.SetTitle(text);
        action.SetDescription(text);

        // Sets the owning document's extension level to 17, 3.
        GetContent().GetOwningDocument().AdobeExtensionLevel = new int[] { 17, 3 };

        ContainerElement11 section = new ContainerElement11(GetContent(), CreateMode.Indirect);
        section.SetCode("area");
        section.SetGroup(new GroupElement20<SimpleElement3>(GetContent(), CreateMode.Indirect));

        // The section's name array holds the display text followed by the action.
        section.Primary().SetNames(new ArrayElement<Element>(GetContent(), CreateMode.Direct));
        section.Primary().GetPairs().Add(new Element(new StringAtom(text), GetContent().GetDocument()));
        section.Primary().GetPairs().Add(action);

        // entry carries coordinates as its title and owns the single typed element; SetUrl reaches
        // its action as children[0].
        ContainerElement6 entry = new ContainerElement6(GetContent(), CreateMode.Indirect);
        entry.SetLabel(ManifestStrings.ResolveString(-42011140));
        entry.SetTitle(coordinates);

        TypedElement typed = new TypedElement(GetContent(), CreateMode.Indirect);
        typed.SetTypeName("coord");
        typed.SetSubtypeName(coordinates);
        typed.SetAction(new ActionElement2(GetContent(), CreateMode.Direct));
        typed.GetAction().SetPageKind(ManifestStrings.ResolveString(-42022728));
        typed.GetAction().SetLinkType("0");
        typed.SetGoTo(action);
        entry.SetEntries(new ArrayElement<TypedElement>(GetContent(), CreateMode.Direct));
        entry.GetChildren().Add(typed);

        section.SetSections(new ArrayElement<ContainerElement6>(GetContent(), CreateMode.Direct));
        section.Items().Add(entry);

        GetContent().SetBody(section);

        // The alt header points back at entry, which is the path SetUrl follows.
        HeaderFooterElement header = new HeaderFooterElement(GetContent(), CreateMode.Indirect);
        header.SetLabel("alt");
        header.SetHeader(new ContainerElement7(GetContent(), CreateMode.Direct));
        header.GetHeader().SetText(ManifestStrings.ResolveString(-42021901));
        header.GetHeader().SetSection(entry);

        GetContent().SetHeader(header);
    }

    /// <summary>
    /// Wraps an existing native object; content is built around this instance rather than a new
    /// document object.
    /// </summary>
    internal ImageHyperlinkElement(NativeThingHandle handle, ObjectCollection objects) : base(handle, objects)
    {
        SetContent(new PairElement(this));
    }

    public PairElement GetContent()
    {
        return this.content;
    }

    private void SetContent(PairElement value)
    {
        this.content = value;
    }

    /// <summary>
    /// Caps the name at 255 characters, strips trailing dots, and drops a '%' in either of the last
    /// two positions so the name doesn't end in a partial percent sequence; a name of only dots
    /// becomes file. Example: a 300-character name whose 254th character is '%' and whose 255th is
    /// neither a dot nor '%' is cut to 253.
    /// </summary>
    private static string TrimFileName(string value)
    {
        value = UrlCodec.EscapeControlChars(value);
        int num = value.Length;

        if (num > 0xff)
        {
            num = 0xff;
        }

        while (value[num - 1] == '.')
        {
            if ((num = num - 1) <= 0)
            {
                return "file";
            }
        }

        if (value[num - 1] == '%')
        {
            num--;
        }
        else if ((num > 1) && (value[num - 2] == '%'))
        {
            num -= 2;
        }

        if (num < value.Length)
        {
            value = value.Substring(0, num);
        }

        return value;
    }

    private static bool IsHexDigit(char value)
    {
        if (((value >= '0') && (value <= '9')) || ((value >= 'A' && value <= 'F') || (value >= 'a' && value <= 'f')))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Keeps text before the '?' with only control characters escaped and data-escapes the query
    /// part; if escaping adds nothing, the whole text is just control-escaped. Otherwise, for each
    /// match of the search token whose characters at offsets 3 and 4 are hex digits, the two
    /// characters after the match's first character are left out and searching resumes five
    /// characters on. Example: a match at 10 keeps input through index 10, skips 11 and 12, and
    /// next searches from 15.
    /// </summary>
    private static string EscapeQuery(string text)
    {
        int num = text.IndexOf('?');
        if (num < 0)
        {
            return UrlCodec.EscapeControlChars(text);
        }

        num++;
        string str = text.Substring(num);
        string input = System.Uri.EscapeDataString(str);
        if (input.Length <= str.Length)
        {
            return UrlCodec.EscapeControlChars(text);
        }

        string baseUri = UrlCodec.EscapeControlChars(text.Substring(0, num));
        System.Text.StringBuilder? builder = null;
        int startIndex = 0;
        int index = input.IndexOf(ManifestStrings.ResolveString(-42370518), 0, StringComparison.Ordinal);

        while ((index >= 0) && ((index + 4) < input.Length))
        {
            if (IsHexDigit(input[index + 3]) && IsHexDigit(input[index + 4]))
            {
                if (builder == null)
                {
                    builder = new System.Text.StringBuilder(baseUri);
                }

                builder.Append(input, startIndex, (index + 1) - startIndex);
                startIndex = index + 3;
                index += 2;
            }

            index += 3;
            index = input.IndexOf(ManifestStrings.ResolveString(-42370518), index, StringComparison.Ordinal);
        }

        // No match qualified, so the escaped query is appended to the base unchanged.
        if (builder == null)
        {
            return baseUri + input;
        }

        builder.Append(input, startIndex, input.Length - startIndex);

        return builder.ToString();
    }

    /// <summary>
    /// The title is stored through SetAlignment on the alt header's inner element.
    /// </summary>
    public void SetAltText(string title)
    {
        GetContent().GetHeader().GetHeader().SetAlignment(title);
    }

    /// <summary>
    /// Creates the footer on first use, so later calls only replace its text.
    /// </summary>
    public void SetComment(string body)
    {
        if (GetContent().GetHeader().GetFooter() == null)
        {
            GetContent().GetHeader().SetFooter(new LabelledTextElement(GetAppearance(), CreateMode.Direct));
        }

        GetContent().GetHeader().GetFooter().SetSecondText(body);
    }

    /// <summary>
    /// A null or empty href clears the URI; up to 128 characters it is stored inline as a string,
    /// and longer ones are written to a separate stream object referenced from the action.
    /// </summary>
    public void SetUrl(string href)
    {
        ActionElement2 action = GetContent().GetHeader().GetHeader().GetSection().GetChildren()[0].GetAction();

        if (string.IsNullOrEmpty(href))
        {
            action.SetUri(null!);
            return;
        }

        if (href.Length <= 0x80)
        {
            action.SetUri(new Element(new StringAtom(href), GetAppearance().GetOwningDocument()));
            return;
        }

        StreamObject stream = new StreamObject(ObjectSoup);
        stream.WriteText(href);
        stream.IsWellFormed();

        action.SetUri(new Element(new ReferenceAtom2(stream), GetAppearance().GetOwningDocument()));
    }
}
#endregion
