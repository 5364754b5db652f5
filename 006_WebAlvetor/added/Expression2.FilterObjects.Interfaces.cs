// The script's two filter objects and the native filter records share one interface view.
internal abstract partial class Expression2
{
    internal partial class ArrayObject
    {
        double IPageSettings.GetScaleY() { return GetSpread(); }

        double IAngleProvider.__n403c097cdf0d67bcec41e824() { return GetDistance(); }
    }

    internal partial class DropShadow
    {
        double IPageSettings.GetScaleY() { return GetBlur(); }

        double IAngleProvider.__n403c097cdf0d67bcec41e824() { return GetSize(); }
    }
}
