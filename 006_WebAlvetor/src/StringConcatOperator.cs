/// <summary>
/// Pops two strings and pushes the two joined, left first.
/// </summary>
internal sealed class StringConcatOperator : Operation
{
    public StringConcatOperator()
    {
    }
    public override string ToString()
    {
        return ManifestStrings.ResolveString(-42059523);
    }
    [System.Runtime.CompilerServices.SpecialNameAttribute]
    public override OperatorKind Kind()
    {
        return OperatorKind.StringAdd;
    }
    public override Expression2 Accept(Evaluator2 evaluator)
    {
        string left, right;
        // If a pop fails, the error comes back instead of a result and nothing is pushed.
        Expression2 error = evaluator.PopTwoStrings(out left, out right);
        if (error != null)
        {
            return evaluator.NullToUndefined(error);
        }
        return evaluator.PushString(left + right);
    }
}
