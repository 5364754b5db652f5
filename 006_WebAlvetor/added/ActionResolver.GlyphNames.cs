using System;
using System.Collections.Generic;

partial class ActionResolver
{
	private static readonly HashSet<string> PredefinedEncodingNames = new HashSet<string>(StringComparer.Ordinal) { "[token PredefinedEncodingNames]" };

	private static readonly HashSet<string> LatinSymbolGlyphNames = new HashSet<string>(StringComparer.Ordinal) { "[token LatinSymbolGlyphNames]" };

	private bool IsExemptName(string encodingName)
	{
		return PredefinedEncodingNames.Contains(encodingName);
	}

	private bool IsKnownValue(string glyphName)
	{
		return tbv(glyphName);
	}

	private bool IsAcceptedKey(string glyphName)
	{
		return tbv(glyphName);
	}

	internal static bool tbv(string glyphName)
	{
		return LatinSymbolGlyphNames.Contains(glyphName);
	}
}
