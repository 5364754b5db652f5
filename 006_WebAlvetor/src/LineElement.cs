/*
 * Wraps a line annotation, keeping a PlaceObjectElement through which its rectangle, end points,
 * endings, caption, content and colors are set. The public constructor builds a new annotation
 * from two points and a color; the internal one wraps an existing handle.
 */
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed class LineElement : Annotation2
{
	private PlaceObjectElement _placeObject;

	public LineElement(Document2 document, PointD2 start, PointD2 end, PdfColor color) : base(document, ManifestStrings.ResolveString(-42374046))
	{
		SetHandle(new PlaceObjectElement(GetAppearance().GetOwningDocument()));
		// The rectangle bounds both points, and the coordinates go in as start X, start Y, end X,
		// end Y.
		GetHandle().SetRect(new RectangleElement(ArrayAtom.FindArray(XRect2.FromPoints(new PointD2[] { start, end })), this));
		GetHandle().SetLineCoordinates(new double[] { start.X, start.Y, end.X, end.Y });
		GetHandle().SetColor(color.Components);
	}

	internal LineElement(NativeThingHandle handle, ObjectCollection objects) : base(handle, objects)
	{
		SetHandle(new PlaceObjectElement(this));
	}

	public PlaceObjectElement GetHandle()
	{
		return _placeObject;
	}

	private void SetHandle(PlaceObjectElement placeObject)
	{
		_placeObject = placeObject;
	}

	public void ApplySpacePair(string value)
	{
		string[] parts = value.Split(new char[] { ' ' });
		// Only a value with exactly one space is applied: "A B" sets both endings, while "A", "A B
		// C" or a doubled space is ignored.
		if (parts.Length == 2)
			GetHandle().SetLineEndings(parts);
	}

	public void SetText(string text)
	{
		GetHandle().SetEnabled(text != null);
		GetHandle().SetCaption(text);
	}

	public void AddTextElement(string text)
	{
		GetHandle().SetEnabled(text != null);
		GetHandle().AddContent(new Element(new StringAtom(text), this));
	}

	public void SetPosition(PdfColor color)
	{
		GetHandle().SetInteriorColor(color.Components);
	}
}
