using System.Text;

internal sealed class TryNode : Operation {
	#region public fields

	public ExceptionBlockFlags Target;
	public byte Kind3;
	public string Label;
	public ushort BeginLine;
	public ushort EndLine;
	public ushort Nesting;
	#endregion
	#region public methods

	/// <summary>
	/// Serialize a syntax tree node.
	/// </summary>
	/// <returns>Node in text format.</returns>
	public override string ToString() {
		System.Text.StringBuilder builder = new System.Text.StringBuilder(ManifestStrings.ResolveString(-42058119));

		builder.Append(this.BeginLine.ToString() + ManifestStrings.ResolveString(-42041696));

		builder.Append(this.EndLine.ToString() + ManifestStrings.ResolveString(-42041696));

		builder.Append(this.Nesting.ToString() + ManifestStrings.ResolveString(-42041671));

		return builder.ToString();
	}
	#endregion
	#region public constructors

	/// <summary>
	/// Default constructor.
	/// </summary>
	public TryNode() {
	}
	#endregion
	#region Operation properties

	[System.Runtime.CompilerServices.SpecialName]
	public override OperatorKind Kind() {
		return OperatorKind.Try;
	}
	#endregion
	#region Operation methods

	/// <summary>
	/// Evaluate this node.
	/// </summary>
	/// <param name="evaluator">Active runtime instance.</param>
	/// <returns>Evaluation result.</returns>
	public override Expression2 Accept(Evaluator2 evaluator) {
		// The node runs through the evaluator's conditional execution.
		return evaluator.ExecuteConditional(this);
	}
	#endregion
}
