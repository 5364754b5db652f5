// Restored for the build: the NewMethod operation (code 83, `new ob()` in ActionReader's table), missing from every
// copy: the member lookup of CallMethod (MethodLookup) followed by the construction ConcatOperator (NewObject) makes
// with the function it found (function.Evaluate with an empty binding: a fresh object under the function's
// prototype). Nothing constructible: the arguments are skipped and null is pushed, as NewObject does. No ToString:
// the operator's name is a hidden string the code does not show.
using System.Runtime.CompilerServices;

internal sealed class ob : Operation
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
