using System;

namespace Renraro.Model.ImporterStandardItems
{
	/// <summary>
	/// Model of a read-only cell in an <see cref="IDataTable"/>.
	/// </summary>
	public class ImportDataTablePreviewCell
	{
		/// <summary>
		/// The value of the cell. Only valid are NULL, string, enum, int, long, short, byte, double, float, decimal, bool and <see cref="DateTime"/>.
		/// </summary>
		public object Value { get; }

		/// <summary>
		/// Construct a new preview of a cell.
		/// </summary>
		/// <param name="value">The value of the cell. Only valid are NULL, string, enum, int, long, short, byte, double, float, decimal, bool and <see cref="DateTime"/>.</param>
		public ImportDataTablePreviewCell(object value)
		{
			// Any object is accepted; the type list in the comments is not enforced, and an
			// unsupported type only shows as "<unknown>" in ToString.
			Value = value;
		}

		/// <summary>
		/// Returns a string that represents the current object.
		/// </summary>
		/// <returns>
		/// A string that represents the current object.
		/// </returns>
		public override string ToString()
		{
			if (Value == null) return "<null>";
			// E.g. an int 42 prints "42[i]" and a string "abc" prints "abc[s]".
			return string.Format("{0}[{1}]", Value, getTypeCodeChar(Value));
		}

		/// <summary>
		/// Get a one or two letter string, representing the type of the provided value.
		/// </summary>
		/// <param name="value">The value to analyze. If this value is not one of the supported types (see <see cref="Value"/>), "&lt;unknown&gt;" is returned.</param>
		/// <returns>One or two letter type identifier of the provided value. E.g. valid could be s, sh, i, l, etc.</returns>
		private static string getTypeCodeChar(object value)
		{
			if (value == null) return "<null>";
			var type = value.GetType();
			if (type == typeof (string)) return "s";
			// char is recognised here although it is not in the documented list of valid cell
			// types.
			if (type == typeof(char)) return "c";
			if (type == typeof(int)) return "i";
			if (type == typeof(long)) return "l";
			if (type == typeof(short)) return "sh";
			if (type == typeof(byte)) return "bt";
			if (type == typeof(double)) return "d";
			if (type == typeof(float)) return "f";
			if (type == typeof(decimal)) return "de";
			if (type == typeof(bool)) return "b";
			if (type == typeof(DateTime)) return "dt";
			// Checked after the exact type tests; any enum type gives "Enum".
			if (type.IsEnum) return "Enum";
			return "<unknown>";
		}
	}
}
