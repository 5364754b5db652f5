using System;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

// Restored for the build: missing from every copy. The CalGray colour space element: ElementFactory builds it
// for ColorSpaceKind.CalGray beside ChildElement (CalRGB) and ReferenceElement2 (device spaces), both
// ColorSpaceElement2s; LookupTables/PdfTypeRegistry list it (Activator needs the blank constructor). With the two
// constructors its siblings have; its own entries are not shown by the code, so it adds none.
internal sealed class ElementWrapper : ColorSpaceElement2
{
	public ElementWrapper()
	{
	}

	public ElementWrapper(Atom atom, IndirectObject owner)
		: this()
	{
		if (!Initialize(atom, owner))
			throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
	}
}
