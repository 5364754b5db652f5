using WebAlvetor.IG.Atoms;

/// <summary>
/// An annotation that places a rectangle on a document page.
/// </summary>
internal sealed class PageImage : Annotation3
{
    private BooleanChildElement contentNode;

    /// <summary>
    /// Initializes a new instance of the <see cref="PageImage"/> class for the given bounds.
    /// </summary>
    /// <param name="sty">The document.</param>
    /// <param name="bounds">The rectangle of the annotation.</param>
    /// <param name="styleIndex">The style index, or 0 for none.</param>
    public PageImage(Document3 sty, Rectangle2 bounds, int styleIndex)
      : base(sty, StringTable.adwg(1990456452))
    {
        // The content node is made on the parent context of the atom state, then filled with the
        // bounds, optional style and flag.
        SetContentNode(new BooleanChildElement(GetAtomState().algq()));
        GetContentNode().spw(new RectangleElement((Atom)AtomList.jxz(bounds), (ParseContext)this));
        // A style index of 0 means no style entry.
        GetContentNode().hkv(styleIndex != 0 ? new Annotation(amul[styleIndex]) : null);
        GetContentNode().SetFlag(new bool?(true));
    }

    /// <summary>
    /// Loading from a key creates an empty content node so the getter never returns null.
    /// </summary>
    internal PageImage(ElementContextKey key, AtomResolver2 resolver) : base(key, resolver) { SetContentNode(new BooleanChildElement((ParseContext)this)); }

    /// <summary>
    /// Gets the content node of the annotation.
    /// </summary>
    public BooleanChildElement GetContentNode() { return this.contentNode; }
    private void SetContentNode(BooleanChildElement value) { this.contentNode = value; }
}
