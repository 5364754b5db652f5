/// <summary>
/// Script operator that pops one value, resolves it to a content stream through the evaluation
/// context and makes that stream the current target. Errors from popping or resolving are returned
/// unchanged; null is returned on success, and a resolved null stream leaves the target as it was.
/// </summary>
sealed class SetTargetOperation : OperatorBase
{
    public SetTargetOperation()
    {
    }

    public override string ToString()
    {
        return StringTable.Get(1990502697);
    }

    public override OperatorKind GetKind()
    {
        return OperatorKind.SetTarget2;
    }

    public override ScriptValue Execute(EvalContext context)
    {
        ScriptValue error = context.PopValue(out ScriptValue operand);
        ScriptValue result;
        if (error != null)
        {
            result = error;
        }
        else
        {
            ContentStream2 stream;
            error = context.ResolveStream(operand, out stream);
            if (error != null)
            {
                result = error;
            }
            else
            {
                if (stream != null)
                {
                    context.SetTarget(stream);
                }
                result = null;
            }
        }
        return result;
    }
}
