// Restored for the build: ExportSettings4 writes an image element's entry text as `element.Text`, beside its
// `element.Bounds.RectText`; ElementDescriptor's one string is Name (set from the constructor's name).
internal sealed partial class ElementDescriptor
{
	public string Text { get { return Name; } }
}
