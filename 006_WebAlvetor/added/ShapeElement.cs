using System;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal partial class ShapeElement : Element
{
	public ShapeElement()
	{
	}

	public ShapeElement(Atom atom, IndirectObject owner) : this()
	{
		if (!Initialize(atom, owner))
		{
			throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
		}
	}

	public ShapeElement(IndirectObject owner) : this()
	{
		if (!Initialize(owner))
		{
			throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
		}
	}

	public ShapeElement(Element source, CreateMode mode = CreateMode.Default) : this()
	{
		if (mode == CreateMode.Owned)
		{
			SetOwnsAtom(true);
		}
		if (mode == CreateMode.Shared)
		{
			SetOwnsAtom(false);
		}
		AttachDocument(source.GetDocument());
	}

	// The border effect's two entries, which OpacityElement sets (SetLabel with a style name, SetScale with the
	// intensity): S (-42045496, the style key the border style element reads its S under) and I (-42070719, the
	// key the appearance characteristics read their I under and a choice field its I) (PDF border effect: S, I).
	public void SetLabel(string value)
	{
		SetStringValue(ManifestStrings.ResolveString(-42045496), value);
	}

	public void SetScale(double value)
	{
		SetDoubleValue(ManifestStrings.ResolveString(-42070719), value);
	}
}
