/*
 * Collects element writers into groups and serialises them in order. Adding the shared ZeroWriter
 * instance closes the current group instead of being stored, and each group can own a slot holding
 * an optional caption and body writer. Output is each group's items, then its slot's caption and
 * body, then a separator, and finally an optional terminator. WriteEntry wraps that output in a
 * tagged record whose length field is patched once the content is written.
 */
using System;
using System.Collections.Generic;
using System.Linq;

sealed class ContentStreamBuilder
{
    /// <summary>
    /// groupEnds[k] is the item count when group k was closed, so group k spans items from the
    /// previous end up to that index.
    /// </summary>
    private List<ElementVisitor> items;
    private List<int> groupEnds;
    private List<ContentStreamBuilder.ResourceSlot> slots;

    public ContentStreamBuilder()
    {
        items = new List<ElementVisitor>();
        groupEnds = new List<int>();
        slots = new List<ResourceSlot>();
    }

    public int GetItemCount()
    {
        return items.Count;
    }

    /// <summary>
    /// No closed groups counts as one open group, and trailing items after the last close form one
    /// more. Example: ends [2, 5] with 7 items gives 3, but with 5 items gives 2.
    /// </summary>
    public int GetGroupCount()
    {
        if (groupEnds.Count > 0)
        {
            if (groupEnds[groupEnds.Count - 1] < items.Count)
            {
                return groupEnds.Count + 1;
            }
            return groupEnds.Count;
        }
        return 1;
    }

    public bool HasPendingSlot()
    {
        return slots.Count > groupEnds.Count && slots[slots.Count - 1] != null;
    }

    public LabelWriter GetOrCreateLabel()
    {
        var slot = GetSlot();
        if (slot.Body == null)
        {
            slot.Body = new LabelWriter();
        }
        return slot.Body;
    }

    public NameTableWriter GetOrCreateValue()
    {
        var slot = GetSlot();
        if (slot.Caption == null)
        {
            slot.Caption = new NameTableWriter();
        }
        return slot.Caption;
    }

    /// <summary>
    /// Returns the slot at index groupEnds.Count, creating it and padding skipped groups with
    /// nulls. Example: 2 closed groups and no slots gives num 3, two null entries, then the new
    /// slot at index 2.
    /// </summary>
    private ContentStreamBuilder.ResourceSlot GetSlot()
    {
        if (slots.Count > groupEnds.Count)
        {
            return slots[slots.Count - 1];
        }
        int num = groupEnds.Count + 1;
        if (slots.Count < num)
        {
            slots.Capacity = num;
        }
        num -= slots.Count;
        while ((num = num - 1) > 0)
        {
            slots.Add(null);
        }
        var slot = new ContentStreamBuilder.ResourceSlot();
        slots.Add(slot);
        return slot;
    }

    public void Reset()
    {
        items.Clear();
        groupEnds.Clear();
        slots.Clear();
    }

    /// <summary>
    /// The ZeroWriter sentinel is recorded as a group boundary at the current item count and is
    /// never added to items.
    /// </summary>
    public void Add(ElementVisitor visitor)
    {
        if (visitor == ZeroWriter.Instance)
        {
            groupEnds.Add(items.Count);
            return;
        }
        items.Add(visitor);
    }

    /// <summary>
    /// Writes the tag, a zero placeholder length, the id and the group count, then the content, and
    /// patches the length to the 4 bytes of id and count plus the content size. The returned entry
    /// starts two bytes before the length field, and its length adds 6 to cover those bytes and the
    /// 4-byte length itself.
    /// </summary>
    public EntryInfo WriteEntry(ByteWriter writer, ushort id, ushort depth)
    {
        writer.WriteTag(63u, AtomKind.Group);
        long num = writer.GetPosition();
        writer.WriteUInt32(0u);
        writer.WriteUInt16(id);
        int num2 = GetGroupCount();
        writer.WriteUInt16((ushort)num2);
        long size = 4L + (long)((ulong)ComputeSize(writer, num2, true, depth, null));
        writer.PatchUInt32(num, (uint)size);
        return new EntryInfo(id, num - 2L, (uint)(6L + size));
    }

    public uint ComputeSize(ByteWriter writer)
    {
        return ComputeSize(writer, GetGroupCount(), true, 0, null);
    }

    /// <summary>
    /// Despite the name, every part is written to writer as it is counted, and the result is the
    /// sum of the byte counts those writes return.
    /// </summary>
    public uint ComputeSize(ByteWriter writer, int groupCount, bool terminate, ushort depth, List<SequenceMap.Entry> entries)
    {
        int closedGroups = System.Math.Min(groupCount, groupEnds.Count);
        // A zero depth is derived from the items that will be written: the largest positive level,
        // or the number of level-0 items if that is larger, with 1 as the floor. Example: levels
        // 0, 0, 0 and 2 give depth 3.
        if (depth <= 0)
        {
            depth = 1;
            ushort unleveled = 0;
            ushort level = 0;
            int end = (groupCount > closedGroups) ? items.Count : groupEnds[closedGroups - 1];
            for (int index = 0; index < end; index++)
            {
                if (items[index].TryGetLevel(ref level))
                {
                    if (level <= 0)
                    {
                        unleveled++;
                    }
                    else if (level > depth)
                    {
                        depth = level;
                    }
                }
            }
            if (unleveled > depth)
            {
                depth = unleveled;
            }
        }
        uint size = 0u;
        var counter = new SequenceCounter(depth, entries);
        int item = 0;
        for (int group = 0; group < closedGroups; group++)
        {
            for (int groupEnd = groupEnds[group]; item < groupEnd; item++)
            {
                size += items[item].Write(writer, counter);
            }
            // The slot list can hold null padding entries; a null slot here has nothing to write.
            if (slots.Count > group && slots[group] != null)
            {
                var slot = slots[group];
                if (slot.Caption != null)
                {
                    size += slot.Caption.Write(writer, counter);
                }
                if (slot.Body != null)
                {
                    size += slot.Body.Write(writer, counter);
                }
            }
            size += ZeroWriter.Instance.WriteEmpty(writer, counter);
        }
        // The open group is written only when closedGroups equals groupEnds.Count, and GetSlot
        // only ever creates the slot at that index non-null, so it is read without a null check.
        if (groupCount > closedGroups)
        {
            for (; item < items.Count; item++)
            {
                size += items[item].Write(writer, counter);
            }
            if (slots.Count > closedGroups)
            {
                var lastSlot = slots[closedGroups];
                if (lastSlot.Caption != null)
                {
                    size += lastSlot.Caption.Write(writer, counter);
                }
                if (lastSlot.Body != null)
                {
                    size += lastSlot.Body.Write(writer, counter);
                }
            }
            size += ZeroWriter.Instance.WriteEmpty(writer, counter);
        }
        if (!terminate)
        {
            return size;
        }
        return size + NullVisitor.Instance.Apply(writer, counter);
    }

    private sealed class ResourceSlot
    {
        public NameTableWriter Caption;
        public LabelWriter Body;
    }
}
