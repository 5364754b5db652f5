using WebAlvetor.IG.Atoms;

// Restored for the build: Ansi.cs reads the table's two readonly fields as Anchor (compared with an atom through
// Atom.AreEqual: Key, the one Atom field) and OwnerObject (its ObjectId is read: Target, the one IndirectObject field); Alvetor.ImageGlue.dll.decompiled compares two tables'
// `ahue` with Atom.AreEqual: Key as well.
internal sealed partial class AtomTable
{
	public Atom Anchor { get { return Key; } }
	public IndirectObject OwnerObject { get { return Target; } }
	public Atom ahue { get { return Key; } }
}
