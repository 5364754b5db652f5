/*
 * Runs the call-function operator: it gets a name from the context through usg, resolves it
 * through urb into a callee and an optional this object, and invokes the callee only when it is a
 * ScriptValue.NativeFunction. At either lookup step an ErrorValue result is replaced by
 * qss(context), or urx() when qss returns null, and any other non-null result is returned
 * unchanged.
 */
using System;
internal sealed class CallFunctionAction : OperatorBase
{
    public CallFunctionAction() : base()
    {
    }
    public override string ToString()
    {
        return StringTable.adwg(1990521206);
    }
    public override OperatorKind Kind()
    {
        return OperatorKind.CallFunction;
    }
    public override ScriptValue Execute(EvalContext context)
    {
        var result = context.usg(out var name);
        if (result != null)
        {
            if (!((result is ScriptValue.ErrorValue)))
                return result;
            return (ScriptValue.NativeFunction.qss(context) ?? context.urx());
        }
        result = context.urb(name, out var callee, out var thisObject);
        if (result != null)
        {
            if (!((result is ScriptValue.ErrorValue)))
                return result;
            return (ScriptValue.NativeFunction.qss(context) ?? context.urx());
        }
        // When the callee is not a native function and is none of null, ValueConstants.Instance or
        // NullValue.Instance, uph(false, …) runs first and its result is returned unless it is an
        // error; every other case ends in the qss/urx fallback.
        if (!((callee is ScriptValue.NativeFunction function)))
        {
            if ((callee != null) && !(System.Object.ReferenceEquals(callee, ScriptValue.ValueConstants.Instance)))
            {
                if (!(System.Object.ReferenceEquals(callee, ScriptValue.NullValue.Instance)))
                {
                    result = context.uph(false, StringTable.adwg(1990521206));
                    if (!((result is ScriptValue.ErrorValue)))
                        return result;
                }
            }
            return (ScriptValue.NativeFunction.qss(context) ?? context.urx());
        }
        if (thisObject == null)
            return function.qsu(context);
        // With a this object, the binding pairs thisObject.qzt with the object, and a Label result
        // from the call becomes urx().
        var binding = new ScriptValue.ParameterBinding(thisObject.qzt, thisObject);
        result = function.qsu(context, ref binding);
        if ((result is ScriptValue.Label))
            return context.urx();
        return result;
    }
}
