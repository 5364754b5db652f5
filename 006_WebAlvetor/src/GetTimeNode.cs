/*
 * Script node that pushes the document timestamp as a number with its fraction cut toward zero by
 * Math.Truncate, so 12.7 becomes 12 and -3.5 becomes -3.
 */
using System;

internal sealed class GetTimeNode : Operation {
	#region public methods

	public override string ToString() {
		return ManifestStrings.ResolveString(-42063410);
	}
	#endregion
	#region public properties

	[System.Runtime.CompilerServices.SpecialName]
	public override OperatorKind Kind() {
		return OperatorKind.GetTime;
	}
	#endregion
	#region public methods

	public override Expression2 Accept(Evaluator2 evaluator) {
		return evaluator.PushNumber(System.Math.Truncate(evaluator.GetDocument().GetTimestamp()));
	}
	#endregion
}
