/*
 * Provides small collection helpers and a cached view over a list that lives behind a native
 * handle. HandleBackedList reads the native count once, then keeps length and a sparse managed
 * cache of wrapper objects in step with each native call it makes. Index i counts as cached only
 * if i < items.Count and items[i] is non-null; otherwise GetItemAt hands back the native handle
 * for the caller to wrap. Mutators call the native list first, then adjust the cache and length.
 * InsertRange and InsertNulls touch only the cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

internal static class CollectionUtil
{
    public static bool IsNullOrEmpty<T>(System.Collections.Generic.ICollection<T> a) { return a == null || !(a.Count > 0); }

    /// <summary>
    /// Returns target itself when the bounds span the whole list, from 0 to Count. Any other range,
    /// including an empty one, is wrapped in a ListSegment, and the bounds are not checked here.
    /// </summary>
    public static System.Collections.Generic.IList<T> SliceList<T>(System.Collections.Generic.IList<T> target, int i0, int i1) { if (i0 == 0 && i1 == target.Count) return target; System.Collections.Generic.IList<T> blist = new ListSegment<T>(target, i0, i1); return blist; }

    /// <summary>
    /// Copies element by element into a new array of the same length, so an empty array gives a new
    /// empty array.
    /// </summary>
    public static T[] CloneArray<T>(T[] a) { T[] b = new T[a.Length]; System.Array.Copy(a, b, a.Length); return b; }
}

/// <summary>
/// Auto layout lets the runtime choose the field order, so the struct has no fixed memory layout
/// for native code.
/// </summary>
[StructLayout(LayoutKind.Auto)]
internal struct ArraySlice<T0>
{
    public readonly T0[] Items;
    public int Offset, Length;
    public ArraySlice(T0[] a) : this(a, 0, a.Length) { }
    public ArraySlice(T0[] a, int b, int c) { Items = a; Offset = b; Length = c; }
}

/// <summary>
/// Because this is a mutable struct, a copy shares the items list with the original but keeps its
/// own length. Changes must therefore go through one stored instance, not through a copy.
/// </summary>
[StructLayout(LayoutKind.Auto)]
internal struct HandleBackedList<T0, T1> where T0 : class, IHandleSource<NativeHandle> where T1 : IHandleSource<NativeHandle>, System.Collections.Generic.IList<T0>
{
    public readonly T1 Source;
    public readonly bool IsFixed;

    /// <summary>
    /// Holds wrappers by index. It can be shorter than length, and it holds null for entries that
    /// were never cached.
    /// </summary>
    private System.Collections.Generic.List<T0> items;
#pragma warning disable IDE0044 //readonly
    private int length;
#pragma warning restore IDE0044

    public HandleBackedList(T1 underlyer)
    {
        // Count and the fixed-size flag are read once; afterwards length changes only through this
        // struct's methods or SetLength.
        Source = underlyer; var NPtr = underlyer.NPtr;
        length = NPtr.CallInt(ListOperation.Count, 0);
        IsFixed = NPtr.CallInt(ListOperation.IsFixed, 0) != 0;
        GC.KeepAlive(underlyer);
        items = new(length);
    }

    public int GetLength() { return length; }
    public System.Collections.Generic.List<T0> Items { get { return items; } }

    public void SetLength(int count) { length = count; }

    /// <summary>
    /// Returns the cached wrapper with o defaulted. Otherwise it returns null with o set to the
    /// item's native handle, so the caller can build a wrapper and cache it with SetItem.
    /// </summary>
    public T0 GetItemAt(int i, out NativeHandle o)
    {
        T0 result = i < items.Count ? items[i] : default;
        if (result == null)
        {
            var thisUnderlyer = Source;
            var NPtr = thisUnderlyer.NPtr; o = NPtr.GetHandle(ListOperation.Item, i);
        }
        else o = default;
        GC.KeepAlive(Source);
        return result;
    }

    public void SetItem(int i, T0 item, bool ensure)
    {
        if (i < items.Count) { items[i] = item; return; }
        // Pads with nulls up to i and then appends, so the item lands at index i. For example,
        // with cache Count 2 and i 5, it adds three nulls and then the item.
        Grow(i, i + 1, ensure);
        items.Add(item);
    }

    public void AssignItem(int i, in ItemChange<T0, NativeHandle> itemMarshal) //for use on set (and not add)
    {
        var thisUnderlyer = Source;
        var NPtr = thisUnderlyer.NPtr; NPtr.SetHandle(ListOperation.Item, i, itemMarshal.Handle);
        GC.KeepAlive(Source);
        GC.KeepAlive(itemMarshal.Value);
        if (i < items.Count) items[i] = itemMarshal.Value;
        else if (itemMarshal.Value != null) SetItem(i, itemMarshal.Value, ensure: false);
    }

    public void EnsureCapacity(int capacity, bool exact)
    {
        if (capacity > items.Capacity)
        {
            // The growth step is 4 when capacity is at most 2, int.MaxValue above 2^30-1 because
            // doubling would overflow, and double otherwise. Unless exact, the step is capped at
            // length, but the request always wins. For example, capacity 8, request 9 and length
            // 12 give a step of 16, capped to 12.
            int amount = items.Capacity <= 2 ? 4 : items.Capacity > (1 << 30) - 1 ? int.MaxValue : items.Capacity * 2;
            if (!exact && amount > length) amount = length;
            items.Capacity = Math.Max(amount, capacity);
        }
    }

    private void Grow(int i, int amount, bool ensure)
    {
        EnsureCapacity(amount, exact: ensure);
        if (i > items.Count) items.AddRange(Enumerable.Repeat<T0>(null, i - items.Count));
    }

    public int FindIndex(T0 value, int i, int count)
    {
        // Searches [i, i+count) clipped to length. It alternates between runs of uncached entries,
        // which go to the native FindHandle, and runs of cached wrappers, which are compared with
        // native SameAs.
        if (count <= 0 || i >= length || value == null) return -1;
        var vNPtr = value.NPtr;
        int tCount = count > (length - i) ? length : (i + count);
        for (int t = i; t < tCount;)
        {
            var tt = t;
            while (tt < tCount && tt < items.Count && items[tt] == null) ++tt;
            // Past the cache end nothing is cached, so the rest of the range goes to a single
            // native search.
            if (tt >= items.Count) tt = tCount;

            if (t < tt)
            {
                var thisUnderlyer = Source;
                var NPtr = thisUnderlyer.NPtr;
                t = NPtr.FindHandle(1, t, tt - t, vNPtr);
                if (t >= 0) return t;
            }
            GC.KeepAlive(Source);

            t = tt;
            while (t < tCount && t < items.Count)
            {
                var otherItem = items[t];
                if (otherItem == null) break;
                var otherNPtr = otherItem.NPtr;
                if (otherNPtr.SameAs(vNPtr)) return t;
                GC.KeepAlive(otherItem);
                ++t;
            }
        }

        GC.KeepAlive(value);
        return -1;
    }

    public int FindLastIndex(T0 value, int i, int count)
    {
        if (count <= 0 || i < 0 || length <= 0 || value == null) return -1;
        var vNPtr = value.NPtr;
        // tCount is the exclusive lower bound, -1 when count reaches past index 0. For example, i
        // 10 and count 4 scan 10 down to 7.
        int tCount = count > i ? -1 : i - count;
        for (int t = Math.Min(i, length - 1); t > tCount;)
        {
            var tt = Math.Min(items.Count, t);
            while (tt > tCount && (tt >= items.Count || items[tt] == null)) --tt;
            if (t > tt)
            {
                var thisUnderlyer = Source;
                var NPtr = thisUnderlyer.NPtr;
                t = NPtr.FindHandle(3, tt + 1, t - tt, vNPtr);
                if (t >= 0) return t;
            }
            GC.KeepAlive(Source);

            t = tt;
            while (t > tCount)
            {
                var otherItem = items[t];
                if (otherItem == null) break;
                var otherNPtr = otherItem.NPtr;
                if (otherNPtr.SameAs(vNPtr)) return t;
                GC.KeepAlive(otherItem);
                --t;
            }
        }

        GC.KeepAlive(value);
        return -1;
    }

    public void InsertItem(int i, in ItemChange<T0, NativeHandle> value)
    {
        var thisUnderlyer = Source;
        var NPtr = thisUnderlyer.NPtr; NPtr.SetHandle(ListOperation.Insert, i, value.Handle);
        GC.KeepAlive(Source);
        GC.KeepAlive(value.Value);
        if (i < items.Count) items.Insert(i, value.Value);
        else if (value.Value != null) SetItem(i, value.Value, ensure: true);
        ++length;
    }

    public Exception RemoveItemAt(int i)
    {
        var thisUnderlyer = Source;
        var NPtr = thisUnderlyer.NPtr;
        var removed = NPtr.CallInt(ListOperation.RemoveAt, i);
        GC.KeepAlive(Source);
        // The failure is returned, not thrown, and the cache and length stay unchanged.
        if (removed == 0) return new ArgumentOutOfRangeException(StringTable.Get(-1244028724));
        if (i < items.Count) items.RemoveAt(i);
        --length;
        return null;
    }

    public void AddItem(in ItemChange<T0, NativeHandle> value)
    {
        var thisUnderlyer = Source;
        var NPtr = thisUnderlyer.NPtr; NPtr.SetHandle(ListOperation.Add, 0, value.Handle);
        GC.KeepAlive(Source);
        GC.KeepAlive(value.Value);
        // Caches the value at the old length, which is the new last index.
        if (value.Value != null) SetItem(length, value.Value, ensure: true);
        ++length;
    }

    public void ClearItems()
    {
        var thisUnderlyer = Source;
        var NPtr = thisUnderlyer.NPtr;
        NPtr.CallInt(ListOperation.Clear, 0);
        GC.KeepAlive(Source);
        items.Clear();
        length = 0;
    }

    /// <summary>
    /// Compares only cached wrappers, by reference, so uncached entries are never found.
    /// </summary>
    public int IndexOfReference(int i, int count, T0 value)
    {
        if (count <= 0 || i >= items.Count || value == null) return -1;
        for (int fcount = count > items.Count - i ? items.Count : i + count, j = i; j < fcount; ++j)
            if (items[j] == value) return j;
        return -1;
    }

    public int LastIndexOfReference(int i, int count, T0 value)
    {
        if (count <= 0 || i < 0 || items.Count <= 0 || value == null) return -1;
        for (int fcount = count > i ? -1 : i - count, j = Math.Min(i, items.Count - 1); j > fcount; --j)
            if (items[j] == value) return j;
        return -1;
    }

    public int InsertRange(int i, System.Collections.Generic.IEnumerable<T0> collection)
    {
        var coll = collection as System.Collections.Generic.ICollection<T0>;
        // The size is known only for ICollection or IReadOnlyCollection. At -1 capacity is not
        // pre-grown, and padding happens only when i is past the cache.
        int sizeUsed = coll != null ? Math.Max(0, coll.Count) : collection is System.Collections.Generic.IReadOnlyCollection<T0> rolcoll ? Math.Max(0, rolcoll.Count) : -1;
        if (sizeUsed == 0) return 0;
        if (sizeUsed > 0 || i > items.Count) Grow(i, sizeUsed > 0 ? length + sizeUsed : i, ensure: true);
        int l = items.Count;
        items.InsertRange(i, collection);
        // Returns how many entries the cache gained; the native list and length are left to the
        // caller.
        return items.Count - l;
    }

    public void InsertNulls(int i, int count)
    {
        // Beyond the cache end no shift is needed, since missing entries already read as uncached.
        if (i < items.Count)
        {
            EnsureCapacity(items.Count + count, exact: true);
            items.InsertRange(i, Enumerable.Repeat<T0>(null, count));
        }
    }

    public void RemoveRange(int i, int count)
    {
        if (count > 0)
        {
            // Only the cached part of the range is trimmed, while the native call and length use
            // the full count.
            if (i < items.Count) items.RemoveRange(i, Math.Min(items.Count - i, count));
            var thisUnderlyer = Source;
            var NPtr = thisUnderlyer.NPtr; NPtr.CallIntRange(ListOperation.RemoveRange, i, count);
            GC.KeepAlive(Source);
            length -= count;
        }
    }
}
