/// <summary>
/// Abstract base whose subclasses compute a uint from a bit writer and an item sequence. TryUpdate
/// by default changes nothing and returns false.
/// </summary>
internal abstract class ValueResolver
{
    public abstract uint Evaluate(PackedBitWriter writer, ItemSequence items);

    protected ValueResolver()
    {
    }

    public virtual bool TryUpdate(ref ushort value)
    {
        return false;
    }
}
