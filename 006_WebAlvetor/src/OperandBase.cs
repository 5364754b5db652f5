/// <summary>
/// Abstract operation that carries one signed 16-bit Value for its subclasses.
/// </summary>
internal abstract class OperandBase : Operation {
	public short Value;

	protected OperandBase() {
	}
}
