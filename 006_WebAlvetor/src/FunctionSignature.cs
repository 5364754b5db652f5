/// <summary>
/// Defines a function when evaluated. Accept saves the evaluator's cursor and returns early if
/// AdvanceCursor(Index) yields a result. Otherwise it reuses the TableFunction cached for this
/// signature in the binding snapshot, but only when that function's scope and function match the
/// evaluator's current context and scopes. If they don't match, it builds a new one from the
/// context, environment, scopes, statement list and saved cursor, then stores it in the snapshot. A
/// non-empty Name is bound to the function, and a non-null bind result returns through
/// NullToUndefined; otherwise the function is pushed. ToString prints Index, Name and the
/// parameters in parentheses.
/// </summary>
internal sealed class FunctionSignature : Operation {
    public string Name;
    public byte Arity;
    public ScopeFlags Kind2;
    public byte[] Payload;
    public string[] Parameters;
    public ushort Index;
    public FunctionSignature() {
    }
    public override string ToString() {
        System.Text.StringBuilder builder = new System.Text.StringBuilder(ManifestStrings.ResolveString(-42057406));
        builder.Append(Index).Append(ManifestStrings.ResolveString(-42057387)).Append(Name).Append('(');
        if (Parameters.Length != 0) {
            builder.Append(Parameters[0]);
            for (int index = 1; index < Parameters.Length; index++) {
                builder.Append(ManifestStrings.ResolveString(-42041696)).Append(Parameters[index]);
            }
        }
        builder.Append(')');
        return builder.ToString();
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override OperatorKind Kind() {
        return OperatorKind.DefineFunction2;
    }
    public override Expression2 Accept(Evaluator2 evaluator) {
        Expression2 result;
        NameScope.CachedScope cache;
        Expression2.FunctionObject.TableFunction cached, function;
        uint cursor = evaluator.GetCursor();
        result = evaluator.AdvanceCursor(Index);
        if (result != null) {
            return evaluator.NullToUndefined(result);
        }
        cache = evaluator.GetBindingSnapshot();
        if (cache != null) {
            cached = (object)cache.GetEntry(this) as Expression2.FunctionObject.TableFunction;
            if ((cached != null && cached.GetScope() == evaluator.GetContext() && cached.GetFunction() == evaluator.GetScopes())) {
                return evaluator.PushOrNull(cached);
            }
        }
        function = new Expression2.FunctionObject.TableFunction(evaluator.GetContext(), evaluator.GetEnvironment(), this, evaluator.GetScopes(), evaluator.GetStatementList(), cursor);
        if (cache != null) {
            cache.SetEntry(this, function);
        }
        if (Name != string.Empty) {
            result = evaluator.BindValue(Name, function);
            if (result != null) {
                return evaluator.NullToUndefined(result);
            }
        }
        return evaluator.PushOrNull(function);
    }
}
