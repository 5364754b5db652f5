// OperatorBase is the DefineBitsJPEG3/4 record base.
internal abstract partial class OperatorBase : ImageDataSource
{
    public CompressedStreamReader Operand;

    public override ElementKind2 Kind()
    {
        return GetKind();
    }
}
