using System;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

// Restored for the build: missing from every copy. The type 5 halftone element: ElementFactory builds it for
// halftone type 5 beside ImageElement/SectionElement/SourceBlock (types 1, 6, 10: NamedIndexedElements);
// LookupTables/PdfTypeRegistry list it (Activator needs the blank constructor). With the two constructors its
// siblings have; its own entries are not shown by the code, so it adds none.
internal sealed class PropertyElement : NamedIndexedElement
{
	public PropertyElement()
	{
	}

	public PropertyElement(Atom atom, IndirectObject owner)
		: this()
	{
		if (!Initialize(atom, owner))
			throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
	}
}
