/*
 * Bit flags for text styling that can be combined; each style owns its own bit, so every mix gives
 * a distinct integer.
 */
#pragma warning disable 1591
#region Using directives

using System;

#endregion

[Flags]
internal enum FontStyleFlags
{
	/// <summary>
	/// Regular is zero, meaning no bit is set; for example, Bold | Underline is 1 + 4 = 5.
	/// </summary>
	Regular = 0,
	Bold = 1,
	Italic = 2,
	Underline = 4,
	Strikeout = 8,
}
