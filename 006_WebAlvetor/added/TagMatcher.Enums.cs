// Restored for the build: enums nested in TagMatcher, missing from every copy; their members are the names the code uses.
partial class TagMatcher
{
	internal enum TagMode
	{
		StructElem = 0,
		Geo = 1,
		Outlines = 2,
		Pages = 3,
		StructTreeRoot = 4,
	}
}
