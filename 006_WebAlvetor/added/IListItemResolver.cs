using System.Collections.Generic;

internal partial interface IListItemResolver<T>
{
    RectangleD ItemAt(IList<T> list, int index);
}
