// Restored for the build: the second argument of AtomHandle.Copy/Query (image9.cs passes LookupOptions.None in every
// call). The older copy reads the same properties with index 0 (030 ABCpdf8 Atoms/Atom.cs: Duplicate =
// get_PropAtom(AtomMethod.Copy, 0), the owned test get_PropInt32(AtomMethod.Detached, 0), a stream's dictionary
// get_PropAtom(AtomMethod.Dict, 0)): it is the property index, None = 0.
internal enum LookupOptions
{
    None = 0,
}
