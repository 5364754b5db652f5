/// <summary>
/// Script operator of kind InitArray. Execute has ScriptValue.ArrayValue.CreateSized build the
/// array. A non-null error goes through context.ury; otherwise context.urs receives the new array,
/// and its result is returned.
/// </summary>
internal sealed class InitArrayAction : OperatorBase
{
    public InitArrayAction() : base()
    {
    }
    public override string ToString()
    {
        return StringTable.adwg(1990508255);
    }
    public override OperatorKind Kind()
    {
        return OperatorKind.InitArray;
    }
    public override ScriptValue Execute(EvalContext context)
    {
        var error = ScriptValue.ArrayValue.CreateSized(context, out ScriptValue.ArrayValue array);
        if (error != null)
            return context.ury(error);
        return context.urs(array);
    }
}
