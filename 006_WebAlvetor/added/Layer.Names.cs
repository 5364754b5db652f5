// Layer's child list (its one List<ElementNode2>, `contained`: its bounds, advance and pending state walk
// it) as its subclasses read it: each hands it to the loader's ReadChildren to be filled and writes each child
// from it.
using System.Collections.Generic;

abstract partial class Layer
{
    protected List<ElementNode2> Children { get { return contained; } }
}
