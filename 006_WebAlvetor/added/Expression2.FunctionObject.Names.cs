// Restored for the build: FunctionObject's call forms under other names. eiu(evaluator) / eiu(evaluator, ref binding)
// (FunctionCallNode: a call by name, without or with the receiver the name was found on) = Invoke(Evaluator2) /
// Invoke(Evaluator2, ref ArgumentBinding), the two Invoke overloads of exactly those parameter lists (the first builds
// the same default binding and calls the second); Call(evaluator, ref args) (Evaluator2.RunInScope runs a handler
// function in a scope) = Invoke(Evaluator2, ref CallArgs) (Resolve, the other such member, is the construct path:
// ScriptDocument runs its initializers through it); eiv(evaluator, target, out found) (the cast operation: the target
// is returned when it is found to be an instance) = HasInstance(Evaluator2, ScriptObject, out bool), the one member of
// that signature, which the instanceof operator calls by name.
internal abstract partial class Expression2
{
    internal abstract partial class FunctionObject
    {
        public Expression2 eiu(Evaluator2 evaluator) { return Invoke(evaluator); }

        public Expression2 eiu(Evaluator2 evaluator, ref ArgumentBinding binding) { return Invoke(evaluator, ref binding); }

        public Expression2 Call(Evaluator2 evaluator, ref CallArgs args) { return Invoke(evaluator, ref args); }

        public Expression2 eiv(Evaluator2 evaluator, ScriptObject target, out bool found) { return HasInstance(evaluator, target, out found); }
    }
}
