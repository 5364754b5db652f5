/// <summary>
/// Annotation that carries a UnitIntervalElement group. The public constructor creates the group in
/// the appearance's owning document and fills its rectangle, border color and background color
/// components from the arguments. The internal constructor, used with a native handle, builds the
/// group around this annotation itself.
/// </summary>
sealed class AtomBinding : Annotation2
{
	private UnitIntervalElement group;

	public AtomBinding(Document2 doc, XRect2 rect, PdfColor borderColor, PdfColor backgroundColor) : base(doc, ManifestStrings.ResolveString(-42426917))
	{
		SetGroup(new UnitIntervalElement(GetAppearance().GetOwningDocument()));
		GetGroup().SetRect(new RectangleElement(ArrayAtom.FindArray(rect), this));
		GetGroup().SetColor(borderColor.Components);
		GetGroup().SetBackgroundColor(backgroundColor.Components);
	}

	internal AtomBinding(NativeThingHandle handle, ObjectCollection objects) : base(handle, objects)
	{
		SetGroup(new UnitIntervalElement(this));
	}

	public UnitIntervalElement GetGroup()
	{
		return group;
	}

	private void SetGroup(UnitIntervalElement value)
	{
		group = value;
	}
}
