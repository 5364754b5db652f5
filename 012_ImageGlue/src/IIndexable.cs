/// <summary>
/// Extends ICharConverter with lookup by position, a range lookup bounded by two characters, and
/// the index of an item.
/// </summary>
internal interface IIndexable<T> : ICharConverter<T>
{
    T GetAt(int index);
    T GetRange(char first, char last);
    int IndexOf(T item);
}
