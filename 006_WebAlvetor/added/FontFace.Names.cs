// Restored for the build: FontFace's family setters under the names its callers use. ImageGlue8's FontFamily
// calls `_family.TryCreate(name)` / `_family.TryCreate((FormatKind2)family)` where ImageGlue9's FontFamily calls
// `_family.TryLoad(name)` / `_family.TryLoad((FormatKind2)family)` (same statements, same exceptions): the face's
// one bool(string) and bool(FormatKind2) members, TrySetFamily. FontFamilyCache's TryApplyKind(kind, out bool) is
// TrySetFamily(FormatKind2, out bool), the one member of that signature (the out flag reports the built-in
// fallback, which the cache files apart). SampleFormat sets a face from a kind as SetKind(kind): the same setter.
// FontDescriptor2 derives styles with `face.Synthesize` where DeriveFace takes the face's derive flag: the one
// bool field, isExplicit (an explicitly named family is always derived).
// IStringAccessor<FontFace> (the face's interface) lists Matches(string), Matches(FormatKind2), GetName, Validate,
// GetNameAt, IsSupported, GetPriority, GetWeight, GetOrder, GetRank; the struct declares, in the same order and
// signatures, TrySetFamily(string), TrySetFamily(FormatKind2), GetName, Validate, GetNameAt, IsSupported,
// GetPriority, GetWeight, GetOrder, GetGlyphCount: implementations forwarded. The ImageGlue8/9 FontFamily read the
// last metric as GetLineSpacing (the fifth style metric after IsStyleAvailable-like IsSupported and three others).
internal partial struct FontFace {
  public bool TryCreate(string a) { return this.TrySetFamily(a); }
  public bool TryCreate(FormatKind2 a) { return this.TrySetFamily(a); }
  public bool TryLoad(string a) { return this.TrySetFamily(a); }
  public bool TryLoad(FormatKind2 a) { return this.TrySetFamily(a); }
  public bool TryApplyKind(FormatKind2 a, out bool b) { return this.TrySetFamily(a, out b); }
  public void SetKind(FormatKind2 a) { this.TrySetFamily(a); }
  internal bool Synthesize { get { return this.isExplicit; } }
  public bool Matches(string a) { return this.TrySetFamily(a); }
  public bool Matches(FormatKind2 a) { return this.TrySetFamily(a); }
  public int GetRank(TextStyle a) { return this.GetGlyphCount(a); }
  public int GetLineSpacing(TextStyle a) { return this.GetGlyphCount(a); }
}
