internal partial struct FontFace {
  public int GetSize(TextStyle a) { return this.GetPriority(a); }
}
