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
