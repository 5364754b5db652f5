/*
 * Converts numbers to and from text with the invariant culture, so output and parsing do not
 * depend on the current thread culture.
 */
using System.Globalization;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;
using Atom = WebAlvetor.IG.Atoms.Atom;

internal static class NumberText
{
	public static double ParseDouble( string a )
	{
		// Throws FormatException for text that is not a number and ArgumentNullException for null.
		return double.Parse(a, NumberFormatInfo.InvariantInfo);
	}
	public static string FormatNumber( int a )
	{
		return a.ToString(NumberFormatInfo.InvariantInfo);
	}
	public static string FormatNumber( uint a )
	{
		return a.ToString(NumberFormatInfo.InvariantInfo);
	}
	public static string FormatNumber( double a )
	{
		return a.ToString(StringTable.GetString(1990279175), NumberFormatInfo.InvariantInfo);
	}
	/// <summary>
	/// Joins red, green and blue in that order, with no separator between them.
	/// </summary>
	public static string FormatTriplet( ColorValue2 a )
	{
		return FormatHex( a.Red ) + FormatHex( a.Green ) + FormatHex( a.Blue );
	}
	/// <summary>
	/// X and Y are joined by a single separator string from the table.
	/// </summary>
	public static string FormatPair( Point2D a )
	{
		return FormatNumber( a.X ) + StringTable.GetString(1990522412) + FormatNumber( a.Y );
	}
	public static string FormatPair( PointD a )
	{
		return FormatNumber( a.X ) + StringTable.GetString(1990522412) + FormatNumber( a.Y );
	}
	public static string FormatHex( int a )
	{
		return a.ToString(StringTable.GetString(1990507647), NumberFormatInfo.InvariantInfo);
	}
	public static string FormatHex( byte a )
	{
		return a.ToString(StringTable.GetString(1990507647), NumberFormatInfo.InvariantInfo);
	}
}
