internal abstract partial class NamedChildContainer
{
	public DiffSet GetDiffSet() { return GetChildSet(); }

	public DiffSet GetImageRenderer() { return GetChildSet(); }

	public ScriptDocument CreateSession() { return GetStyle(); }

	public Expression2.ScriptObject GetScriptValue() { return GetContext(); }
}
