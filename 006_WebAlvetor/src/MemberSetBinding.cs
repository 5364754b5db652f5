/// <summary>
/// Assigns a value to a member of a script object. It pops target, key and value and resolves the
/// target to an object. It then stores by index when the key is a non-negative integer, otherwise
/// by the key's text. Assigning to undefined or null quietly returns null. A LabeledNode result
/// from the named store is discarded, and any other non-null result from a step is returned.
/// </summary>
internal sealed class MemberSetBinding : Operation
{
	public MemberSetBinding() {
	}
	public override string ToString() {
		return ManifestStrings.ResolveString(-42059743);
	}
	public override OperatorKind Kind() {
		return OperatorKind.SetMember;
	}
	public override Expression2 Accept(Evaluator2 evaluator) {
		Expression2 result;
		Expression2 target, key, value;
		result = evaluator.PopThree(out target, out key, out value);
		if (result != null) {
			return result;
		}
		Expression2.ScriptObject obj;
		result = target.ToReference(evaluator.GetEnvironment(), out obj);
		if (result != null) {
			// Assigning to an undefined or null target fails silently
			if (target == Expression2.Undefined.Instance || target == Expression2.NullValue.Empty) {
				return null;
			}
			return result;
		}
		Expression2.IntegerValue index = key as Expression2.IntegerValue;
		if (index != null && index.Value >= 0) {
			return obj.SetValue(evaluator, (uint)index.Value, value);
		}
		string name;
		result = key.ToText(evaluator, out name);
		if (result != null) {
			return result;
		}
		result = obj.SetValue(evaluator, name, value);
		if (result == null) {
			return null;
		}
		if (!(result is Expression2.LabeledNode)) {
			return result;
		}
		return null;
	}
}
