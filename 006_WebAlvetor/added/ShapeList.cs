internal sealed class ShapeList : ElementHolder
{
	public NamedTag[] Items;

	public override ElementKind2 Holder()
	{
		return ElementKind2.NameTable;
	}
}
