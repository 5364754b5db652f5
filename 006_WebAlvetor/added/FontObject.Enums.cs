// Restored for the build: enums nested in FontObject, missing from every copy; their members are the names the code uses.
partial class FontObject
{
	internal enum PatternType
	{
		Symbolic = 0,
		Nonsymbolic = 1,
	}
}
