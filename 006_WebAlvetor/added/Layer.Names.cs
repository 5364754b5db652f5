// Layer's child list (its one List<ElementNode2>, `contained`: its bounds, advance and pending state walk
// it) as its subclasses name it: ViewportElement and GroupElement6 `Children`, ExtendedPage `aaah`,
// ScriptedLayer `Identifier`; each hands it to the loader's ReadChildren to be filled and writes each child
// from it.
using System.Collections.Generic;

abstract partial class Layer
{
    protected List<ElementNode2> Children { get { return contained; } }
    protected List<ElementNode2> aaah { get { return contained; } }
    protected List<ElementNode2> Identifier { get { return contained; } }
}
