/*
 * Combines IPageDimensions and dbz and adds a width and a height as doubles.
 */
#pragma warning disable 1591

internal interface IDimensionSource : IPageDimensions, dbz {
    double GetWidth();
    double GetHeight();
}
