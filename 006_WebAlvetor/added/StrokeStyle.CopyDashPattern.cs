internal partial struct StrokeStyle
{
    private double[] CopyDashPattern()
    {
        DashPatternCache cache = default(DashPatternCache);
        return this.GetDashPattern(ref cache);
    }
}
