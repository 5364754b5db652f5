// Restored for the build: the script functions convert an argument to an int as value.ToInt32(evaluator, out n)
// (12 calls) or value.ToInt(evaluator, out n) (2), each with an int out variable; Expression2 declares that
// conversion once, as the abstract ToInteger(Evaluator2, out int) (the only Expression2(Evaluator2, out int)):
// both names forward to it.
internal abstract partial class Expression2
{
    public Expression2 ToInt32(Evaluator2 evaluator, out int number) { return ToInteger(evaluator, out number); }

    public Expression2 ToInt(Evaluator2 evaluator, out int number) { return ToInteger(evaluator, out number); }
}
