using System;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

// Restored for the build: missing from every copy. An element (ElementFactory builds it from an atom and its
// object, GroupElement20<EmbeddedSlideShow> holds it: Element with a blank constructor), with the two
// constructors the other elements have; it adds no entries of its own.
internal sealed partial class EmbeddedSlideShow : Element
{
	/// <summary>
	/// Constructs a blank instance.
	/// </summary>
	public EmbeddedSlideShow() {
	}
	// Constructs a new element from an atom.
	public EmbeddedSlideShow(Atom a, IndirectObject b) : this() {
		if (!IsValid(a, b))
			throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
	}
}
