internal sealed partial class XRect2
{
	public double ReferenceSize
	{
		get { return System.Math.Sqrt((Width * Width + Height * Height) / 2.0); }
	}
}
