/*
 * Abstract TextBase type whose subclasses each produce an Atom through GetAtom.
 */
using WebAlvetor.IG.Atoms;

internal abstract class AtomSource : TextBase
{
    public abstract Atom GetAtom();
}
