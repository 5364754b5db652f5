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
