// Restored for the build: the placement ChartHost.ImportFrame hands ChartRenderState.RenderSeries by ref, declared in no
// copy; the fields its caller sets. Its twin is MarginSet (RenderCache.Render: IsVisible, then the scale Left/Top and
// the offset Right/Bottom applied to the placement matrix), here Enabled, ScaleX/ScaleY and OffsetX/OffsetY.
internal struct ScaleInfo
{
    public bool Enabled;
    public double ScaleX;
    public double ScaleY;
    public double OffsetX;
    public double OffsetY;
}
