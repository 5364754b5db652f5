/// <summary>
/// Int-backed destination fit kinds; no member has value 2, so Fit is 3.
/// </summary>
internal enum DestinationFit : int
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
