// Restored for the build: missing from every copy; its member is the one its implementers (GeometryAccessors, ListAdapterFactory) declare.
using System.Collections.Generic;

internal partial interface IListRowSelector<T>
{
    ColorValue ItemAt(IList<T> list, int index);
}
