internal sealed partial class AffineMatrix3
{
    public void CopyTo(AffineMatrix3 target)
    {
        target.M11 = M11;
        target.M12 = M12;
        target.M21 = M21;
        target.M22 = M22;
        target.OffsetX = OffsetX;
        target.OffsetY = OffsetY;
    }
}
