/// <summary>
/// Names four text markup styles as 0 to 3: underline, highlight, strike-out and squiggly.
/// </summary>
internal enum MarkupKind : int
{
	Underline = 0,
	Highlight = 1,
	StrikeOut = 2,
	Squiggly = 3,
}
