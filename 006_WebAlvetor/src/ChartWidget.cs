/*
 * Builds a widget resource from a rectangle and caption text, giving it a rectangle entry, an
 * action, a one-component background colour and that caption.
 */
using WebAlvetor.IG.Atoms;

internal sealed class ChartWidget : ResourceContainer {
	public ChartWidget(Document2 doc, XRect2 rect, string text) : base(doc) {
		GetResourceContext().SetRect(new RectangleElement(ArrayAtom.FindArray(rect), this));
		GetResourceContext().SetAction(new ActionElement(this));
		GetResourceContext().GetBorder().SetBackgroundColor(new double[] {0.75293});
		GetResourceContext().GetBorder().SetNormalCaption(text);
	}
	internal ChartWidget(NativeThingHandle a, ObjectCollection b) : base(a, b) {
	}
}
