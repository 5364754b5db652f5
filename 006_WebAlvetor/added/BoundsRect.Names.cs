internal sealed partial class BoundsRect
{
	public bool IsBlank() { return X == 0 && Y == 0 && Width == 0 && Height == 0; }
}
