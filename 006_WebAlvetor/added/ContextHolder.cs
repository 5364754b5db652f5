// Restored for the build: missing from every copy; its members follow from the callers. The viewport a scene
// element is written into: `Store`, an XRect2 (the viewport element hands it to the fit transform as one), whose
// Width and Height each viewport element sets on a new holder (the loader sets the root one from the page).
internal partial class ContextHolder
{
	public readonly XRect2 Store = new XRect2();
}
