using System.Collections.Generic;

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
