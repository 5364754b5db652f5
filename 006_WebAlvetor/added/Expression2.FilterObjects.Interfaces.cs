// Restored for the build: the script's two filter objects and the native filter records share one interface view
// (IPageSettings: GetScaleX, GetScaleY, GetRotation, GetPageIndex, IsLandscape; IAngleProvider: the record's two
// fixed-point values, Primary then Secondary, as DualMeasureBase returns them). Each script object's constructor
// from a record copies every field through that view in the interface's order: ArrayObject reads GetScaleX, then
// `GetSpread`, GetRotation, GetPageIndex, IsLandscape, the angle from Primary, then `GetDistance`; DropShadow reads
// GetScaleX, `GetBlur`, GetRotation, GetPageIndex, IsLandscape, the angle from Primary, `GetSize`. The names in
// quotes are the objects' own getters, standing where the view has GetScaleY and the second IAngleProvider value;
// the objects implement the first IAngleProvider value as the angle in radians (declared as GetAngleRadians, a name
// the interface lacks: renamed) and leave GetScaleY and the second value unimplemented. Those two are the objects'
// getters of the same fields (the constructors' two calls renamed to the view's names).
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
