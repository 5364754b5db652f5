using System.Collections.Generic;

internal sealed class ForInOperator : Operation
{
	public override OperatorKind Kind()
	{
		return OperatorKind.Enumerate;
	}

	public override Expression2 Accept(Evaluator2 evaluator)
	{
		string name;
		Expression2 value = evaluator.PopString(out name);
		if (value != null)
		{
			return evaluator.NullToEmpty(value);
		}
		Expression2 operand;
		value = VariableFunction.Evaluate(evaluator, name, out operand);
		if (value != null)
		{
			return evaluator.NullToEmpty(value);
		}
		Expression2.ScriptObject scope;
		value = operand.ToReference(evaluator.GetEnvironment(), out scope);
		if (value != null)
		{
			return value is Expression2.LabeledNode ? evaluator.PushEmpty() : evaluator.NullToEmpty(value);
		}
		Dictionary<string, bool> dictionary = new Dictionary<string, bool>(System.StringComparer.Ordinal);
		foreach (string text in scope.GetKeys())
		{
			dictionary.Add(text, scope.IsEnumerable(text));
		}
		for (Expression2.ScriptObject parent = scope.Parent; parent != null; parent = parent.Parent)
		{
			foreach (string key in parent.GetKeys())
			{
				if (!dictionary.ContainsKey(key))
				{
					dictionary.Add(key, parent.IsEnumerable(key));
				}
			}
		}
		value = evaluator.PushEmpty();
		if (value != null)
		{
			return value;
		}
		foreach (KeyValuePair<string, bool> keyValuePair in dictionary)
		{
			if (keyValuePair.Value)
			{
				value = evaluator.PushString(keyValuePair.Key);
				if (value != null)
				{
					return value;
				}
			}
		}
		return null;
	}
}
