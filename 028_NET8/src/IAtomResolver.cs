/*
 * Resolves a Sequence into a Bundle, and an atom or a name into an Atom.
 */
#pragma warning disable 1591

internal interface IAtomResolver {
    Bundle ResolveDescriptor(Sequence sequence);
    WebAlvetor.IG.Atoms.Atom ResolveAtom(WebAlvetor.IG.Atoms.Atom atom);
    WebAlvetor.IG.Atoms.Atom ResolveAtomName(string name);
}
