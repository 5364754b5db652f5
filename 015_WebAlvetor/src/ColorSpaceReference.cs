/// <summary>
/// Form element whose public constructor adds a RectangleElement built from the given rectangle as
/// an atom list.
/// </summary>
internal sealed class ColorSpaceReference : FormElementBase
{
	public ColorSpaceReference(Document3 doc, Rectangle2 rect) : base(doc)
	{
		this.qkx().spw(new RectangleElement(AtomList.jxz(rect), this));
	}

	internal ColorSpaceReference(ElementContextKey key, AtomResolver2 resolver) : base(key, resolver)
	{
	}
}
