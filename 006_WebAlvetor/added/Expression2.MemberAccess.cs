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
