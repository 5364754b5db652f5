/// <summary>
/// Operator of kind SetVariable that takes a name and a value from context.ush, returns any error
/// unchanged, turns the name into text with __n3a3c548661d9cb4e323a01d9, and passes it to
/// ResolveVariable. A name without ':' is looked up by context.uqu. With no owner, context.urc
/// stores the value; a JsObject owner receives it through ran under the part after the last
/// returned delimiter. A name with ':' has its owner resolved by context.uqt, and the part after
/// the last colon is set, so "a:b" sets "b". A non-JsObject owner yields null.
/// </summary>
internal sealed class SetVariableAction : OperatorBase
{
    public SetVariableAction ()
    {
    }
    public override string ToString ()
    {
        return StringTable.adwg (1990502731);
    }
    public override OperatorKind Kind ()
    {
        return OperatorKind.SetVariable;
    }
    public override ScriptValue Execute (EvalContext context)
    {
        ScriptValue name, value;
        ScriptValue error = context.ush (out name, out value);
        if (error != null)
        {
            return error;
        }
        string text;
        return name.__n3a3c548661d9cb4e323a01d9 (context, out text) ?? ResolveVariable (context, text, value);
    }
    public static ScriptValue ResolveVariable (EvalContext context, string name, ScriptValue value)
    {
        ScriptValue error, owner;
        ScriptValue.JsObject target;
        int separator = name.LastIndexOf (':');
        if (separator < 0)
        {
            char delimiter;
            error = context.uqu (name, out owner, out delimiter);
            if (error != null)
            {
                return error;
            }
            if (owner == null)
            {
                return context.urc (name, value);
            }
            target = owner as ScriptValue.JsObject;
            if (target == null)
            {
                return null;
            }
            return target.ran (context, name.Substring (name.LastIndexOf (delimiter) + 1), value);
        }
        error = context.uqt (name, separator, out owner);
        if (error != null)
        {
            return error;
        }
        target = owner as ScriptValue.JsObject;
        if (target == null)
        {
            return null;
        }
        return target.ran (context, name.Substring (separator + 1), value);
    }
}
