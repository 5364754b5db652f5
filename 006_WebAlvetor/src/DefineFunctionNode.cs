/*
 * Syntax tree node for a function definition. Accept records the evaluator's cursor and moves it
 * to Index. If that move yields a result, evaluation ends there. Otherwise it reuses a function
 * cached for this node, or builds one that captures context, environment, scopes, statement list
 * and the recorded cursor. A non-empty FunctionName is bound to that function before the function
 * is pushed.
 */
using System;
using System.Text;

internal sealed class DefineFunctionNode : Operation {
	#region public fields

	/// <summary>
	/// Function name, empty if anonymous.
	/// </summary>
	public string FunctionName;
	/// <summary>
	/// Names of the parameters.
	/// </summary>
	public string[] Parameters;
	/// <summary>
	/// Index of the function definition.
	/// </summary>
	public ushort Index;
	#endregion
	#region public methods

	/// <summary>
	/// Serialize a syntax tree node.
	/// </summary>
	/// <returns>Node in text format.</returns>
	public override string ToString() {
		System.Text.StringBuilder builder = new System.Text.StringBuilder(ManifestStrings.ResolveString(-42057309));

		// An empty FunctionName leaves nothing between the resolved separator and the parenthesis.
		builder.Append(this.Index).Append(ManifestStrings.ResolveString(-42057387)).Append(this.FunctionName).Append('(');
		if (this.Parameters.Length != 0) {
			builder.Append(this.Parameters[0]);
			// Only the second and later parameters get a resolved separator in front. An empty
			// array gives just the two parentheses.
			for (int index = 1; index < this.Parameters.Length; index++) {
				builder.Append(ManifestStrings.ResolveString(-42041696)).Append(this.Parameters[index]);
			}
		}
		builder.Append(')');

		return builder.ToString();
	}
	#endregion
	#region public properties

	[System.Runtime.CompilerServices.SpecialName]
	public override OperatorKind Kind() {
		return OperatorKind.DefineFunction;
	}
	#endregion
	#region public methods

	public override Expression2 Accept(Evaluator2 evaluator) {
		Expression2 result;

		// This is read before AdvanceCursor, so the function stores the starting position rather
		// than the advanced one.
		uint cursor = evaluator.GetCursor();

		result = evaluator.AdvanceCursor(this.Index);
		if (result != null) {
			return evaluator.NullToUndefined(result);
		}

		// Cache of created functions.
		NameScope.CachedScope cache;
		cache = evaluator.GetBindingSnapshot();

		if (cache != null) {
			Expression2.FunctionObject.ArrayFunction cached;
			// The as cast yields null for an entry of any other type, and that case falls through
			// to building a new function.
			cached = (cache.GetEntry(this) as Expression2.FunctionObject.ArrayFunction);
			if (cached != null && cached.GetScope() == evaluator.GetContext() && cached.GetFunction() == evaluator.GetScopes()) {
				// Still valid.
				return evaluator.PushOrNull(cached);
			}
		}

		// Create new function instance.
		Expression2.FunctionObject.ArrayFunction function = new Expression2.FunctionObject.ArrayFunction(evaluator.GetContext(), evaluator.GetEnvironment(), this, evaluator.GetScopes(), evaluator.GetStatementList(), cursor);
		// The new function is stored only when a snapshot exists.
		if (cache != null) {
			cache.SetEntry(this, function);
		}

		// Named function.
		if (this.FunctionName != string.Empty) {
			// A non-null binding result ends evaluation and the function is not pushed. For an
			// ErrorValue, a non-null PushNull result is returned in place of the error.
			result = evaluator.BindValue(this.FunctionName, function);
			if (result != null) {
				if (result is Expression2.ErrorValue) {
					return evaluator.PushNull() ?? result;
				}

				return result;
			}
		}

		// Unnamed functions, and named ones whose binding gave no result, end here.
		return evaluator.PushOrNull(function);
	}
	#endregion
}
