// Restored for the build: OperatorBase is the DefineBitsJPEG3/4 record base (FixedKindSource, ObjectKind: RecordParser's
// ReadBitsJpeg3/4 fill Index, Data and, when HasInvalidSignature() (JPEG data), the zlib-compressed alpha plane as
// Operand; SWF file format: BitmapAlphaData only for JPEG image data). ShapeRenderer takes `dataSource as OperatorBase`
// for the alpha plane of a JPEG image data source, so it is an ImageDataSource; its kind is its subclass's GetKind().
internal abstract partial class OperatorBase : ImageDataSource
{
    public CompressedStreamReader Operand;

    public override ElementKind2 Kind()
    {
        return GetKind();
    }
}
