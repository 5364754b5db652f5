internal sealed partial class CursorState
{
	public void Scale(double value)
	{
		this.SetPosition(value);
	}

	public void Scale(double x, double y)
	{
		this.SetPosition(x, y);
	}
}
