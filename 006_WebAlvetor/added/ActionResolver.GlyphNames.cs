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
		return IsLatinSymbolGlyphName(glyphName);
	}

	private bool IsAcceptedKey(string glyphName)
	{
		return IsLatinSymbolGlyphName(glyphName);
	}

	internal static bool IsLatinSymbolGlyphName(string glyphName)
	{
		return LatinSymbolGlyphNames.Contains(glyphName);
	}
}
