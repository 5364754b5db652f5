// Restored for the build: how a script value stored as an object member is read and written (RegisterOperandBase.
// Evaluate/Assign, which ScriptObject.GetValue/SetValue call on the stored entry; accessors are PairEvaluator). A
// plain value reads as itself; writing over it stores the new value as an own member of the receiver (the object the
// binding resolves to), as SetValue does for a name it finds nowhere.
internal abstract partial class Expression2
{
    public override Expression2 Evaluate(Evaluator2 evaluator, ref Expression2.ArgumentBinding binding, out Expression2 value)
    {
        value = this;
        return null;
    }

    public override Expression2 Assign(Evaluator2 evaluator, ref Expression2.ArgumentBinding binding, string name, Expression2 value)
    {
        binding.Resolved.DefineValue(name, value);
        return null;
    }
}
