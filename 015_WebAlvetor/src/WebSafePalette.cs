/// <summary>
/// Fills a 216-entry dcx array with every combination of six levels per channel, spaced 255/5
/// apart: 0, 51, 102, 153, 204 and 255. Red is the outer loop and blue the inner, each counting
/// down, so entry 0 is (255, 255, 255) and entry 215 is (0, 0, 0).
/// </summary>
internal sealed class WebSafePalette
{
    private dcx[] colors;
    public WebSafePalette ()
    {
        SetColors (new dcx [216]);
        int levels = 6;
        int red, green, blue;
        int index = 0;
        for (red = levels - 1; red >= 0; red--)
        {
            for (green = levels - 1; green >= 0; green--)
            {
                for (blue = levels - 1; blue >= 0; blue--)
                {
                    int r = red * 255 / (levels - 1);
                    int g = green * 255 / (levels - 1);
                    int b = blue * 255 / (levels - 1);
                    GetColors () [index++] = dcx.ahul (r, g, b);
                }
            }
        }
    }
    public dcx[] GetColors ()
    {
        return colors;
    }
    private void SetColors (dcx[] value)
    {
        colors = value;
    }
}
