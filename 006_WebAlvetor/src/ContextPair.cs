/// <summary>
/// Immutable pair of a script object used as context and the evaluator bound to it.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
internal struct ContextPair {
	public readonly Expression2.ScriptObject Context;
	public readonly Evaluator Binding;

	public ContextPair(Expression2.ScriptObject context, Evaluator binding) {
		Context = context;
		Binding = binding;
	}
}
