internal static class SpanHelpers
{
	internal static uint ComputeFnv1aHash(string s)
	{
		uint hash = 0;
		if (s != null)
		{
			hash = 2166136261u;
			for (int i = 0; i < s.Length; i++)
			{
				hash = unchecked((s[i] ^ hash) * 16777619u);
			}
		}
		return hash;
	}
}
