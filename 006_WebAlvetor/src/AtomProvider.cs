/*
 * Abstract base whose subclasses each supply one Atom through GetAtom.
 */
using WebAlvetor.IG.Atoms;
#nullable disable
internal abstract class AtomProvider : BaseResource
{
	public abstract Atom GetAtom();

	protected AtomProvider()
	{
	}
}
