/*
 * Pairs a fixed 16-bit identifier and an entry list with a counter that hands out increasing
 * 16-bit values. The list is returned as the same reference it was given.
 */
using System;
using System.Collections.Generic;
internal sealed class SequenceCounter
{
    private System.UInt16 identifier;
    private System.UInt16 counter;
    private List<SequenceTable.Entry> items;
    public SequenceCounter(System.UInt16 identifier, List<SequenceTable.Entry> items)
    {
        this.identifier = identifier;
        this.items = items;
    }
    public System.UInt16 GetIdentifier()
    {
        return identifier;
    }
    public List<SequenceTable.Entry> GetItems()
    {
        return items;
    }
    public System.UInt16 NextValue()
    {
        // The first call returns 1, and the cast wraps, so the call after 65535 returns 0.
        System.UInt16 value = (System.UInt16) (counter + 1);
        counter = value;
        return value;
    }
}
