internal sealed partial class TextureLayer : IDocumentHolder {
    public float OffsetX;
    public float OffsetY;
    public float[,] Transform;
    public Color32 Color;
    public RenderFlags2 Mode;
    public TextureLayer() {
    }
    /// <summary>
    /// Returns the constant Texture kind; none of the layer's fields affect the result.
    /// </summary>
    public ElementKind3 GetDocument() {
        return ElementKind3.Texture;
    }
}
