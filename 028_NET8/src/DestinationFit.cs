/*
 * Names destination fit modes with explicit numbers; the values skip 2.
 */
#pragma warning disable 1591

internal enum DestinationFit
{
    None = 0,
    XYZ = 1,
    Fit = 3,
    FitH = 4,
    FitV = 5,
    FitR = 6,
    FitB = 7,
    FitBH = 8,
    FitBV = 9,
}
