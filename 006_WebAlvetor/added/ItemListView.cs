using System.Collections.Generic;

internal struct ItemListView<T>
{
    private IListRowSelector<T> selector;
    private IList<T> items;

    public ItemListView(IListRowSelector<T> selector, IList<T> items)
    {
        this.selector = selector;
        this.items = items;
    }
}
