/// <summary>
/// An operand that also carries a SpecVersion context.
/// </summary>
internal sealed class ContextualElement : TypedOperand
{
    public readonly SpecVersion Context;
    public ContextualElement(int index, DescriptorFlags flags, OperatorToken token, SpecVersion context) : base(index, flags, token)
    {
        Context = context;
    }
    [System.Runtime.CompilerServices.SpecialNameAttribute]
    public override BuildKind GetDefaultKind()
    {
        // Build kind 3 is fixed for every instance.
        return (BuildKind)3;
    }
}
