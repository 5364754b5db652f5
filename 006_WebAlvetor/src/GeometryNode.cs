/// <summary>
/// Marks a layer as ElementKind2.Geometry and holds one inner node. LineNode and TaggedByteNode
/// each report their own kind and share a label, position flags and a symbol array; TaggedByteNode
/// also carries one byte tag.
/// </summary>
internal sealed class GeometryNode : LayerBase
{
	public GeometryNodeBase innerNode;

	public override ElementKind2 Holder()
	{
		return ElementKind2.Geometry;
	}

	internal sealed class LineNode : GeometryNodeBase
	{
		public override ElementKind2 Holder()
		{
			return ElementKind2.Line;
		}
	}

	internal sealed class TaggedByteNode : GeometryNodeBase
	{
		public byte tag;

		public override ElementKind2 Holder()
		{
			return ElementKind2.TaggedByte;
		}
	}

	internal abstract class GeometryNodeBase : ElementHolder
	{
		public string label;
		public TextStyleFlags position;
		public char[] symbols;
	}
}
