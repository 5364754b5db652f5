/// <summary>
/// Wraps an annotation whose settings live in a ValueRangeElement returned by Annotation(). The
/// public constructor creates that element from the appearance's owning document, then sets its
/// rectangle and both colors; the internal one builds it over this instance after the base wraps an
/// existing handle.
/// </summary>
internal sealed class AnnotationElement3 : Annotation2
{
	private ValueRangeElement annotation;
	public AnnotationElement3 (Document2 document, XRect2 rect, PdfColor interiorColor, PdfColor color) : base (document, ManifestStrings.ResolveString (-42370441))
	{
		SetAnnotation (new ValueRangeElement (GetAppearance ().GetOwningDocument ()));
		Annotation ().SetRect (new RectangleElement (ArrayAtom.FindArray(rect), this));
		Annotation ().SetInteriorColor (interiorColor.Components);
		Annotation ().SetColor (color.Components);
	}
	internal AnnotationElement3 (NativeThingHandle handle, ObjectCollection objects) : base (handle, objects)
	{
		SetAnnotation (new ValueRangeElement (this));
	}
	public ValueRangeElement Annotation ()
	{
		return annotation;
	}
	private void SetAnnotation (ValueRangeElement value)
	{
		annotation = value;
	}
}
