partial class PageRenderer2
{
	public ColorValue GetBackdrop()
	{
		return GetGraphicsMatrix();
	}

	public ColorValue GetBackgroundColor()
	{
		return GetGraphicsMatrix();
	}
}
