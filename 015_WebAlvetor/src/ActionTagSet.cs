/// <summary>
/// A dgd that reports AtomKind.Actions as its tag kind.
/// </summary>
internal sealed class ActionTagSet : dgd
{
    public override AtomKind GetTagKind() => AtomKind.Actions;
}
