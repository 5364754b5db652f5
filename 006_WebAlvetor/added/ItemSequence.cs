using System.Collections.Generic;

// Restored for the build: missing from every copy; its members follow from the callers.
// The placement state one sprite/timeline body shares while it is written (ComputeSizeRange builds it once for all
// groups and hands it to every item): DrawCommand places each object at NextId() (the PlaceObject depth), clamps a
// clip depth to GetIndex() and records (character id, depth) in GetItems() when a list was given. GetIndex is the
// maxValue ComputeSizeRange derives: at least 1 and at least the number of placed items, so depths run 1, 2, ...
// up to it (SWF display-list depths start at 1).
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
