using System.Runtime.CompilerServices;

internal sealed class CallMethodOperator : Operation
{
	[SpecialName]
	public override OperatorKind Kind()
	{
		return OperatorKind.CallMethod;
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
		if (receiver == null)
			return function.Invoke(evaluator);
		Expression2.ArgumentBinding binding = new Expression2.ArgumentBinding(holder == null ? receiver.Parent : holder.Parent, receiver);
		return function.Invoke(evaluator, ref binding);
	}
}

/// <summary>
/// The lookup CallMethod and NewMethod share: pops the method name (top) and the object, and finds the function
/// (the object itself for an empty or undefined name, else its member of that name).
/// </summary>
internal static class MethodLookup
{
	public static Expression2 Find(Evaluator2 evaluator, out Expression2.FunctionObject function, out Expression2.ScriptObject receiver, out Expression2.ScriptObject holder)
	{
		Expression2 target;
		Expression2 key;
		function = null;
		receiver = null;
		holder = null;
		Expression2 result = evaluator.PopTwo(out target, out key);
		if (result != null)
			return result;
		string name = null;
		if (!ReferenceEquals(key, Expression2.Undefined.Instance))
		{
			result = key.ToText(evaluator, out name);
			if (result != null)
				return result;
		}
		if (string.IsNullOrEmpty(name))
		{
			function = target as Expression2.FunctionObject;
			return null;
		}
		// As GetMemberOperation: a target that is not an object is converted to text and wrapped, so string methods
		// can still be reached.
		result = target.ToReference(evaluator.GetEnvironment(), out receiver);
		if (result != null)
		{
			string text;
			if (target.ToText(evaluator, out text) != null)
			{
				receiver = null;
				return result;
			}
			receiver = new Expression2.TextValue(evaluator.GetEnvironment(), text);
		}
		Expression2 value;
		result = receiver.GetValue(evaluator, receiver, name, out value, out holder);
		if (result != null)
			return result is Expression2.LabeledNode ? null : result;
		function = value as Expression2.FunctionObject;
		return null;
	}
}
