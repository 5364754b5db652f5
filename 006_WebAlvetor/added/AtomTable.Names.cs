using WebAlvetor.IG.Atoms;

internal sealed partial class AtomTable
{
	public Atom Anchor { get { return Key; } }
	public IndirectObject OwnerObject { get { return Target; } }
	public Atom ahue { get { return Key; } }
}
