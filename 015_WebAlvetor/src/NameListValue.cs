/// <summary>
/// An operator that holds a list of names.
/// </summary>
internal sealed class NameListValue : OperatorBase
{
    public string[] Names;

    public override string ToString() {
        // Throws when Names is null.
        return StringTable.adwg(1990521302) + Names.Length.ToString();
    }

    public override OperatorKind ConstantPoolKind() {
        return OperatorKind.ConstantPool;
    }

    /// <summary>
    /// Always returns null; this operator resolves to no value.
    /// </summary>
    public override ScriptValue ResolveReference(EvalContext context) {
        return null;
    }
} // !NameListValue
