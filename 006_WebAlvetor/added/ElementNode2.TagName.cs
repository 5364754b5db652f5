// Restored for the build: six ElementNode2 subclasses (DashedStrokeElement, RoundedRectangle, EllipseElement2,
// ImageSourcePlugin, DelegatingTagRenderer, GroupElement18) set `TagName` to their element's constant name in their
// constructors; ElementNode2 keeps that name in its one string field that is never assigned, OverrideKey, the key
// ResolveAttribute looks the processing-instruction overrides up by ("by this element's OverrideKey together with the
// value of one more attribute"): a protected property over that field.
internal abstract partial class ElementNode2
{
    protected string TagName
    {
        get { return OverrideKey; }
        set { OverrideKey = value; }
    }
}
