internal struct ScaleInfo
{
    public bool Enabled;
    public double ScaleX;
    public double ScaleY;
    public double OffsetX;
    public double OffsetY;
}
