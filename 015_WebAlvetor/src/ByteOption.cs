/// <summary>
/// Operator node holding one byte, reporting strict mode, rendering the byte between two table
/// strings, and creating no adapter.
/// </summary>
internal sealed class ByteOption : OperatorBase
{

	public byte Value;

	public ByteOption()
	{
	}

	public override string ToString()
	{
		return StringTable.adwg(1990502849) + Value.ToString() + StringTable.adwg(1990520727);
	}

	public override OperatorKind Mode()
	{
		return OperatorKind.StrictMode;
	}

	public override ScriptValue CreateAdapter(EvalContext context)
	{
		return null;
	}
}
