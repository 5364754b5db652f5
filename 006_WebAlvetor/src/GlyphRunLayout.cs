/*
 * Lays out a glyph run. It resolves a font snapshot and a layout entry from an image map by the
 * shading's color-space name, builds a transform from the snapshot's pixel buffer plus a caller
 * matrix, and derives advance, baseline, bounds and per-glyph positions. Glyph widths come from
 * two weight arrays in hundredths, and positions are multiplied by a scale computed on first use.
 * All lookups and the bounds are done during construction; the getters afterwards only read that
 * state or the snapshot.
 */
using System;

#nullable disable
internal sealed class GlyphRunLayout<T0, T1> : IDisposable where T0 : PdfImageSupport.ICodec<T0, T1>, new()
{
  private ShadingInfo shading;
  private ImageMapWriter<T0, T1> imageMap;
  private SnapshotReference snapshot;
  private TimedEntry<T0, T1> entry;
  private AffineMatrix3 matrix;
  private Bounds3 bounds;
  private double baseline;
  private double advance;
  private double scale;

  public GlyphRunLayout(ShadingInfo a, ImageMapWriter<T0, T1> b, AffineMatrix3 e)
  {
    this.shading = a;
    this.imageMap = b;
    // The entry must be a SnapshotReference; a missing entry and an entry of another type both
    // give null and throw.
    this.snapshot = this.imageMap.FindEntry(this.shading.GetColorSpaceName()) as SnapshotReference;
    if (this.snapshot == null)
      throw new InvalidOperationException(ManifestStrings.ResolveString(-42293367));
    this.entry = this.imageMap.FindElement(this.shading.GetColorSpaceName());
    if (this.entry == null)
      throw new InvalidOperationException(ManifestStrings.ResolveString(-42293254));
    this.matrix = new AffineMatrix3(this.snapshot.GetSnapshot().GetPixelBuffer().NativeMatrix, this.snapshot.GetSnapshot().GetPixelBuffer());
    // The caller's matrix is appended after the pixel buffer's native one, and Initialize must
    // come last because it reads the final matrix.
    this.matrix.Append(e);
    this.Initialize();
  }

  public void Dispose()
  {
  }

  /// <summary>
  /// Advance is the sum of each A weight minus the B weight at the same index (B may be null or
  /// shorter), divided by 100; A = [50, 60] and B = [10] give (50 - 10 + 60) / 100 = 1.0.
  /// </summary>
  private void ComputeAdvance()
  {
    double[] weightsB = this.snapshot.GetSnapshot().GetWeightsB();
    this.advance = 0.0;
    for (int index = 0; index < this.GetGlyphCount(); ++index)
    {
      if (weightsB != null && index < weightsB.Length)
        this.advance -= weightsB[index];
      this.advance += this.snapshot.GetSnapshot().GetWeightsA()[index];
    }
    this.advance /= 100.0;
  }

  private void Initialize()
  {
    this.ComputeAdvance();
    this.baseline = matrix.OffsetY;
    this.matrix.GetBounds(0.0, this.GetLayout().GetXMax(), this.advance, this.GetLayout().GetYMin() - this.GetLayout().GetXMax(), out this.bounds.X, out this.bounds.Y, out this.bounds.Width, out this.bounds.Height);
  }

  public int GetGlyphCount() => this.snapshot.GetSnapshot().GetWeightsA().Length;

  public string GetFontName() => this.snapshot.GetSnapshot().GetName();

  /// <summary>
  /// Index -1 is allowed and contributes no A weight; any other out-of-range index throws. The
  /// result is A[a] minus B[a+1], divided by 100, minus coefficient a, times scale; for a = -1 it
  /// is -B[0] / 100 * scale.
  /// </summary>
  public double GetGlyphX(int a)
  {
    double num1 = 0.0;
    if (a >= 0 && a < this.GetGlyphCount())
      num1 += this.snapshot.GetSnapshot().GetWeightsA()[a];
    else if (a != -1)
      throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42293290));
    double[] weightsB = this.snapshot.GetSnapshot().GetWeightsB();
    if (weightsB != null && a + 1 < weightsB.Length)
      num1 -= weightsB[a + 1];
    double num2 = num1 / 100.0;
    if (a >= 0)
      num2 -= this.shading.GetCoefficients()[a];
    return num2 * this.GetScale();
  }

  /// <summary>
  /// Sums A[i] - B[i+1] over every glyph before a, divides by 100, adds coefficient a and scales;
  /// for a = 0 the loop is empty and the result is coefficient 0 times scale.
  /// </summary>
  public double GetGlyphEnd(int a)
  {
    if (a < 0 || a >= this.GetGlyphCount())
      throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42294227));
    double num1 = 0.0;
    double[] weightsB = this.snapshot.GetSnapshot().GetWeightsB();
    for (int index = 0; index < a; ++index)
    {
      num1 += this.snapshot.GetSnapshot().GetWeightsA()[index];
      if (weightsB != null && index + 1 < weightsB.Length)
        num1 -= weightsB[index + 1];
    }
    return (num1 / 100.0 + this.shading.GetCoefficients()[a]) * this.GetScale();
  }

  /// <summary>
  /// Zero marks the cached scale as unset, so a computed scale of zero or less is recomputed on
  /// every call. Brightness above 1 is used as the scale; otherwise the matrix's Y scale is used.
  /// </summary>
  public double GetScale()
  {
    if (this.scale > 0.0)
      return this.scale;
    this.scale = (double) this.snapshot.GetSnapshot().GetBrightness() <= 1.0 ? (double) this.matrix.GetScaleY() : (double) this.snapshot.GetSnapshot().GetBrightness();
    return this.scale;
  }

  internal bool IsBoldRun() => this.snapshot.GetSnapshot().HasMask();

  internal bool IsItalicRun() => this.snapshot.GetSnapshot().HasInvert();

  internal bool IsUnderlineRun() => this.snapshot.GetSnapshot().IsNone();

  public double GetWidth() => this.GetLayout().GetCapHeight() * this.GetScale();

  public double GetLeft() => this.bounds.X;

  public double GetRight() => this.bounds.X + this.bounds.Width;

  public double GetTop() => this.bounds.Y;

  public double GetBottom() => this.bounds.Y + this.bounds.Height;

  public double GetBaseline() => this.baseline;

  public FontDescriptor GetLayout() => this.entry.GetLabelText();

  public uint GetVersion() => this.snapshot.GetSnapshotId();

  public TimedEntry<T0, T1> GetLayoutCache() => this.entry;

  public ShadingInfo GetContext() => this.shading;

  public ImageOptions GetFontData() => this.snapshot.GetSnapshot();

  public AffineMatrix3 GetMetrics() => this.matrix;
}
