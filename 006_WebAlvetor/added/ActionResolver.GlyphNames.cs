// Restored for the build: the name predicates of the level-A Unicode-mapping check (ActionResolver.3's font rules),
// declared nowhere. The older copy's validator (030 ABCpdf8 PdfAValidator.4.cs, the Type1 font rule) is the twin of
// ValidateFileRule statement for statement: a font with the entry -42031258 or a standard font dictionary returns; then
// `encoding name as NameAtom && EncodingIsPredefined(name)` returns (here IsExemptName); then each CharSet name must
// pass GlyphNameIsLatinSymbol (here IsKnownValue), else the entry -42031258 is reported missing. This is PDF/A-1's
// rule (ISO 19005-1, 6.3.8): no ToUnicode map is needed for the predefined encodings (ISO 32000-1, 9.6.6.1:
// the three named base encodings), or for Type 1 and Type 3 fonts whose glyph names all come from the standard Latin
// character set or the Symbol font's named characters (ISO 32000-1, Annex D). The Type 3 rule (CharProcs keys:
// IsAcceptedKey) and the probe over the glyph names the native decoder enumerates from the embedded program (tbv)
// apply the same glyph-name test.
// The names are PDF names the code hides and no id of them is shown: each set holds a placeholder naming itself, as
// StringDecoder answers one naming the id; the real names are not written.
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
