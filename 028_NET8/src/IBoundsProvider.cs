/*
 * Adds a start point, extent, bounds and a second width and height to IDimensionSource.
 */
using System.Security.Cryptography;

#pragma warning disable 1591

internal interface IBoundsProvider : IDimensionSource {
    bs GetStartPoint();
    bu GetExtent();
    double GetWidth2();
    bu GetBounds();
    double GetHeight2();
}
