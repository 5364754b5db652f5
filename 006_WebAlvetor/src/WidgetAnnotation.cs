/*
 * Annotation whose settings element is created during construction. The public constructor builds
 * it from the appearance's owning document and fills in the rectangle, name and caption, plus a
 * property holder when holderRect is given. The handle constructor wraps an existing object in a
 * new settings element.
 */
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed class WidgetAnnotation : Annotation2
{
	private SettingsElement settings;

	public WidgetAnnotation(Document2 document, XRect2 rect, XRect2 holderRect, string value)
		: base(document, ManifestStrings.ResolveString(-42370916))
	{
		// Set first because every following line reaches the settings through GetDictionary.
		this.SetDictionary(new SettingsElement(this.GetAppearance().GetOwningDocument()));
		this.GetDictionary().SetRect(new RectangleElement(ArrayAtom.FindArray(rect), this));
		this.GetDictionary().SetName(ManifestStrings.ResolveString(-42370847));
		this.GetDictionary().SetCaption(value);
		if (holderRect != null)
		{
			PropertyHolderElement holder = new PropertyHolderElement(document, holderRect, this.GetAppearance().GetOwningDocument().ObjectId);
			this.GetDictionary().SetHolder(holder.GetHolder());
		}
	}

	internal WidgetAnnotation(NativeThingHandle handle, ObjectCollection objects)
		: base(handle, objects) { this.SetDictionary(new SettingsElement(this)); }

	public SettingsElement GetDictionary()
		=> this.settings;
	private void SetDictionary(SettingsElement value)
	{
		this.settings = value;
	}
}
