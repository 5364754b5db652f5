internal sealed partial class PdfNameCache
{
  public ref GraphicsCanvas.MetricsProviders Providers => ref Metrics;
  public ref StrokeStyle.DashPatternCache DashBuffer => ref PatternFilter;
  public ref PageRenderer2.ScratchHolder adbd => ref Scratch;
}
