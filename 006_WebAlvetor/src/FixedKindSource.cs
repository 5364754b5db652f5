/*
 * Operator node whose kind is always Source; it holds no state.
 */
#pragma warning disable

internal sealed class FixedKindSource : OperatorBase
{
    [System.Runtime.CompilerServices.SpecialName()]
    public override ElementKind2 GetKind()
    {
        return ElementKind2.Source;
    }

    public FixedKindSource()
    {
    }
}
