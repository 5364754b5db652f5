// Restored for the build: missing from every copy; its members follow from the callers.
// The base of the JPEG bitmap characters (ContentStreamSource): an ElementBase like the lossless bitmaps
// (StyledBase): ShapeRenderer's CreateImage(ElementBase) hands it on as a StreamBase, RecordParser stores it as the
// record's ElementHolder. Its subclass overrides the element kind as Kind() (ContentStreamSource: Image) and its
// data offset as Position(); Holder (ElementHolder's kind slot) is that kind.
internal abstract partial class StreamBase : ElementBase
{
    public abstract ElementKind2 Kind();
    public abstract int Position();

    public override ElementKind2 Holder()
    {
        return Kind();
    }
}
