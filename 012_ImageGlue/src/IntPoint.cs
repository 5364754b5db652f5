/// <summary>
/// Mutable pair of integer X and Y coordinates held in public fields.
/// </summary>
internal struct IntPoint
{
    public int X;
    public int Y;
}
