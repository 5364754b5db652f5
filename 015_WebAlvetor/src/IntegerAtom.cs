/*
 * Holds an int value and reports its state as ItemState.Integer.
 */
using System.Runtime.CompilerServices;

internal sealed class IntegerAtom : FlagBase
{
	[SpecialName]
	public override ItemState GetState()
	{
		return ItemState.Integer;
	}

	public IntegerAtom(int value) : base(default(AttributeKind), value)
	{
	}
}
