/*
 * Append-only list of Geometry items. Add returns the new item's index and GetItem checks bounds;
 * both throw PathException on a null item or an out-of-range index.
 */
using System;
using System.Collections.Generic;

#nullable disable

internal sealed class ItemList
{
  private List<Geometry> items;

  public ItemList() => this.items = new List<Geometry>();

  public int Add(Geometry item)
  {
    if (item == null)
      throw new PathException(StringTable.Get(1990215015));
    // The count before adding is the new item's index, so the first Add on an empty list returns
    // 0.
    int count = this.items.Count;
    this.items.Add(item);
    return count;
  }

  public int GetCount() => this.items.Count;

  public Geometry GetItem(int index)
  {
    if (index < 0 || index >= this.items.Count)
      throw new PathException(StringTable.Get(1990215079));
    return this.items[index];
  }
}
