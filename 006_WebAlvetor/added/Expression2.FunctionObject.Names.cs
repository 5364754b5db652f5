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
