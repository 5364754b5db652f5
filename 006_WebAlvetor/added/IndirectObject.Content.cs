using System;
using WebAlvetor.IG.Atoms;

partial class IndirectObject
{
    internal Atom GetContent()
    {
        Atom atom = Atom.Wrap(Handle.GetAtom());
        GC.KeepAlive(this);
        return atom;
    }
}
