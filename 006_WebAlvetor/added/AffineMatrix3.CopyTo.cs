// Restored for the build: CopyTo(target) (ChartAxisMapper: `a.transform.CopyTo(i)` when the two transforms differ),
// ported from the older MatrixD.CopyTo (030_WebAlvetor/src/WebAlvetor/FlashEngine/MatrixD.cs: the six fields copied into
// the target), under this generation's field names (added/AffineMatrix3.cs header). Written by igfinal2 for the
// ChartAxisMapper.cs key (iggeom, the type's owner, stopped at 16:39; igjudge9's note NOTE-igjudge9-to-iggeom.md).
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
