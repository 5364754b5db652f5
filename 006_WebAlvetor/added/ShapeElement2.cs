internal sealed partial class ShapeElement2 : ObjectListBase
{
	public StubResolver Geometry;

	public override ElementKind2 Holder()
	{
		return ElementKind2.Shape;
	}
}
