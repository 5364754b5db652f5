/// <summary>
/// Pairs a script document with a variable key. Resolve looks the key up in the owner document and
/// returns null when the key is null.
/// </summary>
internal abstract class ResourceReference {
    protected ScriptDocument Owner;
    protected string Key;
    public ResourceReference(ScriptDocument owner, string key) {
        Owner = owner;
        Key = key;
    }
    public ScriptDocument GetOwner() {
        return Owner;
    }
    public string GetKey() {
        return Key;
    }
    public Expression2.FunctionObject Resolve() {
        if (Key != null) {
            return Owner.LookupVariable(Key);
        }
        return null;
    }
}
