/// <summary>
/// Mutable pair of integer X and Y coordinates held as public fields.
/// </summary>
internal struct IntPoint7
{
	public int X;
	public int Y;
}
