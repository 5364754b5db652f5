/// <summary>
/// Evaluates a binary operator that tests a script object against a function operand. The two
/// popped operands are checked in turn, and the evaluator ends up with the object itself, an empty
/// push, or an error.
/// </summary>
sealed class CastOperation : Operation
{
    public CastOperation()
    {
    }

    public override string ToString()
    {
        return ManifestStrings.ResolveString(-42049348);
    }

    public override OperatorKind Kind()
    {
        return OperatorKind.CastOp;
    }

    public override Expression2 Accept(Evaluator2 evaluator)
    {
        // Any non-null result from PopTwo or HasInstance is returned at once through
        // NullToUndefined. A right operand that is not a script object gives an empty push, and a
        // left operand that is not a function gives a quoted error. After that, HasInstance
        // decides: if it did not handle the test the result is empty, and if it did, the target is
        // pushed.
        Expression2 result = evaluator.PopTwo(out Expression2 left, out Expression2 right);
        if (result != null)
        {
            return evaluator.NullToUndefined(result);
        }
        Expression2.ScriptObject target = right as Expression2.ScriptObject;
        if (target == null)
        {
            return evaluator.PushEmpty();
        }
        Expression2.FunctionObject function = left as Expression2.FunctionObject;
        if (function == null)
        {
            return evaluator.CreateQuotedError(true, ManifestStrings.ResolveString(-42049399));
        }
        bool handled;
        result = function.HasInstance(evaluator, target, out handled);
        if (result != null)
        {
            return evaluator.NullToUndefined(result);
        }
        if (!handled)
        {
            return evaluator.PushEmpty();
        }
        return evaluator.PushOrNull(target);
    }
}
