/// <summary>
/// Pops two ints and pushes their bitwise OR.
/// </summary>
internal sealed class BitOrOperator : Operation
{
    public BitOrOperator()
    {
    }
    public override string ToString()
    {
        return ManifestStrings.ResolveString(-42049529);
    }
    [System.Runtime.CompilerServices.SpecialNameAttribute]
    public override OperatorKind Kind()
    {
        return OperatorKind.BitOr;
    }
    public override Expression2 Accept(Evaluator2 evaluator)
    {
        int left, right;
        // If a pop fails, the error comes back instead of a result and nothing is pushed.
        Expression2 error = evaluator.PopTwoInts(out left, out right);
        if (error != null)
        {
            return evaluator.NullToUndefined(error);
        }
        return evaluator.PushInt(left | right);
    }
}
