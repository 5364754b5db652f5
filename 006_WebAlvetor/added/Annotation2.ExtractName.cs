// Restored for the build: ExtractName(target, end) (LinkBlock: the field name "derived from the target" when none is given;
// for a URL `end` stops before '?' or '#', else it is the target's length; null = "no usable name", and the constructor
// throws), written from its caller: the last path segment of target[0, end) after the last '/' or '\', null when empty.
// In no copy.
internal partial class Annotation2
{
	internal static string ExtractName(string target, int end)
	{
		if (target == null || end <= 0) return null;
		int start = target.LastIndexOfAny(new char[] { '/', '\\' }, end - 1) + 1;
		return start >= end ? null : target.Substring(start, end - start);
	}
}
