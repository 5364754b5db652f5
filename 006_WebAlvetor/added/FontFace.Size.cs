// Restored for the build: SampleFormat (a FontFace wrapper) reads three consecutive int(TextStyle) metrics as GetSize,
// GetWeight, GetOrder; the face (and IStringAccessor<FontFace>) declares them in the order GetPriority, GetWeight,
// GetOrder, GetGlyphCount. Judgement: GetSize = GetPriority, the one right before the two that keep their names;
// alternative: GetGlyphCount (already read as GetRank/GetLineSpacing).
internal partial struct FontFace {
  public int GetSize(TextStyle a) { return this.GetPriority(a); }
}
