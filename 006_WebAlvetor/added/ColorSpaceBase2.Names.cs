using WebAlvetor.IG.Atoms;

// Restored for the build: the value-type step of ColorSpaceBase2 under the callers' names. The resolve loops
// (Ansi.cs ResolveRoot, ReferenceAtom.kd, the two loops in WebAlvetor.ABCpdf14.Maps) call `space.ResolveKind(context,
// owner, atom, target, previous)` / `__n59cbc…(…)` and stop when it returns the space's own ValueType or 0:
// ResolveValueType, the one member of that parameter list and PdfObjectKind result (the rules override it).
internal abstract partial class ColorSpaceBase2
{
  public PdfObjectKind ResolveKind(DocumentContext context, IndirectObject obj, Atom key, Atom value, PdfObjectKind kind) {
    return ResolveValueType(context, obj, key, value, kind);
  }

  public PdfObjectKind __n59cbc3a7fecf6bb6786c5d83(DocumentContext context, IndirectObject obj, Atom key, Atom value, PdfObjectKind kind) {
    return ResolveValueType(context, obj, key, value, kind);
  }

  // ImageState.Derive starts a new node from the current node's start pair when `filter.__n2a0d…()` holds. Judgement
  // (ig-igsweep2-log step 16): ColorSpaceBase2's one bool() slot besides IsIndirect (which the dictionary-typed specs
  // answer true) is IsCustom, which the two name rules override to true and which they declared as NeedsParent before
  // imageglue's step 53 renamed them: "needs the parent" is this caller's test. Alternative: IsIndirect.
  public bool __n2a0d37837aff5dada43411a5() {
    return IsCustom();
  }
}
