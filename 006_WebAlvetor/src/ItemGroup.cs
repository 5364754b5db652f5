/*
 * Holds five values fixed at construction: an item array, two kinds, a flag and a count. They are
 * set through private setters and exposed only through getters.
 */
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class ItemGroup {
private ArrayPair[] items;
private BreakKind first;
private JoinKind second;
private bool flag;
private int count;
/// <summary>
/// The array reference is stored, not copied, so later changes by the caller show through GetItems.
/// The count is kept as given rather than taken from items.Length.
/// </summary>
internal ItemGroup(BreakKind first, JoinKind second, int count, bool flag, ArrayPair[] items) {
  SetFirst(first);
  SetSecond(second);
  SetCount(count);
  SetFlag(flag);
  SetItems(items);
}
public ArrayPair[] GetItems() { return items; }
private void SetItems(ArrayPair[] value) { items = value; }
public BreakKind GetFirst() { return first; }
private void SetFirst(BreakKind value) { first = value; }
public JoinKind GetSecond() { return second; }
private void SetSecond(JoinKind value) { second = value; }
public bool GetFlag() { return flag; }
private void SetFlag(bool value) { flag = value; }
public int GetCount() { return count; }
private void SetCount(int value) { count = value; }
}
