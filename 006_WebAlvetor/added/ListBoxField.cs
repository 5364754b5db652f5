using System;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

// Restored for the build: missing from every copy. The list-box field element: ElementFactory builds it for a
// choice field without the combo flag (1 << 17), whose sibling IntegerListElement2 is a CompositeElement5;
// LookupTables/PdfTypeRegistry list it (Activator needs the blank constructor). With the two constructors its
// siblings have; like SimpleElement it adds no entries of its own.
internal sealed class ListBoxField : CompositeElement5
{
	public ListBoxField()
	{
		SetOwnsAtom(true);
	}

	public ListBoxField(Atom atom, IndirectObject owner)
		: this()
	{
		if (!Initialize(atom, owner))
			throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
	}
}
