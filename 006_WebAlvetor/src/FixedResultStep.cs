/// <summary>
/// A single shared, stateless resolver. It ignores the filter argument, writes an immediate 16-bit
/// zero operand to the writer and returns 2.
/// </summary>
internal sealed class FixedResultStep : ValueResolver
{
	public static readonly FixedResultStep Instance = new FixedResultStep();

	public override uint Evaluate(PackedBitWriter image, ItemSequence imageFilter)
	{
		image.WriteInt16WithOperand(0, ElementKind2.Immediate);
		return 2;
	}
}
