/// <summary>
/// Abstract Operand subtype whose subclasses must implement Apply to accept a double; only
/// subclasses can construct it.
/// </summary>
internal abstract class ValueProcessor : Operand
{
	public abstract void Apply(double value);

	protected ValueProcessor() { }
}
