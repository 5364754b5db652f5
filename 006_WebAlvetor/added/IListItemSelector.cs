// Restored for the build: missing from every copy; its member is the one its implementers (GeometryAccessors, ListAdapterFactory) declare.
using System.Collections.Generic;

internal partial interface IListItemSelector<T>
{
    Point2D ItemAt(IList<T> list, int index);
}
