/*
 * Link annotation that keeps its data in a LevelElement. The public constructor builds that
 * element from the document's parse context and sets its rectangle from rect. The internal
 * key-and-resolver constructor sets no rectangle.
 */
using WebAlvetor.IG.Atoms;

internal sealed class LinkAnnotation : Annotation3 {
    private LevelElement annotation;
    public LinkAnnotation(Document3 document, Rectangle2 rect) : base(document, StringTable.Get(1990459349)) {
        SetAnnotation(new LevelElement(GetAtomState().GetParseContext()));
        GetAnnotation().SetRectangle(new RectangleElement((WebAlvetor.IG.Atoms.Atom)AtomList.FromRectangle(rect), (ParseContext)this));
    }
    internal LinkAnnotation(ElementContextKey key, AtomResolver2 resolver) : base(key, resolver) {
        SetAnnotation(new LevelElement((ParseContext)this));
    }
    public LevelElement GetAnnotation() {
        return annotation;
    }
    private void SetAnnotation(LevelElement value) {
        annotation = value;
    }
}
