// Restored for the build: ActionResolver keeps its rule entries as TaggedValue (`new TaggedValue(queue, false)`, then
// ruleEntries) and sets the entry's flag as Marked (when the subtype names the marked token; an existing entry is
// upgraded and written back) and reads it as Marked and, in the final pass over the same ruleEntries, as IsDeclared.
// The struct's one bool is IsTagged (the flag its box's EqualsTagged compares).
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
