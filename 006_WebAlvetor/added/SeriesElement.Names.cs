// SeriesElement.Add(RectangleElement) (ChildContainerElement: "starts with one rectangle made from the given bounds",
// right after the annotation is made). Judgement: the annotation's Rect (PageElement2.SetRect), because the statement is
// the twin of EmbeddedFileElement's `GetContentRoot().SetBounds(new RectangleElement(ArrayAtom.FindArray(rect), this))`
// (SetBounds = Rect) and of AtomElement's ValueListElement2.Add (= Rect), and the value is the caller's bounds, while
// the class's own RectangleElement entry is RD (-42074090: the four margins between Rect and the drawn shape, not a
// bounds rectangle); alternative: RD.
using WebAlvetor.IG.Elements;

internal sealed partial class SeriesElement {
	internal void Add(RectangleElement value) { SetRect(value); }
}
