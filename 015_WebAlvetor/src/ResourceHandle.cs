/// <summary>
/// Holds a FontSpec built from either an existing Codec or a name, and supplies a Codec for it,
/// creating one lazily when none was given.
/// </summary>
internal sealed class ResourceHandle : System.IDisposable
{
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal FontSpec nativeImage;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal Codec imageData;
    public ResourceHandle(Codec codec, float size, CompareOperand style, ImageOptions options)
    {
        this.nativeImage.Assign(ref codec.nativeValue, (double)size, (FontStyle2)style, (NativeGraphicsUnit)options);
        this.imageData = codec;
    }
    public ResourceHandle(string name, float size, CompareOperand style, ImageOptions options)
    {
        // This path leaves imageData null, so GetImageData builds the Codec on its first call.
        this.nativeImage.Assign(name, (double)size, (FontStyle2)style, (NativeGraphicsUnit)options);
    }
    ~ResourceHandle()
    {
        this.Dispose();
    }
    public void Dispose()
    {
        System.GC.SuppressFinalize((object)this);
    }
    /// <summary>
    /// Double-checked creation: the outer test skips the lock once set, the inner test stops a
    /// second thread building again, and the memory barrier makes the filled-in codec visible
    /// before the field is published.
    /// </summary>
    public Codec GetImageData()
    {
        if (this.imageData == null)
        {
            lock (this)
            {
                if (this.imageData == null)
                {
                    Codec codec;
                    codec = new Codec();
                    this.nativeImage.Normalize(ref codec.nativeValue);
                    codec.abfd = codec.GetDisplayName();
                    System.Threading.Thread.MemoryBarrier();
                    this.imageData = codec;
                }
            }
        }
        return this.imageData;
    }
}
