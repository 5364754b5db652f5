/*
 * Builds a two-state resource container inside a document. The public constructor sets a
 * rectangle, a default action, a one-element border colour of 0 and background of 1, and a
 * subtitle. It also builds an appearance dictionary whose onName and fixed off-name entries come
 * from the root handle's form fields. The handle constructor only wraps an existing object.
 */
using WebAlvetor.IG.Elements;

internal sealed class DictionaryElementHolder : ResourceContainer
{
	public DictionaryElementHolder(Document2 document, XRect2 rect, string onName, bool isOn) : base(document)
	{
		GetResourceContext().SetRect(new RectangleElement(ArrayAtom.FindArray(rect), this));
		GetResourceContext().SetAction(new ActionElement(GetResourceContext(), CreateMode.Default));
		GetResourceContext().GetBorder().SetBorderColor(new double[1]);
		GetResourceContext().GetBorder().SetBackgroundColor(new double[] { 1d });
		// The subtitle is onName when isOn is set, and otherwise the same fixed name that keys the
		// off appearance below.
		GetResourceContext().SetSubtitle(isOn ? onName : ManifestStrings.ResolveString(-42028752));
		DictElement<AppearanceStream> appearances = new DictElement<AppearanceStream>(GetResourceContext(), CreateMode.Default);
		appearances[onName] = ObjectSoup.GetRootHandle().FormFields.GetOnAppearance();
		appearances[ManifestStrings.ResolveString(-42028752)] = ObjectSoup.GetRootHandle().FormFields.GetOffAppearance();
		GetResourceContext().SetSequence(new SequenceElement2(GetResourceContext(), CreateMode.Default));
		GetResourceContext().GetTable().SetNormal(appearances);
	}

	internal DictionaryElementHolder(NativeThingHandle handle, ObjectCollection collection) : base(handle, collection)
	{
	}
}
