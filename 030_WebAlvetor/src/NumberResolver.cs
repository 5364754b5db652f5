/// <summary>
/// An operator that pops one operand and pushes it back converted to a number. Errors from the pop
/// or the conversion are passed to context.Fail. A null operand makes Evaluate return null without
/// pushing anything.
/// </summary>
internal sealed class NumberResolver : OperatorBase
{
    public NumberResolver()
    {
    }

    public override string ToString()
    {
        return StringTable.Get(1402964584);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override OperatorKind GetKind()
    {
        return OperatorKind.ToNumber;
    }

    public override Expression Evaluate(ParseContext context)
    {
        Expression operand;
        Expression error = context.PopOperand(out operand);
        if (error != null)
        {
            return context.Fail(error);
        }

        if (operand is Expression.NullValue)
        {
            return null;
        }

        double number;
        error = operand.ToNumber(context, out number);
        if (error != null)
        {
            return context.Fail(error);
        }

        return context.PushNumber(number);
    }
}
