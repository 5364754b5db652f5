/*
 * Adds a scale factor and an enabled flag to IGlyphLookup.
 */
#pragma warning disable 1591

internal interface IScaleSource : IGlyphLookup {
    double GetScale();
    bool IsEnabled();
}
