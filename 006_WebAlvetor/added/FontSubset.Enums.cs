partial class FontSubset
{
	internal enum MatchMode
	{
		Unicode = 0,
	}
}
