internal sealed class FlagsOperation : OpcodeBase
{
    /// <summary>
    /// Fixed kind for every instance.
    /// </summary>
    public override ElementKind2 Holder()
    {
        return ElementKind2.Flags;
    }
}
