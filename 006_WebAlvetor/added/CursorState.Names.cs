// Restored for the build: ImageExportOptions.ApplyScale(a) / ApplyScale(a, b) call Settings.Scale(a) / Scale(a, b) on
// its CursorState, whose X/Y it reports as the horizontal/vertical resolution: the class's one one-value/two-value
// setter pair, SetPosition (one value sets both).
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
