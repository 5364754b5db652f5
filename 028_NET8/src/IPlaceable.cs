/*
 * Adds support check, offset and angle to the inherited page dimensions.
 */
#pragma warning disable 1591

internal interface IPlaceable : IPageDimensions, dbz
{
    bool IsSupported();
    bu GetOffset();
    double GetAngle();
}
