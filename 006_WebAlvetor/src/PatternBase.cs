/// <summary>
/// Describes an image color space: name, component count, bits per component and a kind that starts
/// as DeviceRGB. It also holds a lazily built decode array. The first GetDecodeArray call asks
/// CreateDecodeSource, which returns null here, for its colors and sets the loaded flag, so even a
/// null result is cached and never retried. Validate applies the soft mask to the given name when
/// one is set, and returns whether a mask exists. HasPatternFlag is true only when a resource
/// buffer is present and Packed.
/// </summary>
internal abstract class PatternBase : INameValidator
{
      private string spaceName;
      private int componentCount;
      private int bitsPerComponent;
      private ColorSpaceKind colorSpace;
      private PixelBuffer resources;
      private AffineTransform filter;
      private bool loaded;
      private PdfColor[] decodeBuffer;
      private PinnedBufferBinding softMask;

      internal PatternBase()
            : base()
      {
            this.SetColorSpace(ColorSpaceKind.DeviceRGB);
      }

      public string GetSpaceName() => this.spaceName;

      protected void SetSpaceName(string value) => this.spaceName = value;

      public int GetComponentCount() => this.componentCount;

      protected void SetComponentCount(int value) => this.componentCount = value;

      public int GetBitsPerComponent() => this.bitsPerComponent;

      protected void SetBitsPerComponent(int value) => this.bitsPerComponent = value;

      public virtual ColorSpaceKind GetColorSpace() => this.colorSpace;

      protected virtual void SetColorSpace(ColorSpaceKind value) => this.colorSpace = value;

      /// <summary>
      /// To force a rebuild, subclasses can clear the flag with SetLoaded(false).
      /// </summary>
      public virtual PdfColor[] GetDecodeArray()
      {
            if (!this.IsLoaded())
            {
                  PixelBuffer2 source = this.CreateDecodeSource();
                  this.SetDecodeBuffer(source == null ? null : source.GetColors());
                  this.SetLoaded(true);
            }
            return this.GetDecodeBuffer();
      }

      public virtual PixelBuffer GetResources() => this.resources;

      protected virtual void SetResources(PixelBuffer value) => this.resources = value;

      internal virtual bool HasPatternFlag()
      {
            PixelBuffer buffer = this.GetResources();
            return buffer != null && buffer.Packed;
      }

      public AffineTransform GetFilter() => this.filter;

      protected void SetFilter(AffineTransform value) => this.filter = value;

      public bool Validate(string name)
      {
            if (this.GetSoftMask() != null)
                  this.GetSoftMask().Apply(name);
            return this.GetSoftMask() != null;
      }

      /// <summary>
      /// Subclasses override this to supply decode colors; returning null leaves the decode array
      /// null.
      /// </summary>
      internal virtual PixelBuffer2 CreateDecodeSource() => null;

      protected bool IsLoaded() => this.loaded;

      protected void SetLoaded(bool value) => this.loaded = value;

      protected PdfColor[] GetDecodeBuffer() => this.decodeBuffer;

      protected void SetDecodeBuffer(PdfColor[] value) => this.decodeBuffer = value;

      internal PinnedBufferBinding GetSoftMask() => this.softMask;

      internal void SetSoftMask(PinnedBufferBinding value) => this.softMask = value;
}
