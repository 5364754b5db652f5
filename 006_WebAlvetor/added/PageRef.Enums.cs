partial class PageRef
{
	internal enum TextFormat
	{
		Text = 0,
	}
}
