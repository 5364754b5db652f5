internal partial struct FontFace {
  internal bool Synthesize { get { return this.isExplicit; } }
  public bool Matches(string a) { return this.TrySetFamily(a); }
  public bool Matches(FormatKind2 a) { return this.TrySetFamily(a); }
  public int GetRank(TextStyle a) { return this.GetLineSpacing(a); }
}
