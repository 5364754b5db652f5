/// <summary>
/// An operation whose evaluation switches on auto-advance for the evaluator's current object and
/// returns null, so it yields no value.
/// </summary>
internal sealed class PlayCommand : Operation
{
    public PlayCommand() : base()
    {
    }

    public override string ToString()
    {
        return ManifestStrings.ResolveString(-42059133);
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public override OperatorKind Kind()
    {
        return OperatorKind.Play;
    }

    public override Expression2 Accept(Evaluator2 evaluator)
    {
        evaluator.GetCurrentObject().SetAutoAdvance(true);
        return null;
    }
}
