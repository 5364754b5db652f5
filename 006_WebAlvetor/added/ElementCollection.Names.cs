internal sealed partial class ElementCollection
{
	public void Add(ExtensionElement element) { AddElement(element); }
	public void Remove(string key) { RemoveElement(key); }
	public void Clear() { ClearElements(); }
}
