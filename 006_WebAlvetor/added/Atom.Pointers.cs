// Restored for the build: the atom's raw native pointer and its handle under the names its callers use:
// GetHandle() / GetAddress() = the handle's pointer (ChartAxisMapper keys a cache by nint from either an object's or an
// atom's handle; WebAlvetor_.GetAtomAddress returns it as nint); Descriptor = the handle, whose GetFlags() is the atom's
// kind (Ansi reads `atom.Descriptor.GetFlags()` as AtomFlags; AtomHandle.GetAtomValue is the one AtomFlags-returning
// member, which FormatDescriptor reads as the entry's flags through alva).
namespace WebAlvetor.IG.Atoms {
    internal abstract partial class Atom {
        internal nint GetHandle() { return handle.GetHandle(); }
        internal nint GetAddress() { return handle.GetHandle(); }
        internal AtomHandle Descriptor { get { return handle; } }
    }
}
