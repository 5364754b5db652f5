/*
 * Resolves a PdfObjectKind to a color space, and resolves or looks up Atom values.
 */
using WebAlvetor.IG.Atoms;

internal interface DocumentContext
{
	ColorSpaceBase2 Resolve(PdfObjectKind kind);
	Atom ResolveAtom(Atom atom);
	Atom GetAtom(string name);
}
