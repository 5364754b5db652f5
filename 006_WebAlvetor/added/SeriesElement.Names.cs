using WebAlvetor.IG.Elements;

internal sealed partial class SeriesElement {
	internal void Add(RectangleElement value) { SetRect(value); }
}
