// Restored for the build: HtmlToPdfConverter reads a margin rect's four sides as m_topDouble/m_rightDouble/
// m_bottomDouble/m_leftDouble; BoundsRect keeps them in X/Y/Width/Height, which its constructor fills from
// (left, top, right, bottom) and its field descriptions name "The left/top/right/bottom coordinate". IsBlank()
// (judgement, written from its one caller): true when all four sides are 0, so HtmlToPdfConverter passes the margins
// on only when one is set; alternative: the negation of IsFinite ("Valid rect."), not taken because the caller tests
// `!IsBlank()` where a validity test would be called as is.
internal sealed partial class BoundsRect
{
	public double m_leftDouble { get { return X; } }
	public double m_topDouble { get { return Y; } }
	public double m_rightDouble { get { return Width; } }
	public double m_bottomDouble { get { return Height; } }

	public bool IsBlank() { return X == 0 && Y == 0 && Width == 0 && Height == 0; }
}
