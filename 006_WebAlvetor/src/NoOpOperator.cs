/// <summary>
/// A shared instance writes a zero value tagged ElementKind2.None through WriteInt16WithOperand and
/// always returns 2, whatever the items.
/// </summary>
internal sealed class NoOpOperator : ValueResolver
{
    public NoOpOperator()
    {
    }

    public static readonly NoOpOperator Instance = new NoOpOperator();

    public override uint Evaluate(PackedBitWriter writer, ItemSequence items)
    {
        writer.WriteInt16WithOperand(0u, ElementKind2.None);
        return 2u;
    }
}
