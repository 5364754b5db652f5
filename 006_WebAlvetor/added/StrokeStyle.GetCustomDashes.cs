// Restored for the build: the reader beside SetCustomDashes, which the ImageGlue8/9 Pen.DashPattern getters call
// ("the custom dash pattern for the Pen"; its setter calls SetCustomDashes): the CustomDashes field that
// SetCustomDashes stores.
internal partial struct StrokeStyle
{
    public double[] GetCustomDashes()
    {
        return this.CustomDashes;
    }
}
