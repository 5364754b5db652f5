/*
 * Static helpers that parse and format setting text with invariant culture. They split on comma,
 * colon, equals or space, turn regex matches into key-value pairs or fit modes, and read number
 * lists, integers with hex or float markers, bit depths and scale keywords. List parsers return an
 * empty array on any bad item, while single-value parsers throw.
 */
using System;
using System.IO;
using System.Globalization;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text.RegularExpressions;
using System.Xml.Xsl;

using WebAlvetor.ImageGlue;
using WebAlvetor.ImageGlue.Internal;

internal  static partial class ValueParser2
{
  /// <summary>
  /// Example: "a=1, b:2" splits into "a", "1", "b", "2" once empty entries are dropped.
  /// </summary>
  static public readonly char [] SplitDelimiters = new char[] { ',', ':', '=', ' ' } ;
  public static  System.Globalization.NumberFormatInfo InvariantNumberFormat()
  {
    return  System.Globalization.NumberFormatInfo.InvariantInfo ;
  }
  public static  string [] SplitTokens( string text )
  {
    return  SplitTokens( text, SplitDelimiters ) ;
  }
  public static  string [] SplitTokens( string text, char [] delimiters )
  {
    return  text.Split( delimiters, System.StringSplitOptions.RemoveEmptyEntries ) ;
  }
  public static  System.Text.RegularExpressions.MatchCollection FindMatches( string text )
  {
    // A new regex is built on every call, matching case-insensitively and independent of culture.
    System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex( StringTable.adwg( 1990432269 ), System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.CultureInvariant ) ;
    return  regex.Matches( text ) ;
  }
  public static  string [] ParseKeyValuePair( System.Text.RegularExpressions.Match match )
  {
    // Both named groups are read, and each value is trimmed of spaces and single quotes, so " 'x'
    // " becomes "x".
    if ( match.Success && match.Groups[StringTable.adwg( 1990514732 )] != null && match.Groups[StringTable.adwg( 1990646532 )] != null )
      return  new string[] { match.Groups[StringTable.adwg( 1990514732 )].Value.Trim( new char[] { ' ', '\'' } ), match.Groups[StringTable.adwg( 1990646532 )].Value.Trim( new char[] { ' ', '\'' } ) } ;
    throw  WebAlvetor.ImageGlue.Internal.IGException.Create( string.Format( StringTable.adwg( 1990432348 ), match.Value ) ) ;
  }
  public static  ValueParser2.FitMode ParseFitMode( System.Text.RegularExpressions.Match match )
  {
    if ( match.Success && match.Groups[StringTable.adwg( 1990432371 )] != null )
    {
      // After trimming, the mode must equal one of three strings exactly, including case; anything
      // else falls through to the exception.
      string mode = match.Groups[StringTable.adwg( 1990432371 )].Value.Trim() ;
      if ( mode == StringTable.adwg( 1990432389 ) )
        return  ValueParser2.FitMode.Meet ;
      if ( mode == StringTable.adwg( 1990520710 ) )
        return  ValueParser2.FitMode.None ;
      if ( mode == StringTable.adwg( 1990432398 ) )
        return  ValueParser2.FitMode.Slice ;
    }
    throw  WebAlvetor.ImageGlue.Internal.IGException.Create( string.Format( StringTable.adwg( 1990432348 ), match.Value ) ) ;
  }
  public static  double [] ParseDoubles( string text )
  {
    return  ParseDoubles( text, SplitDelimiters ) ;
  }
  public static  double [] ParseDoubles( string text, char [] delimiters )
  {
    string [] parts ;
    // As in SplitTokens, empty entries are dropped, so runs of delimiters such as ", " yield no
    // empty parts.
    if ( (parts = text.Split( delimiters, System.StringSplitOptions.RemoveEmptyEntries )) != null )
    {
      // Any part that fails to parse makes the whole result empty, not partial: "1,x,3" gives an
      // array of length 0.
      try
      {
        double [] values = new double[parts.Length] ;
        int index = 0 ;
        foreach ( string part in parts )
          values[index++] = ParseDouble( part ) ;
        return  values ;
      }
      catch
      {
      }
    }
    return  new double[0] ;
  }
  public static  int [] ParseInts( string text )
  {
    return  ParseInts( text, SplitDelimiters ) ;
  }
  public static  int [] ParseInts( string text, char [] delimiters )
  {
    string [] parts ;
    // Empty entries are dropped, as in ParseDoubles, so no empty part reaches ParseInt.
    if ( (parts = text.Split( delimiters, System.StringSplitOptions.RemoveEmptyEntries )) != null )
    {
      try
      {
        int [] values = new int[parts.Length] ;
        int index = 0 ;
        foreach ( string part in parts )
          values[index++] = ParseInt( part ) ;
        return  values ;
      }
      catch
      {
      }
    }
    return  new int[0] ;
  }
  /// <summary>
  /// bool.Parse accepts "true" or "false" in any case, with surrounding spaces, and throws
  /// otherwise.
  /// </summary>
  public static  bool ParseBool( string text )
  {
    return  bool.Parse( text ) ;
  }
  public static  nint ParseHandle( string text )
  {
    nint handle ;
    NumberParser.gee( text, 0, text.Length, out handle ) ;
    return  handle ;
  }
  public static  string FormatHandle( nint handle )
  {
    return  NumberParser.geb( handle ) ;
  }
  public static  int ParseInt( string text )
  {
    int result = 0 ;
    // Null or empty text gives 0 rather than an exception.
    if ( null == text || 0 == text.Length )
      return  result ;
    bool isHex = false ;
    bool isFloat = false ;
    // The three hex markers are tried in order. Only the first one found is removed, wherever it
    // appears, and the rest is parsed as hex.
    if ( text.Contains( StringTable.adwg( 1990447769 ) ) )
    {
      isHex = true ;
      text = text.Replace( StringTable.adwg( 1990447769 ), string.Empty ) ;
    }
    else
    {
      if ( text.Contains( StringTable.adwg( 1990432407 ) ) )
      {
        isHex = true ;
        text = text.Replace( StringTable.adwg( 1990432407 ), string.Empty ) ;
      }
      else
      {
        if ( text.Contains( StringTable.adwg( 1990523648 ) ) )
        {
          isHex = true ;
          text = text.Replace( StringTable.adwg( 1990523648 ), string.Empty ) ;
        }
        else
        {
          if ( text.Contains( StringTable.adwg( 1990520751 ) ) )
            text = text.Remove( 0, text.IndexOf( 'd' ) + 1 ) ;
          else
            if ( text.Contains( StringTable.adwg( 1990523426 ) ) )
            isFloat = true ;
        }
      }
    }
    // Float style lets int.Parse accept an exponent, so "1e3" gives 1000. The plain branch accepts
    // only an optional sign and digits, and every branch throws on bad text.
    if ( isHex )
      result = int.Parse( text, System.Globalization.NumberStyles.HexNumber, System.Globalization.NumberFormatInfo.InvariantInfo ) ;
    else
      if ( isFloat )
      result = int.Parse( text, System.Globalization.NumberStyles.Float, System.Globalization.NumberFormatInfo.InvariantInfo ) ;
    else
      result = int.Parse( text, System.Globalization.NumberFormatInfo.InvariantInfo ) ;
    return  result ;
  }
  public static  double ParseDouble( string text )
  {
    // Invariant culture means "1.5" parses the same under every current culture.
    return  double.Parse( text, System.Globalization.NumberFormatInfo.InvariantInfo ) ;
  }
  public static  string FormatRounded( double value )
  {
    // Rounds to three decimals and prints with a dot separator: 1.23456 becomes "1.235".
    return  System.Math.Round( value, 3 ).ToString( InvariantNumberFormat() ) ;
  }
  /// <summary>
  /// Two keywords map directly to 32 and 16; any other text is a colour count.
  /// </summary>
  public static  int BitDepthOf( string text )
  {
    if ( MiscUtil.EqualsIgnoreCase( text, StringTable.adwg( 1990432408 ) ) )
      return  32 ;
    if ( MiscUtil.EqualsIgnoreCase( text, StringTable.adwg( 1990432431 ) ) )
      return  16 ;
    int colors = ParseInt( text ) ;
    if ( colors > 65535 )
      return  32 ;
    if ( colors > 256 )
      return  16 ;
    // The logarithm is truncated: 256 gives 8 and 100 gives 6 (log2 100 ≈ 6.64). A count of 1, 0
    // or a negative number gives a log that is not positive, so the result is 1.
    double bits = System.Math.Log( colors, 2 ) ;
    if ( bits > 0 )
      return  ( int ) bits ;
    return  1 ;
  }
  /// <summary>
  /// Depths above 16 and from 9 to 16 map to the two keywords that BitDepthOf reads. Lower depths
  /// print 2^depth, so 8 gives "256" and 0 gives "1".
  /// </summary>
  public static  string FormatBitDepth( int depth )
  {
    if ( depth > 16 )
      return  StringTable.adwg( 1990432408 ) ;
    if ( depth > 8 )
      return  StringTable.adwg( 1990432431 ) ;
    return  ( 1 << depth ).ToString() ;
  }
  /// <summary>
  /// Seven keywords map to fixed percentages, two of them to 50; other text must be a number or
  /// ParseDouble throws.
  /// </summary>
  public static  double ParseScale( string text )
  {
    if ( MiscUtil.EqualsIgnoreCase( text, StringTable.adwg( 1990432447 ) ) )
      return  100 ;
    if ( MiscUtil.EqualsIgnoreCase( text, StringTable.adwg( 1990514940 ) ) )
      return  99.9 ;
    if ( MiscUtil.EqualsIgnoreCase( text, StringTable.adwg( 1990327021 ) ) )
      return  75 ;
    if ( MiscUtil.EqualsIgnoreCase( text, StringTable.adwg( 1990518097 ) ) )
      return  50 ;
    if ( MiscUtil.EqualsIgnoreCase( text, StringTable.adwg( 1990283064 ) ) )
      return  50 ;
    if ( MiscUtil.EqualsIgnoreCase( text, StringTable.adwg( 1990432462 ) ) )
      return  25 ;
    if ( MiscUtil.EqualsIgnoreCase( text, StringTable.adwg( 1990516486 ) ) )
      return  0 ;
    return  ParseDouble( text ) ;
  }
  /// <summary>
  /// Returns the index of the first case-insensitive match, so with duplicate options the earliest
  /// one wins; no match gives -1.
  /// </summary>
  internal static  int IndexOfOption( string text, string [] options )
  {
    for ( int i = 0; i < options.Length; i++ )
    {
      if ( MiscUtil.EqualsIgnoreCase( text, options[i] ) )
        return  i ;
    }
    return  -1 ;
  }
}
