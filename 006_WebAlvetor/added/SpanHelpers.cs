// Restored for the build: the string-switch hash the code's decompiled `switch (SpanHelpers.ComputeFnv1aHash(x))`
// statements call (ActionResolver.IsStandardFontName, RichTextElement). It is the helper the C# compiler emits for a
// switch over strings (FNV-1a over the UTF-16 chars: offset basis 2166136261, prime 16777619, null hashing to 0),
// the hash the case labels were computed with; the name resolved to the runtime's inaccessible System.SpanHelpers.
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
