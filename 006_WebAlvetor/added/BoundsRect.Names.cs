internal sealed partial class BoundsRect
{
	public double m_leftDouble { get { return X; } }
	public double m_topDouble { get { return Y; } }
	public double m_rightDouble { get { return Width; } }
	public double m_bottomDouble { get { return Height; } }

	public bool IsBlank() { return X == 0 && Y == 0 && Width == 0 && Height == 0; }
}
