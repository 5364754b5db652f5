/// <summary>
/// Exposes two fixed-point values and a flag set through ColorAdjustment: width and height are
/// HueCurve and SaturationCurve as doubles, count is LuminanceSource's pass count, and the document
/// kind is always Adjustment.
/// </summary>
internal sealed class ColorTuning : ColorAdjustment, IDocumentHolder
{
    public FixedPoint2 HueCurve;

    public FixedPoint2 SaturationCurve;

    public GroupFlags LuminanceSource;

    public ColorTuning()
    {
    }

    [System.Runtime.CompilerServices.SpecialName]
    public ElementKind3 GetDocument()
    {
        return ElementKind3.Adjustment;
    }

    double ColorAdjustment.GetWidth()
    {
        return HueCurve.ToDouble();
    }

    double ColorAdjustment.GetHeight()
    {
        return SaturationCurve.ToDouble();
    }

    int ColorAdjustment.GetCount()
    {
        return LuminanceSource.GetPassCount();
    }
}
