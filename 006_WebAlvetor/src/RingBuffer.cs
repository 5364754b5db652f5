/*
 * Growable circular queue. Items live in an array starting at head and wrapping to index 0, and
 * count gives their number. A logical position i maps to head + i while that stays inside the
 * array, otherwise to i minus (length − head). Adding fills the slot after the last item and grows
 * the array when it is full, copying the items back into order from index 0; Dequeue and
 * ReplaceFront advance head. Whenever count reaches zero, head is reset to 0.
 */
using System.Collections;
using System.Collections.Generic;
using System;

internal sealed class RingBuffer<T> : IEnumerable<T>, ICollection
{
    /// <summary>
    /// Null until the first add or a positive capacity is set; never left as a zero-length array.
    /// </summary>
    private T[] items;
    private int head;
    private int count;

    public RingBuffer() {}

    public int GetCapacity()
        =>  this.items != null ? this.items.Length : 0;

    public void SetCapacity(int capacity)
    {
        if (this.items != null && this.items.Length == capacity)
            return;
        // Shrinking below the stored count throws; an empty buffer given a non-positive capacity
        // drops its array.
        if (capacity < this.count)
            throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42048721), capacity, ManifestStrings.ResolveString(-42047233));
        if (this.count <= 0)
        {
            if (capacity <= 0)
            {
                this.items = null;
                return;
            }
            this.items = new T[capacity];
        }
        else
        {
            T[] resized = new T[capacity];
            // Resizing a non-empty buffer unwraps the items into order, so head restarts at 0.
            this.CopyItemsTo(resized, 0);
            this.items = resized;
            this.head = 0;
        }
    }

    public int Count => this.count;
    [System.Runtime.CompilerServices.IndexerName("Item")]
    public T this[int index]
    {
        get
        {
            if (index < 0 || index >= this.count)
                throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42048710), index, ManifestStrings.ResolveString(-42046519));
            // Example: length 4, head 3 and count 3 give offset 1, so index 0 maps to slot 3 and
            // indexes 1 and 2 map to slots 0 and 1.
            int offset = this.items.Length - this.head;
            return this.items[index < offset ? this.head + index : index - offset];
        }
        set
        {
            if (index < 0 || index >= this.count)
                throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42048719), index, ManifestStrings.ResolveString(-42046519));
            int offset = this.items.Length - this.head;
            this.items[index < offset ? this.head + index : index - offset] = value;
        }
    }

    public void Clear()
    {
        if (this.count <= 0)
            return;
        int offset = this.items.Length - this.head;
        // Freed slots are reset to default so the array no longer holds removed values; a wrapped
        // buffer is cleared in its two segments.
        if (offset >= this.count)
            Array.Clear(this.items, this.head, this.count);
        else
        {
            Array.Clear(this.items, 0, this.count - offset);
            Array.Clear(this.items, this.head, offset);
        }
        this.count = 0;
        this.head = 0;
    }

    public bool Contains(T item)
    {
        if (this.count <= 0)
            return false;
        // Items match when Comparer<T>.Default returns zero, not by Equals.
        Comparer<T> comparer = Comparer<T>.Default;
        int offset = this.items.Length - this.head;
        if (offset >= count)
        {
            for (int i = this.head, j = this.head + this.count; i < j; ++i)
                if (comparer.Compare(this.items[i], item) == 0)
                    return true;
        }
        else
        {
            for (int i = this.head; i < this.items.Length; ++i)
                if (comparer.Compare(this.items[i], item) == 0)
                    return true;
            for (int i = 0, j = this.count - offset; i < j; ++i)
                if (comparer.Compare(this.items[i], item) == 0)
                    return true;
        }
        return false;
    }

    public void CopyTo(T[] array, int index)
    {
        // An empty buffer copies nothing but still validates the arguments; otherwise Array.Copy
        // does the checking.
        if (this.count > 0)
            this.CopyItemsTo(array, index);
        else
        {
            if (array == null)
                throw new ArgumentNullException(ManifestStrings.ResolveString(-42048756));
            if (index < 0 || index > array.Length)
                throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42048741), index, ManifestStrings.ResolveString(-42046519));
        }
    }

    private void CopyItemsTo(Array array, int index)
    {
        int offset = this.items.Length - this.head;
        if (offset >= this.count)
            Array.Copy(this.items, this.head, array, index, this.count);
        else
        {
            // Wrapped items are copied in two runs: the part at the array start lands after the
            // tail part, so the target is in logical order. With length 4, head 3 and count 3,
            // slot 3 goes to index and slots 0 and 1 go to index+1 and index+2.
            Array.Copy(this.items, 0, array, index + offset, this.count - offset);
            Array.Copy(this.items, this.head, array, index, offset);
        }
    }

    public void ReplaceFront(T item)
    {
        if (this.count <= 0)
            throw new InvalidOperationException(ManifestStrings.ResolveString(-42048746));
        // Drops the front and appends item without changing count; with one item this is a plain
        // overwrite.
        if (this.count == 1)
        {
            this.items[this.head] = item;
            return;
        }
        // If the buffer is full, the slot after the last item is the front slot itself, so
        // overwriting it and advancing head makes item the new last. For example, [a,b,c,d] with
        // head 0 becomes items[0]=e and head 1, which reads b,c,d,e.
        if (this.count < this.items.Length)
        {
            int offset = this.items.Length - this.head;
            this.items[this.count < offset ? this.head + this.count : this.count - offset] = item;
            this.items[this.head] = default(T);
        }
        else
            this.items[this.head] = item;
        if (++this.head >= this.items.Length)
            this.head = 0;
    }

    public T Dequeue()
    {
        if (this.count <= 0)
            throw new InvalidOperationException(ManifestStrings.ResolveString(-42048746));
        T front = this.items[this.head];
        this.items[this.head] = default(T);
        // head wraps to 0 past the array end, and is also reset when the buffer becomes empty.
        if (--this.count > 0)
        {
            if (++this.head < items.Length)
                return front;
        }
        this.head = 0;
        return front;
    }

    public void AddGrowing(T item, int maxCapacity)
    {
        if (this.items == null)
        {
            if (maxCapacity <= 0)
                throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42048648), maxCapacity, ManifestStrings.ResolveString(-42047233));
            // maxCapacity is checked only when the array is first made or must grow, and the first
            // array holds at most 4 items.
            this.items = new T[Math.Min(4, maxCapacity)];
            this.items[0] = item;
        }
        else if (this.count < this.items.Length)
        {
            int offset = this.items.Length - this.head;
            this.items[this.count < offset ? this.head + this.count : this.count - offset] = item;
        }
        else
        {
            if (maxCapacity <= this.count)
                throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42048649), maxCapacity, ManifestStrings.ResolveString(-42047233));
            // Grows to double the count, capped at maxCapacity: count 4 with maxCapacity 6 grows
            // to 6.
            T[] grown = new T[Math.Min(2 * this.count, maxCapacity)];
            this.CopyItemsTo(grown, 0);
            grown[this.count] = item;
            this.items = grown;
            this.head = 0;
        }
        ++this.count;
    }

    public void Add(T item)
    {
        if (this.items == null)
        {
            this.items = new T[4];
            this.items[0] = item;
        }
        else if (this.count < this.items.Length)
        {
            int offset = this.items.Length - this.head;
            this.items[this.count < offset ? this.head + this.count : this.count - offset] = item;
        }
        else
        {
            // Unbounded doubling, giving 4, 8, 16 and so on; the wrapped items are unwrapped into
            // the new array.
            T[] grown = new T[2 * this.count];
            this.CopyItemsTo(grown, 0);
            grown[this.count] = item;
            this.items = grown;
            this.head = 0;
        }
        ++this.count;
    }

    public T Peek()
    {
        if (this.count <= 0)
            throw new InvalidOperationException(ManifestStrings.ResolveString(-42048746));
        return this.items[this.head];
    }

    public T[] ToArray()
    {
        T[] result = new T[this.count];
        if (this.count > 0)
            this.CopyItemsTo(result, 0);
        return result;
    }

    public void TrimExcess()
    {
        // An empty buffer drops its array; otherwise the array is cut to exactly count and head is
        // reset.
        if (this.items == null || this.count == this.items.Length)
            return;
        if (this.count <= 0)
        {
            this.items = null;
            return;
        }
        T[] trimmed = new T[this.count];
        this.CopyItemsTo(trimmed, 0);
        this.items = trimmed;
        this.head = 0;
    }



    public int BinarySearch(T item)
    {
        // Requires the items in ascending logical order under Comparer<T>.Default. Returns the
        // logical index of a match or the bitwise complement of the insertion point: searching 25
        // in 10,20,30 ends with low 2 and returns -3. An empty buffer returns -1, which is ~0.
        if (this.count <= 0)
            return -1;
        Comparer<T> comparer = Comparer<T>.Default;
        int offset = this.items.Length - this.head, low = 0, high = this.count - 1, mid, cmp;
        do
        {
            mid = (low + high) / 2;
            cmp = comparer.Compare(item, this.items[mid < offset ? this.head + mid : mid - offset]);
            if (cmp > 0)
                low = mid + 1;
            else if (cmp < 0)
                high = mid - 1;
            else
                return mid;
        }
        while (low <= high);
        return ~low;
    }





    void ICollection.CopyTo(Array array, int index)
    {
        if (this.count > 0)
            this.CopyItemsTo(array, index);
        else
        {
            if (array == null)
                throw new ArgumentNullException(ManifestStrings.ResolveString(-42048702));
            if (index < 0 || index > array.Length)
                throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42048679), index, ManifestStrings.ResolveString(-42046519));
        }
    }

    /// <summary>
    /// Not synchronized; SyncRoot is the buffer itself.
    /// </summary>
    bool ICollection.IsSynchronized => false;

    object ICollection.SyncRoot => this;

    IEnumerator<T> IEnumerable<T>.GetEnumerator()
    {
        // Enumerates in logical order from head; a buffer with no array yields nothing.
        if (this.items == null)
            yield break;
        int offset = this.items.Length - this.head;
        for (int i = 0; i < this.count; ++i)
            yield return this.items[i < offset ? this.head + i : i - offset];
    }
    IEnumerator IEnumerable.GetEnumerator()
        => ((IEnumerable<T>)this).GetEnumerator();
}
