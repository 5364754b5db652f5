internal sealed partial class PageRenderer2
{
	internal partial struct FontSizeKey
	{
		public double Id { get { return Value; } }
	}
}
