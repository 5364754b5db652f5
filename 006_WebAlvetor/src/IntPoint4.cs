/// <summary>
/// Holds an integer X and Y pair. The typed Equals and both operators compare the two coordinates,
/// while Equals(object) and GetHashCode defer to the ValueType base implementations.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
internal struct IntPoint4 : System.IEquatable<IntPoint4>
{
	public int X;

	public int Y;

	public IntPoint4(int x, int y)
	{
		X = x;
		Y = y;
	}

	public override bool Equals(object obj)
	{
		return base.Equals(obj);
	}

	public override int GetHashCode()
	{
		return base.GetHashCode();
	}

	public bool Equals(IntPoint4 other)
	{
		return X.Equals(other.X) && Y.Equals(other.Y);
	}

	public static bool operator ==(IntPoint4 left, IntPoint4 right)
	{
		return left.X == right.X && left.Y == right.Y;
	}

	public static bool operator !=(IntPoint4 left, IntPoint4 right)
	{
		return left.X != right.X || !(left.Y == right.Y);
	}
}
