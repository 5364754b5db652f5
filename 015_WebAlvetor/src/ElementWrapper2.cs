/// <summary>
/// Holds an element and a drawable, and takes its inner context straight from the element.
/// </summary>
internal sealed class ElementWrapper2 : vd {
    public bel inner;
    public DrawableBase context;
    public ElementWrapper2(bel element,DrawableBase drawable){ inner=element;context=drawable;}
    public override ImageSource GetInnerContext() { return inner.GetInnerContext(); }
}
