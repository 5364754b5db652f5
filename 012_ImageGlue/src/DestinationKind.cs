/// <summary>
/// Destination fit types by integer code; code 2 is not used.
/// </summary>
internal enum DestinationKind : int
{
    None = 0,
    XYZ = 1,
    Fit = 3,
    FitH = 4,
    FitV = 5,
    FitR = 6,
    FitB = 7,
    FitBH = 8,
    FitBV = 9
}
