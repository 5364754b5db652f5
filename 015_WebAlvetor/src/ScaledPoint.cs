/// <summary>
/// X and Y coordinates with a color; one constructor copies another point's three fields.
/// </summary>
internal struct ScaledPoint
	{
	public double X;
	public double Y;
	public ColorValue Color;

	public ScaledPoint ( double x, double y, ColorValue color )
		{
		X = x;
		Y = y;
		Color = color;
		}

	public ScaledPoint ( ScaledPoint other )
		{
		X = other.X;
		Y = other.Y;
		Color = other.Color;
		}
	}
