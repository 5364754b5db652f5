// Restored for the build: missing from every copy. The locator an XRect2 may be built with (`new XRect2(locator)`):
// the rect passes its changes through it (ApplyLayout -> Apply(rect)) and asks it for the earlier rect (Previous ->
// Resolve(rect)); both answer a rect, null without a locator. No locator is constructed anywhere in this code, so
// its two operations are declared for the implementations that would supply them.
internal abstract partial class ElementLocator
{
	public abstract XRect2 Resolve(XRect2 rect);
	public abstract XRect2 Apply(XRect2 rect);
}
