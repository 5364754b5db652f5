// Restored for the build: the cache's three scratch fields under the names the renderers use, each the one field of
// the type the callers need: Providers = Metrics (GraphicsCanvas calls GetScreenSource/GetPrintSource, the
// MetricsProviders members), DashBuffer = PatternFilter (handed by ref to StrokeStyle.GetDashPattern(ref
// DashPatternCache)), adbd = Scratch (PageRenderer2 calls ScratchHolder's GetOrCreateState/Release on it). They
// return the fields by reference, as the callers mutate the structs in place. GetContentName = GetIdentityKey:
// DrawingRecorder hands it to PageRenderer2.WriteStream -> WriteElements, which "assumes GetIdentityKey has run"
// (the key over the buffer reader).
internal sealed partial class PdfNameCache
{
  public ref GraphicsCanvas.MetricsProviders Providers => ref Metrics;
  public ref StrokeStyle.DashPatternCache DashBuffer => ref PatternFilter;
  public ref PageRenderer2.ScratchHolder adbd => ref Scratch;
  public string GetContentName() { return GetIdentityKey(); }
  // GetIndexPrefix/GetResourcePrefix/GetShadingPrefix: the First/Second/Third keys (each handed to GetEncodedBytes ->
  // WriteBytes, which needs the string reader those three create). **Judgement** by order: DrawingRecorder, their
  // one caller, uses them in that order (its switch: Index, Resource, Shading), the cache declares the keys in that
  // order; alternatives: any other pairing (the keys' prefixes are hidden strings).
  public string GetIndexPrefix() { return GetFirstKey(); }
  public string GetResourcePrefix() { return GetSecondKey(); }
  public string GetShadingPrefix() { return GetThirdKey(); }
}
