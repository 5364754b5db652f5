namespace WebAlvetor.IG.Atoms {
    internal abstract partial class Atom {
        internal nint GetHandle() { return handle.GetHandle(); }
        internal nint GetAddress() { return handle.GetHandle(); }
        internal AtomHandle Descriptor { get { return handle; } }
    }
}
