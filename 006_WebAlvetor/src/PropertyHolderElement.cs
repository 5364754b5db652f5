/// <summary>
/// An annotation that carries a FlagElement holder. When created in a document, the holder gets a
/// rectangle, a parent page looked up by pageId (none when pageId is 0) and its flag set. The
/// handle constructor only wraps the existing object in a new holder.
/// </summary>
internal sealed class PropertyHolderElement : Annotation2
{
	private FlagElement holder;

	public PropertyHolderElement(Document2 document, XRect2 rect, int pageId) : base(document, ManifestStrings.ResolveString(-42375766))
	{
		SetHolder(new FlagElement(GetAppearance().GetOwningDocument()));
		GetHolder().SetRect(new RectangleElement(ArrayAtom.FindArray(rect), this));
		GetHolder().SetParentPage(pageId != 0 ? new PageElement2(ObjectSoup[pageId]) : null);
		GetHolder().SetFlag(true);
	}

	internal PropertyHolderElement(NativeThingHandle handle, ObjectCollection collection) : base(handle, collection)
	{
		SetHolder(new FlagElement(this));
	}

	public FlagElement GetHolder()
	{
		return holder;
	}

	private void SetHolder(FlagElement value)
	{
		holder = value;
	}
}
