using System.Collections.Generic;

internal abstract partial class LayerBase : IndexedObjectBase
{
    public List<PathBuilder2>[] ChildLists;

    public ElementKind2 Kind()
    {
        return Holder();
    }
}
