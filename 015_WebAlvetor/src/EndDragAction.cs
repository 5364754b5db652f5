/// <summary>
/// Script operator of kind EndDrag. Execute only calls ura on the evaluation context and always
/// returns null.
/// </summary>
internal sealed class EndDragAction : OperatorBase
{
    public EndDragAction() : base()
    {
    }
    public override string ToString()
    {
        return StringTable.adwg(1990506935);
    }
    public override OperatorKind Kind()
    {
        return OperatorKind.EndDrag;
    }
    public override ScriptValue Execute(EvalContext context)
    {
        context.ura();
        return null;
    }
}
