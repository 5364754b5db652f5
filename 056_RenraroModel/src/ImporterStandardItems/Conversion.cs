/*
 * Converts between the ClientNumberFormat enum and NumberFormatParams decimal/group separator
 * pairs, in both directions, so that the two are inverses for the two known formats.
 */
using System;

namespace Renraro.Model.ImporterStandardItems
{
	/// <summary>
	/// Provides means to convert strings to the correct models needed and vice versa.
	/// </summary>
	public static class Conversion
	{
		public static NumberFormatParams ConvertClientNumberFormatToNumberFormat(ClientNumberFormat? clientNumberFormat)
		{
			if (clientNumberFormat == null)
			{
				return null;
			}
			// A null input and None both give null, so the caller cannot tell the two apart.
			switch (clientNumberFormat)
			{
				case ClientNumberFormat.None:
					return null;

				case ClientNumberFormat.CommaAsDecSepDotAsGroupSep:
					return new NumberFormatParams(",", ".");

				case ClientNumberFormat.DotAsDecSepCommaAsGroupSep:
					return new NumberFormatParams(".", ",");

				// Any enum value not handled here throws rather than guessing separators.
				default:
					throw new Exception(String.Format("Unknown {0} '{1}'",
						nameof(ClientNumberFormat),
						clientNumberFormat));
			}
		}
		public static ClientNumberFormat ConvertNumberFormatToClientNumberFormat(NumberFormatParams numberFormat)
		{
			// The null-conditionals let a null argument fall through to None.
			if (numberFormat?.DecimalSeparator == "," && numberFormat?.GroupSeparator == ".")
			{
				return ClientNumberFormat.CommaAsDecSepDotAsGroupSep;
			}
			if (numberFormat?.DecimalSeparator == "." && numberFormat?.GroupSeparator == ",")
			{
				return ClientNumberFormat.DotAsDecSepCommaAsGroupSep;
			}
			// Any other pair, such as "." for both separators, maps to None, which converts back
			// to null.
			return ClientNumberFormat.None;
		}
	}
}
