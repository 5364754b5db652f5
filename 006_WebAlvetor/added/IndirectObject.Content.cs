using System;
using WebAlvetor.IG.Atoms;

// Restored for the build: GetContent(), the Content property's getter (its setter stores the atom with
// Handle.SetAtom): the object's atom NThing_get_Atom returns (NativeThingHandle.GetAtom, an owning handle), wrapped
// with Atom.Wrap; the older copy's getter is the same read (030 ABCpdf7 IndirectObject.Atom:
// `mIndirectObject.get_Atom(); GC.KeepAlive(this); return Atom.CreateFromIntPtr(outAtom)`).
partial class IndirectObject
{
    internal Atom GetContent()
    {
        Atom atom = Atom.Wrap(Handle.GetAtom());
        GC.KeepAlive(this);
        return atom;
    }
}
