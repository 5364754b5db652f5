using System;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

// Restored for the build: missing from every copy. The check-box field element: ElementFactory builds it for a
// button field with neither the push-button (1 << 16) nor the radio (1 << 15) flag, whose siblings SoftMaskElement
// and SimpleElement are CompositeElement5s; LookupTables/PdfTypeRegistry list it (Activator needs the blank
// constructor). With the two constructors those siblings have; like SimpleElement it adds no entries of its own.
internal sealed class FlagElement2 : CompositeElement5
{
	public FlagElement2()
	{
		SetOwnsAtom(true);
	}

	public FlagElement2(Atom atom, IndirectObject owner)
		: this()
	{
		if (!Initialize(atom, owner))
			throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
	}
}
