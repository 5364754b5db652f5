// Restored for the build: enums nested in FontSubset, missing from every copy; their members are the names the code uses.
partial class FontSubset
{
	internal enum MatchMode
	{
		Unicode = 0,
	}
}
