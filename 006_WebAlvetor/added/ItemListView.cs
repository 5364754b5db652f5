using System.Collections.Generic;

// Restored for the build: missing from every copy; its members follow from the callers.
// A colour-list view like its siblings IndexedView/ListAccessor/ListView2 (a struct over the factory's per-type
// selector and the list): ListAdapterFactory/GeometryAccessors build it as `new ItemListView<Color>(factory, items)`
// with the factory as its IListRowSelector<Color> (the one interface of theirs this view can take). Nobody reads
// through it yet, so it keeps only what the constructor is given.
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
