partial struct TaggedValue
{
  public bool Marked
  {
    get { return IsTagged; }
    set { IsTagged = value; }
  }

  public bool IsDeclared
  {
    get { return IsTagged; }
  }
}
