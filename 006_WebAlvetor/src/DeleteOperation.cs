/*
 * Implements a delete operator for an evaluator: it pops a target and a key, deletes the named
 * property, and pushes whether the deletion succeeded.
 */
#pragma warning disable

internal sealed class DeleteOperation : Operation
{
    public override string ToString()
    {
        return "%DELETE";
    }

    public override Expression2 Accept(Evaluator2 evaluator)
    {
        Expression2 target;
        Expression2 error = evaluator.PopTwo(out target, out Expression2 key);
        if (error != null)
            return evaluator.NullToUndefined(error);
        Expression2.ScriptObject scope = target as Expression2.ScriptObject;
        if (scope == null)
        {
            // A target that is neither an object nor Undefined yields true without deleting
            // anything; an Undefined target falls back to the evaluator's environment scope.
            if (!ReferenceEquals(target, Expression2.Undefined.Instance))
                return evaluator.PushBool(true);
            scope = evaluator.GetEnvironment();
        }
        error = key.ToText(evaluator, out string name);
        if (error != null)
            return evaluator.NullToUndefined(error);
        return evaluator.PushBool(scope.Delete(name));
    }

    [System.Runtime.CompilerServices.SpecialName()]
    public override OperatorKind Kind()
    {
        return OperatorKind.Delete;
    }
}
