internal abstract partial class Expression2
{
    public Expression2 ToInt32(Evaluator2 evaluator, out int number) { return ToInteger(evaluator, out number); }

    public Expression2 ToInt(Evaluator2 evaluator, out int number) { return ToInteger(evaluator, out number); }
}
