/*
 * Element type whose two-argument Initialize override adds a DictAtom check to the base one, so
 * the atom-and-source constructor throws ArgumentException with a resolved message when the atom
 * is not a DictAtom. The element constructor takes only the other element's document, plus an
 * ownership flag for Owned or Shared mode.
 */
using E = WebAlvetor.IG.Elements;

internal class ElementNode4 : E.Element {
	public ElementNode4() : base() {
	}

	public ElementNode4(WebAlvetor.IG.Atoms.Atom atom, IndirectObject source) : this() {
		if (!Initialize(atom, source)) {
			throw new System.ArgumentException(ManifestStrings.ResolveString(-42071591));
		}
	}

	public ElementNode4(IndirectObject source) : this() {
		if (!Initialize(source)) {
			throw new System.ArgumentException(ManifestStrings.ResolveString(-42070523));
		}
	}

	public ElementNode4(E.Element element, CreateMode mode = CreateMode.Default) : this() {
		if (mode == CreateMode.Owned) {
			SetOwnsAtom(true);
		}
		if (mode == CreateMode.Shared) {
			SetOwnsAtom(false);
		}
		AttachDocument(element.GetDocument());
	}

	// -- Element

	public override bool Initialize(WebAlvetor.IG.Atoms.Atom atom, IndirectObject source) {
		return base.Initialize(atom, source) && GetAtom() is DictAtom;
	}

	public override void ResetElements() {
		base.ResetElements();
	}
}
