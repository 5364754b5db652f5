// The reader beside SetCustomDashes, which the ImageGlue8/9 Pen.DashPattern getters call.
internal partial struct StrokeStyle
{
    public double[] GetCustomDashes()
    {
        return this.CustomDashes;
    }
}
