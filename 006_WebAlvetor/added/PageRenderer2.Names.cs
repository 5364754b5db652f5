// Restored for the build: the ImageGlue8/9 Image.Backdrop properties read the canvas colour as GetBackgroundColor()
// (ImageGlue8) / GetBackdrop() (ImageGlue9) and write it with SetGraphicsMatrix(ColorValue) in the same property;
// the getter beside that setter is GetGraphicsMatrix() (the one ColorValue field, graphicsMatrix).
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
