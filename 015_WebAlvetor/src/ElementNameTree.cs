using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;
using Atom = WebAlvetor.IG.Atoms.Atom;

// Tree keyed on a name and containing a generic object type.

internal sealed class ElementNameTree<T0> : NameOrNumberTree<string, T0> where T0 : Element, new()
{
	public ElementNameTree( ElementCollection2<T0> a )
	{
		TrackInto( a );
	}
}
