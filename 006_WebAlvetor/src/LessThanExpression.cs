using WebAlvetor.IG.Atoms;

/// <summary>Pops two numbers and pushes whether the first is less than the second.</summary>
internal sealed class LessThanExpression : Operation {
	
	/// <summary>Constructs a new less-than operation.</summary>
	public LessThanExpression() : base() {
	}
	
	/// <summary>Returns a string that represents this instance.</summary>
	public override string ToString() {
		return ManifestStrings.ResolveString(-42062820);
	}
	
	/// <summary>Returns the kind of this operation.</summary>
	[System.Runtime.CompilerServices.SpecialName()]
	public override OperatorKind Kind() {
		return OperatorKind.Less;
	}
	
	/// <summary>Computes the value while processing a stack.</summary>
	public override Expression2 Accept(Evaluator2 evaluator) {
		Expression2 first;
		Expression2 second;
		// Both operands are popped before either is converted, so a failure leaves neither on the
		// stack.
		Expression2 error = evaluator.PopTwo(out first, out second);
		if (error != null) {
			return evaluator.NullToUndefined(error);
		}
		double left;
		
		// Each conversion stops at the first error, so the right operand is not converted when the
		// left one fails.
		error = first.ToNumber(evaluator, out left);
		if (error != null) {
			return evaluator.NullToUndefined(error);
		}
		double right;
		
		error = second.ToNumber(evaluator, out right);
		if (error != null) {
			return evaluator.NullToUndefined(error);
		}
		// Comparison uses double semantics, so a NaN on either side yields false.
		return evaluator.PushBool(left < right);
	}
}
