internal sealed class FlagsOperation : OpcodeBase
{
    /// <summary>
    /// Fixed priority for every instance.
    /// </summary>
    public override ElementKind2 Priority
    {
        get
        {
            return ElementKind2.Flags;
        }
    }
}
