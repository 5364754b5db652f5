/*
 * Pairs a list with an element reader so callers can count the items and fetch each one as a
 * ListElement through the reader.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Auto)]
internal struct ItemView<T>
{
    private ElementReader<T> reader;
    private IList<T> items;

    public ItemView(ElementReader<T> reader, IList<T> items)
    {
        this.reader = reader;
        this.items = items;
    }

    public int GetCount()
    {
        return items.Count;
    }

    public ListElement this[int index]
    {
        get
        {
            // No bounds check happens here; the reader receives the whole list and the index.
            return reader.__n0ddcdd2d22315a29f9d1dd7c(items, index);
        }
    }
}
