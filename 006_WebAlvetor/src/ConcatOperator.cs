/*
 * Operation that pops a name, resolves it to a target and, if the target is a function object,
 * evaluates it with an empty argument binding. A failure that is not an error value is returned
 * directly. An error value, a missing target or a non-function target instead skips items through
 * SkipItems, and pushes null when that returns nothing.
 */
using System.Runtime.CompilerServices;

internal sealed class ConcatOperator : Operation {
	public override string ToString() {
		return ManifestStrings.ResolveString(-42062531);
	}

	[SpecialName]
	public override OperatorKind Kind() {
		return OperatorKind.NewObject;
	}

	public override Expression2 Accept(Evaluator2 a) {
		Expression2 result = a.PopString(out string name);
		if (result != null) {
			if (!(result is Expression2.ErrorValue)) {
				return result;
			}
			return Expression2.FunctionObject.SkipItems(a) ?? a.PushNull();
		}
		result = a.TryResolveTarget(name, out Expression2 target, out Expression2.ScriptObject owner);
		if (result != null) {
			if (!(result is Expression2.ErrorValue)) {
				return result;
			}
			return Expression2.FunctionObject.SkipItems(a) ?? a.PushNull();
		}
		if (target == null) {
			return Expression2.FunctionObject.SkipItems(a) ?? a.PushNull();
		}
		// A non-function target produces a quoted error labelled with this operator's own text.
		if (!(target is Expression2.FunctionObject function)) {
			result = a.CreateQuotedError(false, ManifestStrings.ResolveString(-42062531));
			if (!(result is Expression2.ErrorValue)) {
				return result;
			}
			return Expression2.FunctionObject.SkipItems(a) ?? a.PushNull();
		}
		Expression2.ArgumentBinding binding = default(Expression2.ArgumentBinding);
		return function.Evaluate(a, ref binding);
	}
}
