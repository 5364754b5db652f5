/*
 * Integer-keyed name-or-number tree whose root is set from the given element array.
 */
using WebAlvetor.IG.Elements;

internal sealed class ElementNumberTree<TElement>
    : NameOrNumberTree<int, TElement>
    where TElement : Element, new()
{
    public
        ElementNumberTree(ElementArray<TElement> elements)
    {
        SetRoot(elements);
    }
}
