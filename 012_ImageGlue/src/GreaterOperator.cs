/// <summary>
/// A step for the Greater phase: context.znq fetches two numeric operands, any error goes back
/// through context.znc, and otherwise dj runs with the operands reversed, right before left.
/// </summary>
internal sealed class GreaterOperator : FrameStep
{
    public override string ToString()
    {
        return StringTable.akyj(-1244041143);
    }
    public override FramePhase __n42419b0a307fcaf3f1608b4e()
    {
        return FramePhase.Greater;
    }
    public override StepResult __nff33ba7f87d099abe2bed658(FrameContext context)
    {
        StepResult.baa left, right;
        StepResult error = context.znq(out left, out right, apg.Numeric, StringTable.akyj(-1244065805));
        if (error != null)
        {
            return context.znc(error);
        }
        return dj.__nff33ba7f87d099abe2bed658(context, right, left);
    }
}
