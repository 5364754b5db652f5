internal sealed class ContentHolder : IDocumentHolder {
    public ColorTransform Content;
    public ContentHolder() {
    }
    public ElementKind3 GetDocument() {
        return ElementKind3.ColorMatrix;
    }
}
