/*
 * Creates a form field with a rectangle and two appearances supplied by application settings under
 * two state names. These are held in a dictionary inside an appearance group, and the field also
 * gets a range check carrying the settings' prefix. The initial appearance state is picked by the
 * on flag; the second constructor leaves all setup to the base class.
 */
using WebAlvetor.IG.Elements;

internal sealed class SignatureFieldElement : FormElementBase
{
	public SignatureFieldElement(Document3 document, Rectangle2 rect, bool on)
		: base(document)
	{
		GetField().SetRect(new RectangleElement(AtomList.FromRectangle(rect), this));
		DictElement<PageElement2> states = new DictElement<PageElement2>(GetField(), InitMode.Default);
		states[StringTable.GetString(1990467616)] = ApplicationHost.GetInstance().Settings.CreateOnAppearance();
		states[StringTable.GetString(1990467614)] = ApplicationHost.GetInstance().Settings.CreateOffAppearance();
		GetField().SetAppearance(new ElementGroup4(GetField(), InitMode.Default));
		GetField().GetAppearance().Add(states);
		GetField().SetRangeCheck(new RangeCheckElement(GetField(), InitMode.Default));
		GetField().GetRangeCheck().SetPrefix(ApplicationHost.GetInstance().Settings.FieldPrefix);
		// The state names match the dictionary keys set above, so the chosen state always has an
		// appearance entry.
		GetField().SetAppearanceState(on ? StringTable.GetString(1990467616) : StringTable.GetString(1990467614));
	}

	internal SignatureFieldElement(ElementContextKey key, AtomResolver2 resolver)
		: base(key, resolver)
	{
	}
}
