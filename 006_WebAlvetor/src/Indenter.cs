/*
 * Tracks a current indentation string for building nested text and places open, body and close
 * markers around it.
 */
using System.Xml.XPath;
using WebAlvetor.ImageGlue.Internal;

/// <summary>
/// A mutable struct: each copy keeps its own indent, so calls on a copy leave the original
/// unchanged.
/// </summary>
internal struct Indenter {

	public Indenter(string bullet, int width = 4) {
		indentText = string.Empty;
		// Widths outside 1..12 fall back to 4.
		indentWidth = (width > 0 && width <= 12) ? width : 4;
		Bullet = bullet;
	}

	public readonly string Bullet;
	public static Indenter Default() {
		return new Indenter("  ", 4);
	}

	/// <summary>
	/// Adds width × levels spaces; with width 4, Indent(2) from empty gives 8 spaces. Negative
	/// levels throw.
	/// </summary>
	public string Indent(int levels) {
		if (levels < 0)
			throw new CacheException(ManifestStrings.ResolveString(-42287301));
		if (levels > 0)
			indentText = indentText.PadLeft(indentText.Length + indentWidth * levels, ' ');
		return GetIndent();
	}
	/// <summary>
	/// Removes width × levels characters, or clears the indent when fewer remain; silent returns an
	/// empty string instead of the new indent.
	/// </summary>
	public string Outdent(int levels, bool silent) {
		if (levels < 0)
			throw new CacheException(ManifestStrings.ResolveString(-42287254));
		if (levels > 0) {
			if (indentText.Length >= (indentWidth * levels))
				indentText = indentText.Substring(0, indentText.Length - (indentWidth * levels));
			else
				indentText = string.Empty;
		}
		if (silent)
			return string.Empty;

		return GetIndent();
	}
	/// <summary>
	/// The returned line uses the indent from before the call; the indent grows by one level
	/// afterwards.
	/// </summary>
	public string BulletLine(int count, char marker) {
		string line = indentText + marker;
		for (int i = 0; i < count; i++) {
			line += Bullet;
		}
		Indent(1);
		return line;
	}
	public string ItemText(int count, char marker) {
		Outdent(1, false);
		string line = indentText + marker;
		for (int i = 0; i < count; i++) {
			line += Bullet;
		}
		return line;
	}
	/// <summary>
	/// Operands are evaluated left to right, so the text gets the deeper indent and the closing
	/// marker returns to the original level. With Bullet "  ", width 4 and no indent,
	/// FormatBlock("x", 1, '{', '}') yields "{      x}  ".
	/// </summary>
	public string FormatBlock(string text, int count, char openMarker, char closeMarker) {
		return BulletLine(1, openMarker) + indentText + text + ItemText(count, closeMarker);
	}
	string indentText;
	int indentWidth;
	public string GetIndent() { return indentText; }
	public int GetLevel()
	{
		return indentText.Length / indentWidth;
	}
}
