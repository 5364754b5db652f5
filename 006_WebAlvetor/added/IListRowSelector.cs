using System.Collections.Generic;

internal partial interface IListRowSelector<T>
{
    ColorValue ItemAt(IList<T> list, int index);
}
