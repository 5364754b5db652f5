internal sealed class KindProvider2 : ImageDataSource
{
    public override ElementKind2 Kind()
    {
        return ElementKind2.DefineBitsJpeg2;
    }
}
