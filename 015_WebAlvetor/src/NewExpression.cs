/*
 * Evaluates a new expression. It resolves a name, looks up the target and its owner, and calls the
 * target with a default, empty parameter binding when the target is a native function. A
 * non-function target is reported through uph. Each error value or null target falls back to
 * NativeFunction.qss(context), or to context.urx() when that returns null.
 */
using WebAlvetor.IG.Atoms;

internal sealed class NewExpression : OperatorBase
{
    public override string ToString() => StringTable.adwg(1990507539);
    [System.Runtime.CompilerServices.SpecialName]
    public override OperatorKind NodeKind() => OperatorKind.NewObject;
    public override ScriptValue Evaluate(EvalContext context)
    {
        // A non-null result means resolution stopped early; it is returned as is unless it is an
        // error value.
        ScriptValue result = context.usg(out string name);
        if (result != null)
            return result is ScriptValue.ErrorValue ? ScriptValue.NativeFunction.qss(context) ?? context.urx() : result;
        ScriptValue lookup = context.urb(name, out ScriptValue target, out ScriptValue.JsObject owner);
        if (lookup != null)
            return lookup is ScriptValue.ErrorValue ? ScriptValue.NativeFunction.qss(context) ?? context.urx() : lookup;
        if (target == null)
            return ScriptValue.NativeFunction.qss(context) ?? context.urx();
        if (!(target is ScriptValue.NativeFunction function))
        {
            lookup = context.uph(false, StringTable.adwg(1990507539));
            return lookup is ScriptValue.ErrorValue ? ScriptValue.NativeFunction.qss(context) ?? context.urx() : lookup;
        }
        ScriptValue.ParameterBinding binding = default;
        return function.__n97d9a95234f3af4a9e4d7cc5(context, ref binding);
    }
}
