/// <summary>
/// State element whose mode is always Slot; the public constructor gives Typed kind and Create
/// gives Indexed kind.
/// </summary>
internal sealed class TypedSlot : StateElement
{
	public TypedSlot(int type)
	: base(HandleKind.Typed, type)
	{
	}
	private TypedSlot(HandleKind kind, int type)
	: base(kind, type)
	{
	}
	public static TypedSlot Create(int type)
	{
		// Indexed kind is reachable only through this factory.
		return new TypedSlot(HandleKind.Indexed, type);
	}
	[System.Runtime.CompilerServices.SpecialName]
	public override HandleState GetMode()
	{
		return HandleState.Slot;
	}
}
