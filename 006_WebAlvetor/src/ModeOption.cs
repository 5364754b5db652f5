/// <summary>
/// Flag carrying a fixed depth value, and it always produces the Mode node kind.
/// </summary>
internal sealed class ModeOption : FlagBase
{
    public readonly int Depth;
    public ModeOption(bool flag, int depth) : base(flag)
    {
        this.Depth = depth;
    }

    public override NodeKind CreateShading()
    {
        return NodeKind.Mode;
    }
}
