// Restored for the build: missing from every copy. Its subclasses override ImageOutput's members and pass the
// codec options to its constructor, so it is the ImageOutput of a typed image source.
internal abstract partial class CollectionSource<T> : ImageOutput
{
    protected CollectionSource(CodecOptions codecOptions) : base(codecOptions)
    {
    }
}
