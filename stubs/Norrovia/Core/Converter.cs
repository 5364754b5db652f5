// Stand-in for the Norrovia host API: lenient value conversions (null, DBNull and unparsable values give the type's default).
using System;
using System.Globalization;

namespace Norrovia.Core
{
    public static class Converter
    {
        public static string ToString(object value)
        {
            return IsEmpty(value) ? string.Empty : Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        public static int ToInt32(object value)
        {
            if (IsEmpty(value))
            {
                return 0;
            }

            if (value is IConvertible && !(value is string))
            {
                try
                {
                    return Convert.ToInt32(value, CultureInfo.InvariantCulture);
                }
                catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is OverflowException)
                {
                    return 0;
                }
            }

            return int.TryParse(ToString(value), NumberStyles.Integer, CultureInfo.InvariantCulture, out var result) ? result : 0;
        }

        public static long ToInt64(object value)
        {
            return long.TryParse(ToString(value), NumberStyles.Integer, CultureInfo.InvariantCulture, out var result) ? result : 0;
        }

        public static double ToDouble(object value)
        {
            return double.TryParse(ToString(value), NumberStyles.Float, CultureInfo.InvariantCulture, out var result) ? result : 0;
        }

        public static decimal ToDecimal(object value)
        {
            return decimal.TryParse(ToString(value), NumberStyles.Number, CultureInfo.InvariantCulture, out var result) ? result : 0;
        }

        public static bool ToBoolean(object value)
        {
            if (value is bool flag)
            {
                return flag;
            }

            string text = ToString(value).Trim();
            return text == "1" || text.Equals("true", StringComparison.OrdinalIgnoreCase) || text.Equals("on", StringComparison.OrdinalIgnoreCase);
        }

        public static DateTime ToDateTime(object value)
        {
            return ToNullableDateTime(value, null) ?? DateTime.MinValue;
        }

        public static DateTime? ToNullableDateTime(object value, DateTime? defaultValue)
        {
            if (value is DateTime date)
            {
                return date;
            }

            return DateTime.TryParse(ToString(value), CultureInfo.InvariantCulture, DateTimeStyles.None, out var result) ? result : defaultValue;
        }

        public static string Serialize(object value)
    {
        return Newtonsoft.Json.JsonConvert.SerializeObject(value);
    }

    private static bool IsEmpty(object value)
        {
            return value == null || value is DBNull;
        }
    }
}
