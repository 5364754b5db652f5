/*
 * Holds an element, fixed at construction, with text and index that callers may change; they start
 * as an empty string and -1.
 */
using WebAlvetor.IG.Elements;

internal sealed class ElementState
{
    private WebAlvetor.IG.Elements.Element element;
    private string text;
    private int index;
    public ElementState(WebAlvetor.IG.Elements.Element lhdUnit) {
        SetElement(lhdUnit);
        SetText(string.Empty);
        // Index stays -1 until SetIndex is first called.
        SetIndex(-1);
    }
    public WebAlvetor.IG.Elements.Element GetElement() { return this.element!; }
    private void SetElement(WebAlvetor.IG.Elements.Element value) { this.element = value!; }
    public string GetText() { return this.text!; }
    public void SetText(string value) { this.text = value!; }
    public int GetIndex() { return this.index; }
    public void SetIndex(int value) { this.index = value; }
}
