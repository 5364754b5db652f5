// The current fill and stroke colour as the renderer draws them.
internal sealed partial class ChartAxisMapper
{
    private double[] colorComponents;

    private ColorResolver.ColorRequest CreateColorRequest()
    {
        if (colorComponents == null)
        {
            colorComponents = new double[32];
        }
        return new ColorResolver.ColorRequest(document, sessionLock, false, colorComponents);
    }

    private bool TryGetFillColor(out Color32 color)
    {
        ColorResolver.ColorRequest request = CreateColorRequest();
        return GetCurrentState().TryGetFillColor(ref request, out color);
    }

    private bool TryGetStrokeColor(out Color32 color)
    {
        ColorResolver.ColorRequest request = CreateColorRequest();
        return GetCurrentState().TryGetStrokeColor(ref request, out color);
    }
}
