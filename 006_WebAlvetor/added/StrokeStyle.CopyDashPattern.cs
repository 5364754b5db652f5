// Restored for the build: SetDashStyle switches a preset dash style (Dash, Dot, DashDot, DashDotDot) to Array with
// `CustomDashes = CopyDashPattern()`: the custom pattern starts as a copy of the preset the pen had. The presets are
// the ones GetDashPattern hands out (CustomDashes is null on that path, so it answers the preset); asked with a
// fresh cache it builds a new array, not one shared through a surface's cache.
internal partial struct StrokeStyle
{
    private double[] CopyDashPattern()
    {
        DashPatternCache cache = default(DashPatternCache);
        return this.GetDashPattern(ref cache);
    }
}
