/// <summary>
/// Command of kind oj.ShapeMask that adds to the cmt base a fixed reference to its mask object.
/// </summary>
internal sealed class ShapeMaskCommand : cmt
{
    public readonly ObjectReference mask;
    public ShapeMaskCommand (int id, ayl owner, ErrorReporter reporter, ObjectReference maskReference) : base (id, owner, reporter)
    {
        mask = maskReference;
    }
    public override oj Kind ()
    {
        return oj.ShapeMask;
    }
}
