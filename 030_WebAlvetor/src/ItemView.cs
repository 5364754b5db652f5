/// <summary>
/// Pairs an ItemAccessor with a list. Count is read straight from the list, and each entry is
/// fetched as an ItemRef through the accessor's GetItem without copying the list.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
internal struct ItemView<T>
{
    private ItemAccessor<T> accessor;

    private System.Collections.Generic.IList<T> items;

    public ItemView(ItemAccessor<T> accessor, System.Collections.Generic.IList<T> items)
    {
        this.accessor = accessor;
        this.items = items;
    }

    public int GetCount()
    {
        return this.items.Count;
    }

    public ItemRef this[int index]
    {
        get
        {
            return this.accessor.GetItem(this.items, index);
        }
    }
}
