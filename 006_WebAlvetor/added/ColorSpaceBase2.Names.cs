using WebAlvetor.IG.Atoms;

internal abstract partial class ColorSpaceBase2
{
  public PdfObjectKind ResolveKind(DocumentContext context, IndirectObject obj, Atom key, Atom value, PdfObjectKind kind) {
    return ResolveValueType(context, obj, key, value, kind);
  }

  public PdfObjectKind __n59cbc3a7fecf6bb6786c5d83(DocumentContext context, IndirectObject obj, Atom key, Atom value, PdfObjectKind kind) {
    return ResolveValueType(context, obj, key, value, kind);
  }

  // Whether ImageState.Derive starts a new node from the current node's start pair: the custom (needs-the-parent) test.
  public bool __n2a0d37837aff5dada43411a5() {
    return IsCustom();
  }
}
