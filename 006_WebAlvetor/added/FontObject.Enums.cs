partial class FontObject
{
	internal enum PatternType
	{
		Symbolic = 0,
		Nonsymbolic = 1,
	}
}
