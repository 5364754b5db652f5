/*
 * Pairs an IndirectObject target with an Atom key; auto layout leaves field order to the runtime.
 */
using WebAlvetor.ImageGlue.Internal;
using WebAlvetor.IG;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
internal struct AtomLink
{
    public AtomLink(IndirectObject lhdThis, WebAlvetor.IG.Atoms.Atom lhdKey) { this.target = lhdThis; this.key = lhdKey; }
    /// <summary>
    /// Target is lhdDoc.Source only when the key equals RootAtom by reference or AreEqual;
    /// otherwise null.
    /// </summary>
    public static AtomLink ForAtom(WebAlvetor.IG.Atoms.Atom lhdKey, OperationQueue lhdDoc) { return new AtomLink(lhdDoc == null || lhdKey != lhdDoc.RootAtom && !WebAlvetor.IG.Atoms.Atom.AreEqual(lhdKey, lhdDoc.RootAtom) ? null : lhdDoc.Source, lhdKey); }
    public IndirectObject target;
    public WebAlvetor.IG.Atoms.Atom key;
};
