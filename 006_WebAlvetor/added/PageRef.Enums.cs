// Restored for the build: enums nested in PageRef, missing from every copy; their members are the names the code uses.
partial class PageRef
{
	internal enum TextFormat
	{
		Text = 0,
	}
}
