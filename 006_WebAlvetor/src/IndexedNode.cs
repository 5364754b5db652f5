/// <summary>
/// A node in action group 0 with a fixed node kind of 4.
/// </summary>
internal sealed class IndexedNode : FlaggedBase
{
    public IndexedNode(int index) : base(0, index)
    {
    }
    [System.Runtime.CompilerServices.SpecialNameAttribute]
    public override ActionKind2 CreateNode()
    {
        return (ActionKind2)4;
    }
}
