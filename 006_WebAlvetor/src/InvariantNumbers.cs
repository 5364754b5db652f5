using System;
using System.CodeDom.Compiler;
using System.Xml.Serialization;
using WebAlvetor.IG;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

/// <summary>
/// Every conversion uses the invariant number format, so results do not depend on the thread
/// culture. For example, "1.5" parses to 1.5 even under a culture whose decimal separator is a
/// comma.
/// </summary>
internal static class InvariantNumbers
{
	/// <summary>
	/// Converts a string to a number using the invariant culture.
	/// </summary>
	/// <param name="args1">String to convert.</param>
	/// <returns>New internal value.</returns>
	public static double ParseInvariant(string args1) {
		// Malformed text throws FormatException and null throws ArgumentNullException.
		return double.Parse(args1, System.Globalization.NumberFormatInfo.InvariantInfo); }
	/// <summary>
	/// Converts a value to a string using the invariant culture.
	/// </summary>
	/// <param name="args1">Value to convert.</param>
	/// <returns>Formatted string.</returns>
	public static string FormatNumber(int args1) {
		return args1.ToString(System.Globalization.NumberFormatInfo.InvariantInfo); }
	/// <summary>
	/// Converts a value to a string using the invariant culture.
	/// </summary>
	/// <param name="args1">Value to convert.</param>
	/// <returns>Formatted string.</returns>
	public static string FormatNumber(uint args1) {
		return args1.ToString(System.Globalization.NumberFormatInfo.InvariantInfo); }
	/// <summary>
	/// Converts a value to a string using the invariant culture.
	/// </summary>
	/// <param name="args1">Value to convert.</param>
	/// <returns>Formatted string.</returns>
	public static string FormatNumber(double args1) {
		return args1.ToString(ManifestStrings.ResolveString(-42217175), System.Globalization.NumberFormatInfo.InvariantInfo); }
	/// <summary>
	/// Converts a value to a string using the invariant culture.
	/// </summary>
	/// <param name="args1">Value to convert.</param>
	/// <returns>Formatted string.</returns>
	public static string FormatTriple(Color32 args1) {
		// Three FormatHexByte results are joined with no separator, in the order G, B, A.
		return FormatHexByte(args1.G) + FormatHexByte(args1.B) + FormatHexByte(args1.A); }
	/// <summary>
	/// Converts a value to a string using the invariant culture.
	/// </summary>
	/// <param name="args1">Value to convert.</param>
	/// <returns>Formatted string.</returns>
	public static string FormatPair(PointD args1) {
		// Both coordinates go through the double overload, so they share its format string, with
		// the separator between them.
		return FormatNumber(args1.X) + ManifestStrings.ResolveString(-42047742) + FormatNumber(args1.Y); }
	/// <summary>
	/// Converts a value to a string using the invariant culture.
	/// </summary>
	/// <param name="args1">Value to convert.</param>
	/// <returns>Formatted string.</returns>
	public static string FormatPair(DoublePoint args1) {
		return FormatNumber(args1.X) + ManifestStrings.ResolveString(-42047742) + FormatNumber(args1.Y); }
	/// <summary>
	/// Converts a value to a string using the invariant culture.
	/// </summary>
	/// <param name="args1">Value to convert.</param>
	/// <returns>Formatted string.</returns>
	public static string FormatHexByte(int args1) {
		// There is no range check. Any int is formatted with the same format string as the byte
		// overload.
		return args1.ToString(ManifestStrings.ResolveString(-42062511), System.Globalization.NumberFormatInfo.InvariantInfo); }
	/// <summary>
	/// Converts a value to a string using the invariant culture.
	/// </summary>
	/// <param name="args1">Value to convert.</param>
	/// <returns>Formatted string.</returns>
	public static string FormatHexByte(byte args1) {
		return args1.ToString(ManifestStrings.ResolveString(-42062511), System.Globalization.NumberFormatInfo.InvariantInfo); }
}
