/*
 * Holds elements of type T0 under string keys in the base tree, taking the given group element as
 * its root when constructed.
 */
using WebAlvetor.IG.Elements;

internal sealed class ElementTree<T0> : NameOrNumberTree<string, T0> where T0 : Element, new()
{
	public ElementTree(GroupElement20<T0> root)
	{
		this.SetRoot(root);
	}
}
