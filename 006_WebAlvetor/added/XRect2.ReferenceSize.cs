// Restored for the build: XRect2.ReferenceSize, missing from every copy; a scene element resolves its percentage
// lengths that are neither horizontal nor vertical against it (ContextHolder.Store): the CSS/SVG viewport
// reference, the normalized diagonal sqrt((width² + height²) / 2).
internal sealed partial class XRect2
{
	public double ReferenceSize
	{
		get { return System.Math.Sqrt((Width * Width + Height * Height) / 2.0); }
	}
}
