// Restored for the build (igfinal2, phase 2): TryGetFillColor(out colour) / TryGetStrokeColor(out colour), the current
// fill/stroke colour as the renderer draws it (image masks, text, path fill and stroke). Written from the callers over
// the graphics state's own readers, ColorResolver.TryGetFillColor/TryGetStrokeColor(ref ColorRequest, out Color32),
// with the request made of what this renderer holds: its page (ResolveObject's repository), its colour-pipe session
// (sessionLock, the scope Describe also receives) and a scratch array for the converted components (ResolveColor
// overwrites DefaultComponents; 32 = the component limit of ISO 32000-1 Annex C). Judgement IsGrayscale = false: the
// renderer's output is colour with alpha (Color32, RGBA image output); alternative: nothing in this class selects gray.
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
