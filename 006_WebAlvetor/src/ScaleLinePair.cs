/*
 * Measure that stores two Color32 values and exposes them through explicit IPageSource members:
 * startPoint as resources and its R component as crop width, endPoint as annotations and its R as
 * crop height; GetDocument reports ElementKind3.LinePair.
 */
using WebAlvetor.ImageGlue;
using WebAlvetor.IG;

sealed class ScaleLinePair : DualMeasureBase, IPageSource, IAngleProvider, IPageSettings, IDocumentHolder
{
    public Color32 startPoint;

    public Color32 endPoint;

    public ScaleLinePair()
    {
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override ElementKind3 GetDocument()
    {
        return ElementKind3.LinePair;
    }

    BlendMode4 IPageSource.GetContentStream()
    {
        return Flags.GetMode();
    }

    Color32 IPageSource.GetResources()
    {
        return this.startPoint;
    }

    double IPageSource.GetCropWidth()
    {
        return this.startPoint.R;
    }

    Color32 IPageSource.GetAnnotations()
    {
        return this.endPoint;
    }

    double IPageSource.GetCropHeight()
    {
        return this.endPoint.R;
    }
}
