/// <summary>
/// Mapping node whose Holder override always returns ElementKind2.Fixed.
/// </summary>
internal sealed class FixedKindProvider : MappingNodeBase
{
	public FixedKindProvider() : base()
	{
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override ElementKind2 Holder()
	{
		return ElementKind2.Fixed;
	}
}
