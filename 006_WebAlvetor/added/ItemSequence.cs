using System.Collections.Generic;

internal partial class ItemSequence
{
    private ushort maxIndex;
    private List<JumpRecord.ShortPair> items;
    private ushort lastId;

    public ItemSequence(ushort maxIndex, List<JumpRecord.ShortPair> items)
    {
        this.maxIndex = maxIndex;
        this.items = items;
    }

    public ushort NextId()
    {
        return ++lastId;
    }

    public ushort GetIndex()
    {
        return maxIndex;
    }

    public List<JumpRecord.ShortPair> GetItems()
    {
        return items;
    }
}
