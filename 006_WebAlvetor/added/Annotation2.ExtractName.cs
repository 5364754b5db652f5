internal partial class Annotation2
{
	internal static string ExtractName(string target, int end)
	{
		if (target == null || end <= 0) return null;
		int start = target.LastIndexOfAny(new char[] { '/', '\\' }, end - 1) + 1;
		return start >= end ? null : target.Substring(start, end - start);
	}
}
