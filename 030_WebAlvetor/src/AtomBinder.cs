/*
 * Builds an object binding from a document and config, registering an atom annotation with its
 * router, or wraps existing native handles.
 */
using WebAlvetor.IG.Atoms;

internal sealed class AtomBinder : ObjectBinding {
    public AtomBinder(PdfDocument a, ConfigBag b)
        : base(a) {
        GetRouter().Register(new AtomAnnotation((Atom)AtomConverter.ToAtom(b), this));
    }

    internal AtomBinder(NativeHandle2 a, HandleWrapper b)
        : base(a, b) {
    }
}
