/// <summary>
/// A typeof operator. It pops one value, returns any pop failure converted through NullToUndefined,
/// and otherwise pushes the popped value's formula text.
/// </summary>
internal sealed class TypeOfFunction : Operation
{
    public TypeOfFunction()
    {
    }

    public override string ToString()
    {
        return ManifestStrings.ResolveString(-42058124);
    }

    public override OperatorKind Kind()
    {
        return OperatorKind.TypeOf;
    }

    public override Expression2 Accept(Evaluator2 state)
    {
        Expression2 rs1;

        Expression2 rs2 = state.PopValue(out rs1);

        if (rs2 != null)
        {
            return state.NullToUndefined(rs2);
        }

        return state.PushOrNull(rs1.ToFormulaText());
    }
}
