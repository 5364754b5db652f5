/// <summary>
/// Evaluator operation of kind With. It pops one value and converts it to a reference in the
/// current environment, returning the first error from either step. On success it runs the
/// evaluator's scoped execution with the stored Index. ToString places the index between two fixed
/// strings.
/// </summary>
internal sealed class IndexOperand
    : Operation
{
    public ushort Index;

    public IndexOperand()
    {
    }

    public override string ToString()
    {
        string prefix = ManifestStrings.ResolveString(-42058050);
        string index = Index.ToString();
        string suffix = ManifestStrings.ResolveString(-42041671);
        return prefix + index + suffix;
    }

    [
        System.Runtime.CompilerServices.SpecialName
    ]
    public override OperatorKind Kind()
    {
        return OperatorKind.With;
    }

    public override Expression2 Accept(Evaluator2 evaluator)
    {
        Expression2 value;
        Expression2 error = evaluator.PopValue(out value);
        if (error != null)
        {
            return error;
        }

        Expression2.ScriptObject scope;
        return value.ToReference(evaluator.GetEnvironment(), out scope) ?? evaluator.ExecuteWithScope(scope, this.Index);
    }
}
