using System.Collections.Generic;

internal partial interface IListItemSelector<T>
{
    Point2D ItemAt(IList<T> list, int index);
}
