internal sealed partial class PdfNameCache
{
  public ref GraphicsCanvas.MetricsProviders Providers => ref Metrics;
  public ref StrokeStyle.DashPatternCache DashBuffer => ref PatternFilter;
  public ref PageRenderer2.ScratchHolder adbd => ref Scratch;
  public string GetContentName() { return GetIdentityKey(); }
  // GetIndexPrefix/GetResourcePrefix/GetShadingPrefix: the First/Second/Third keys, in the order DrawingRecorder uses them.
  public string GetIndexPrefix() { return GetFirstKey(); }
  public string GetResourcePrefix() { return GetSecondKey(); }
  public string GetShadingPrefix() { return GetThirdKey(); }
}
