internal abstract partial class CollectionSource<T> : ImageOutput
{
    protected CollectionSource(CodecOptions codecOptions) : base(codecOptions)
    {
    }
}
