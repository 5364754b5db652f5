// Restored for the build: declared nowhere; RecordParser.ReadBitsJpeg2 builds it for the SWF DefineBitsJPEG2 record
// (Index, then the image data as Data), and ShapeRenderer.CreateImage dispatches that record kind to the JPEG path.
internal sealed class KindProvider2 : ImageDataSource
{
    public override ElementKind2 Kind()
    {
        return ElementKind2.DefineBitsJpeg2;
    }
}
