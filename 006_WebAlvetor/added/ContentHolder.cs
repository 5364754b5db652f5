// Restored for the build: the colour-matrix filter record (SWF ColorMatrixFilter: 20 floats) is declared nowhere.
// RecordParser's filter list builds it for ElementKind3.ColorMatrix, fills its Content (ReadColorMatrix, a
// ColorTransform by ref) and stores it in the IDocumentHolder[] list beside the other filter records (TextureLayer,
// ColorTuning, ...), which report their kind the same way.
internal sealed class ContentHolder : IDocumentHolder {
    public ColorTransform Content;
    public ContentHolder() {
    }
    public ElementKind3 GetDocument() {
        return ElementKind3.ColorMatrix;
    }
}
