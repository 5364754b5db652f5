/*
 * Wraps a double as PDF data, turning it into a NumAtom or into invariant-culture text.
 */
namespace WebAlvetor.FlashEngine {

	using System;
	using System.Globalization;

	internal sealed class PdfNumber : PdfData {
		private double _number;

		public PdfNumber(double number) {
			_number = number;
		}

		public override Atom ToAtom() {
			return new NumAtom(_number);
		}

		public override string ToString() {
			return ToString(_number);
		}

		/// <summary>
		/// Gets the number value.
		/// </summary>
		public double Value {
			get { return _number; }
		}

		public static string ToString(double v) {
			// A PDF file has no form for NaN or infinity, so these values are written as 0.
			if (double.IsNaN(v) || double.IsInfinity(v)) {
				return "0";
			}
			NumberFormatInfo invariantInfo = NumberFormatInfo.InvariantInfo;
			double integer = Math.Truncate(v);
			// A value within 5e-7 of its truncated integer is written as that integer; e.g.
			// 3.0000002 gives "3".
			if ((v - integer < 5e-7) && (v - integer > -5e-7)) {
				return integer.ToString("F0", invariantInfo);
			}
			string result = v.ToString("F9", invariantInfo).TrimEnd(new char[] { '0' });
			string decimalSeparator = invariantInfo.NumberDecimalSeparator;
			// Trimming zeros can leave a bare separator; e.g. 2.9999999999 rounds to
			// "3.000000000", trims to "3." and returns "3".
			if (!result.EndsWith(decimalSeparator, StringComparison.Ordinal)) {
				return result;
			}
			return result.Substring(0, result.Length - decimalSeparator.Length);
		}
	}
}
