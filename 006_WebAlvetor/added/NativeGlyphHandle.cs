// Restored for the build: one point of a laid-out text run's outline (PendingFontData.GetGlyphs(), read as
// GetGlyphs()[i].GetX()/GetY() next to the run's point-type bytes by XpsDocumentWriter and ModelExporter): a value
// holding the two coordinates. The reader that fills PendingFontData from the native run (NativeReader.Read) is
// missing, so nothing makes one yet.
internal partial struct NativeGlyphHandle
{
    private double x;
    private double y;

    public NativeGlyphHandle(double x, double y)
    {
        this.x = x;
        this.y = y;
    }

    public double GetX()
    {
        return x;
    }

    public double GetY()
    {
        return y;
    }
}
