using System;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class EmbeddedSlideShow : Element
{
	/// <summary>
	/// Constructs a blank instance.
	/// </summary>
	public EmbeddedSlideShow() {
	}
	// Constructs a new element from an atom.
	public EmbeddedSlideShow(Atom a, IndirectObject b) : this() {
		if (!Initialize(a, b))
			throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
	}
}
