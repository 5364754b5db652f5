// Restored for the build: XConfig (ImageGlue7) edits the extension table as Add(element), Remove(extension) and
// Clear(), the names its sibling ConfigElementCollection (the same locked ConfigurationElementCollection shape)
// gives these operations; this collection declares them as AddElement, RemoveElement(string key) and
// ClearElements, the one member of each signature. Forwarders.
internal sealed partial class ElementCollection
{
	public void Add(ExtensionElement element) { AddElement(element); }
	public void Remove(string key) { RemoveElement(key); }
	public void Clear() { ClearElements(); }
}
