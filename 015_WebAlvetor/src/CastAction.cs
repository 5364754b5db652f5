/// <summary>
/// Operator of kind CastOp that takes a callee and a value from context.ush. An ush error goes to
/// context.ury, a value that is not a JsObject goes to context.urw, and a callee that is not a
/// NativeFunction goes to context.uph with true. Otherwise qsv tests the target: an error goes to
/// ury, no match goes to urw, and a match passes the target itself to context.urs.
/// </summary>
internal sealed class CastAction : OperatorBase
{
    public CastAction ()
    {
    }
    public override string ToString ()
    {
        return StringTable.adwg (1990521234);
    }
    public override OperatorKind Kind ()
    {
        return OperatorKind.CastOp;
    }
    public override ScriptValue Execute (EvalContext context)
    {
        ScriptValue error;
        ScriptValue.JsObject target;
        ScriptValue.NativeFunction function;
        ScriptValue callee, value;
        error = context.ush (out callee, out value);
        if (error != null)
        {
            return context.ury (error);
        }
        target = value as ScriptValue.JsObject;
        if (target == null)
        {
            return context.urw ();
        }
        function = callee as ScriptValue.NativeFunction;
        if (function == null)
        {
            return context.uph (true, StringTable.adwg (1990521255));
        }
        bool matched;
        error = function.qsv (context, target, out matched);
        if (error != null)
        {
            return context.ury (error);
        }
        if (!matched)
        {
            return context.urw ();
        }
        return context.urs (target);
    }
}
