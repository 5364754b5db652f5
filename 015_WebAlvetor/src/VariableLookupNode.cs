/// <summary>
/// Resolves a script variable by name. It tries a direct lookup first, then the part before the
/// last colon, and then, if that yields an object, the member after the colon. A missing variable
/// produces ValueConstants.Instance, not an error.
/// </summary>
internal sealed class VariableLookupNode : OperatorBase
{
    public override string ToString()
    {
        return StringTable.adwg(1990508299);
    }

    public override OperatorKind GetNodeKind()
    {
        return OperatorKind.GetVariable;
    }

    public override ScriptValue Evaluate(EvalContext context)
    {
        string name;
        ScriptValue error = context.usg(out name);
        if (error != null)
        {
            return context.ury(error);
        }
        ScriptValue value;
        error = Evaluate(context, name, out value);
        if (error != null)
        {
            return context.ury(error);
        }
        return context.urs(value);
    }

    public static ScriptValue Evaluate(EvalContext context, string name, out ScriptValue value)
    {
        ScriptValue.JsObject scope;
        ScriptValue error = context.urb(name, out value, out scope);
        if (error != null)
        {
            return error;
        }
        if (value != null)
        {
            return null;
        }
        // For "a:b:c" the colon is at index 3, so "a:b" is looked up and "c" is read from it. A
        // name without a colon is looked up whole.
        int colon = name.LastIndexOf(':');
        error = context.uqt(name, colon < 0 ? name.Length : colon, out value);
        if (error != null)
        {
            return error;
        }
        if (value == null)
        {
            value = ScriptValue.ValueConstants.Instance;
            return null;
        }
        if (colon < 0)
        {
            return null;
        }
        var owner = value as ScriptValue.JsObject;
        if (owner == null)
        {
            value = ScriptValue.ValueConstants.Instance;
            return null;
        }
        ScriptValue.JsObject found;
        return owner.ram(context, owner, name.Substring(colon + 1), out value, out found);
    }
}
