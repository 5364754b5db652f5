internal abstract partial class StreamBase : ElementBase
{
    public abstract ElementKind2 Kind();
    public abstract int Position();

    public override ElementKind2 Holder()
    {
        return Kind();
    }
}
