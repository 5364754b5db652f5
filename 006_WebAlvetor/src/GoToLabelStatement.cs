/*
 * An operation that, when evaluated, sets the current object's target index to its stored label
 * index and yields no expression.
 */
using static ManifestStrings;
using System.Runtime.CompilerServices;

	internal sealed class GoToLabelStatement : Operation
	{
		public int LabelIndex;

		public GoToLabelStatement()
		{
		}

		public override string ToString()
		{
			return ResolveString(-42062226) + LabelIndex.ToString() + ResolveString(-42041671);
		}

		[ SpecialName() ]
		public override OperatorKind Kind()
		{
			return OperatorKind.GoToLabel;
		}

		public override Expression2 Accept( Evaluator2 evaluator )
		{
			// Negative indices leave the target unchanged, so -1 does nothing.
			if (LabelIndex >= 0)
				evaluator.GetCurrentObject().SetTargetIndex(LabelIndex);
			return null;
		}
	}
