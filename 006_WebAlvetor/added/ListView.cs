using System.Collections.Generic;

// Restored for the build: missing from every copy; its members follow from the callers.
// A point-list view like its siblings IndexedView/ListAccessor/ListView2 (a struct over the factory's per-type
// reader and the list, converting items only when read): ListAdapterFactory/GeometryAccessors build it as
// `new ListView<Point>(factory, items)` with the factory as its IItemReader<Point> (the one interface of theirs
// this view can take). Nobody reads through it yet, so it keeps only what the constructor is given.
internal struct ListView<T>
{
    private IItemReader<T> reader;
    private IList<T> items;

    public ListView(IItemReader<T> reader, IList<T> items)
    {
        this.reader = reader;
        this.items = items;
    }
}
