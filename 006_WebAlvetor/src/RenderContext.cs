/*
 * Image-source view of a measure object. Compression and alpha come from Flags, the brush is
 * Target, and the scale is Target's R component. The document kind is always None.
 */
#pragma warning disable

internal sealed class RenderContext : DualMeasureBase, IImageSource, IAngleProvider, IPageSettings, IDocumentHolder
{
    public Color32 Target;

    [System.Runtime.CompilerServices.SpecialName()]
    public override ElementKind3 GetDocument()
    {
        return ElementKind3.None;
    }

    bool IImageSource.IsCompressed()
    {
        return Flags.IsInner();
    }

    Color32 IImageSource.GetBrush()
    {
        return Target;
    }

    double IImageSource.GetScale()
    {
        return Target.R;
    }

    bool IImageSource.HasAlpha()
    {
        return !Flags.IsCompositeSource();
    }
}
