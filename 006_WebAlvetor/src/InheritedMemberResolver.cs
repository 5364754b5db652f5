/*
 * Evaluates an enumeration operator. A popped value or a resolved reference yields that value or
 * an empty push. Otherwise the property names along the operand's scope chain are collected and
 * each enumerable one is pushed as a string. In that branch, a non-null return from PushEmpty or
 * PushString ends the work early and is returned.
 */
using System.Collections.Generic;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

#nullable enable

#pragma warning disable CS0108
#pragma warning disable CS1591
#pragma warning disable CS1711
#pragma warning disable CS9107
#nullable disable

internal sealed class InheritedMemberResolver : Operation
{



	public InheritedMemberResolver() : base()
	{
	}












	public override string ToString()
	{
		return ManifestStrings.ResolveString(-42063637);
	}











	public override OperatorKind Kind()
	{
		return OperatorKind.Enumerate2;
	}

	public override Expression2 Accept(Evaluator2 evaluator)
	{



		Expression2 result;



		Expression2 value = evaluator.PopValue(out Expression2 operand);
		if (value != null) {
			result = evaluator.NullToEmpty(value);
		} else {
			value = operand.ToReference(evaluator.GetEnvironment(), out Expression2.ScriptObject scope);
			if (value != null) {
				if (value is Expression2.LabeledNode) {
					result = evaluator.PushEmpty();
				} else {
					result = evaluator.NullToEmpty(value);
				}
			} else {
				Dictionary<string, bool> dictionary = new Dictionary<string, bool>(System.StringComparer.Ordinal);
				IEnumerable<string> array = scope.GetKeys();
				foreach (string text in array) {
					// The nearest scope is read first, and later scopes add only new names. A
					// non-enumerable own key therefore hides an enumerable parent key of the same
					// name. Names compare ordinally, so "a" and "A" are distinct.
					dictionary.Add(text, scope.IsEnumerable(text));
				}
				for (Expression2.ScriptObject parent = scope.Parent; parent != null; parent = parent.Parent) {
					array = parent.GetKeys();
					foreach (string key in array) {
						if (!dictionary.ContainsKey(key)) {
							dictionary.Add(key, parent.IsEnumerable(key));
						}
					}
				}
				value = evaluator.PushEmpty();
				if (value != null) {
					result = value;
				} else {
					foreach (KeyValuePair<string, bool> keyValuePair in dictionary) {
						if (keyValuePair.Value) {
							value = evaluator.PushString(keyValuePair.Key);
							if (value != null) {
								return value;
							}
						}
					}
					result = null;
				}
			}
		}
		return result;
	}
}
