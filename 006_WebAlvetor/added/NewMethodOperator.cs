using System.Runtime.CompilerServices;

internal sealed class NewMethodOperator : Operation
{
	[SpecialName]
	public override OperatorKind Kind()
	{
		return OperatorKind.NewMethod;
	}

	public override Expression2 Accept(Evaluator2 evaluator)
	{
		Expression2.FunctionObject function;
		Expression2.ScriptObject receiver;
		Expression2.ScriptObject holder;
		Expression2 result = MethodLookup.Find(evaluator, out function, out receiver, out holder);
		if (result != null)
			return result is Expression2.ErrorValue ? Expression2.FunctionObject.SkipItems(evaluator) ?? evaluator.PushNull() : result;
		if (function == null)
			return Expression2.FunctionObject.SkipItems(evaluator) ?? evaluator.PushNull();
		Expression2.ArgumentBinding binding = default(Expression2.ArgumentBinding);
		return function.Evaluate(evaluator, ref binding);
	}
}
