/*
 * Converts raw DataTable cell values into the four value kinds the importer works with (string,
 * double, date-only DateTime and bool) and checks them against a feature's DataType. String cells
 * are split on unescaped semicolons and each part is parsed with the given culture. Other cells
 * are normalized to one of the four kinds and then matched, coerced or rendered as text. It also
 * formats values back into strings for keys and offers predicates for empty and delete markers and
 * for groups of data types.
 */
using Renraro.Model;
using Renraro.Model.SupplierPortal;
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Linq;

namespace Renraro.ImporterPTableBased
{
    public static class TypeConversionUtil
    {
        /// <summary>
        /// Null, DBNull and the empty string count as empty; a string of spaces does not.
        /// </summary>
        public static bool IsEmptyValue(object value)
        {
            return value == null ||
                isEmptyType(getTypeCodeFromValue(value)) ||
                isString(getTypeCodeFromValue(value)) && ((string)value) == string.Empty;
        }

        /// <summary>
        /// Only a whole string equal to ImportConstants.DeleteValues, ignoring case, matches; it is
        /// not split on semicolons.
        /// </summary>
        public static bool IsDeleteValue(object value)
        {
            return value != null && 
                value is string && 
                ((string)value).Equals(ImportConstants.DeleteValues, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Parses as Boolean with no culture, so a string value must be "0", "1" or a bool literal.
        /// The empty case returns null from the list call, and IsFalse then returns false.
        /// </summary>
        public static bool IsFalse(object value, Cell cell, SupplierCompoundKey key)
        {
            List<object> values = TypeConversionUtil.GetImportValueAsList(value, "(Unknown Feature)", DataType.Boolean, null, cell, key);
            // Only a single false value counts, so a list such as "0;0" with two values also
            // returns false.
            return values != null && values.Count == 1 && !(bool)values.Single();
        }

        /// <summary>
        /// Returns null for an empty value, never an empty list. A string yields one element per
        /// part, e.g. "a;b\;c" gives "a" and "b\;c" with the backslash kept; a non-string yields a
        /// one-element list.
        /// </summary>
        public static List<object> GetImportValueAsList(object value, string featureName, DataType dataType, 
            CultureInfo cultureInfo, Cell cell, SupplierCompoundKey key)
        {
            if (IsEmptyValue(value))
            {
                return null;
            }
            else
            {
                TypeCode typeCode = getTypeCodeFromValue(value);
                if (isString(typeCode))
                {
                    // Every part is parsed on its own, so "a;;b" keeps an empty middle part for
                    // string types but fails with a parse error for Double.
                    return Regex.Split((string)value, @"(?<!\\);")
                        .Select(s => convertStringValueToRenraroSupportedValue(s, featureName, dataType, cultureInfo, cell))
                        .ToList();
                }
                else
                {
                    List<object> valueAsList = new List<object>();
                    object renraroValue = convertValueToRenraroSupportedValue(value, cell);
                    // Non-string values are tried in order: an exact kind match, then a 0 or 1
                    // double for a Boolean feature, then text for string features. Anything else,
                    // including any non-string value for a Binary feature, throws
                    // PImportIncompatibleType.
                    if (isMatch(renraroValue, dataType))
                    {
                        valueAsList.Add(renraroValue);
                    }
                    else if (isCompatible(renraroValue, dataType, out object newRenraroValue))
                    {
                        valueAsList.Add(newRenraroValue);
                    }
                    else if (IsStringDataType(dataType))
                    {
                        valueAsList.Add(getRenraroSupportedValueAsRenraroString(renraroValue, cultureInfo, cell, key));
                    }
                    else
                    {
                        throw new PImportIncompatibleType(
                            $"The value {value} of type {typeCode} is not compatible with feature {featureName} of type {dataType}.", cell, featureName);
                    }
                    return valueAsList;
                }
            }
        }

        /// <summary>
        /// Renders a normalized value as text with the culture, e.g. 2.50 as "2.5", 3.0 as "3", a
        /// DateTime in the short date pattern without time, and a bool as True or False.
        /// </summary>
        private static string getRenraroSupportedValueAsRenraroString(object renraroValue, CultureInfo cultureInfo, Cell cell, SupplierCompoundKey key)
        {
            TypeCode typeCode = getTypeCodeFromValue(renraroValue);
            switch (typeCode)
            {
                case TypeCode.String:
                    return (string)renraroValue;
                case TypeCode.Double:
                    return ((double)renraroValue).ToString("0.###############", cultureInfo.NumberFormat);
                case TypeCode.DateTime:
                    return ((DateTime)renraroValue).ToString(cultureInfo.DateTimeFormat.ShortDatePattern, cultureInfo);
                case TypeCode.Boolean:
                    return ((bool)renraroValue).ToString();
                default:
                    throw new PImportInternalException(
                        $"Internal object representing a Renraro-value must be either {TypeCode.String}, {TypeCode.Double}, {TypeCode.DateTime} or {TypeCode.Boolean} but was {typeCode}.", cell, key);
            }
        }

        /// <summary>
        /// Only a double of exactly 0 or 1 is accepted for a Boolean feature, giving false or true;
        /// 0.5 or 2 is rejected and newRenraroValue stays null.
        /// </summary>
        private static bool isCompatible(object renraroValue, DataType dataType, out object newRenraroValue)
        {
            bool isCompatible = false;
            newRenraroValue = null;
            if (dataType == DataType.Boolean && renraroValue is double)
            {
                double d = (double)renraroValue;
                isCompatible = d == 0 || d == 1;
                if (isCompatible)
                {
                    newRenraroValue = d == 1 ? true : false;
                }
            }
            return isCompatible;
        }

        /// <summary>
        /// Pairs each normalized kind with the data types it fits; no kind fits Binary or
        /// TinyBinary.
        /// </summary>
        private static bool isMatch(object renraroValue, DataType dataType)
        {
            TypeCode renraroValueTypeCode = getTypeCodeFromValue(renraroValue);
            return (renraroValueTypeCode == TypeCode.String && IsStringDataType(dataType)) ||
                (renraroValueTypeCode == TypeCode.Double && dataType == DataType.Double) ||
                (renraroValueTypeCode == TypeCode.DateTime && dataType == DataType.Date) ||
                (renraroValueTypeCode == TypeCode.Boolean && dataType == DataType.Boolean);
        }

        public static bool IsStringDataType(DataType dataType)
        {
            return dataType == DataType.String ||
                dataType == DataType.Text ||
                dataType == DataType.Memo5000;
        }


        public static bool IsBinaryDataType(DataType dataType)
        {
            return dataType == DataType.Binary ||
                dataType == DataType.TinyBinary;
        }

        /// <summary>
        /// Binary types are read as plain text like the string types. Any other data type throws
        /// PImportUnsupportedDataType, which the catch below does not wrap.
        /// </summary>
        private static object convertStringValueToRenraroSupportedValue(string valueAsString, string featureName, DataType dataType, 
            CultureInfo cultureInfo, Cell cell)
        {
            try
            {
                object convertedValue;
                switch (dataType)
                {
                    case DataType.String:
                    case DataType.Memo5000:
                    case DataType.Binary:
                    case DataType.TinyBinary:
                    case DataType.Text:
                        convertedValue = convertValueToRenraroSupportedValue(valueAsString, cell);
                        break;
                    case DataType.Double:
                        // Uses NumberStyles.Float with the culture's separators, so "1,5" under a
                        // comma-decimal culture gives 1.5, while text with group separators such
                        // as "1.234,5" is rejected.
                        convertedValue = double.Parse(valueAsString, numberStyle, cultureInfo.NumberFormat);
                        break;
                    case DataType.Date:
                        // Any time part in the text is dropped.
                        convertedValue = DateTime.Parse(valueAsString, cultureInfo.DateTimeFormat).Date;
                        break;
                    case DataType.Boolean:
                        // "1" gives true and "0" gives false without parsing; other text goes to
                        // bool.Parse, so "true" or "False" work while "yes" throws
                        // FormatException.
                        convertedValue = valueAsString == "1" || (valueAsString != "0" && bool.Parse(valueAsString));
                        break;
                    default:
                        throw new PImportUnsupportedDataType(
                            $"Importer does not support importing data into features of type {dataType} as feature {featureName} is.", cell, featureName);
                }
                // Passing the result through the normalizer again makes every branch return one of
                // the four kinds; for strings the line-ending step changes nothing the second
                // time.
                convertedValue = convertValueToRenraroSupportedValue(convertedValue, cell);
                return convertedValue;
            }
            catch (FormatException)
            {
                throw new PImportStringValueCannotBeInterpretedAsDataType(
                    $"The string '{valueAsString}' cannot be interpreted as a '{dataType}' for chosen culture '{cultureInfo}'.",
                        cell, featureName);
            }
        }

        /// <summary>
        /// Normalizes any supported value: strings get CRLF line endings, chars become strings,
        /// every numeric type becomes double, DateTime loses its time and bool stays bool. Other
        /// types throw PImportTypeFoundInDataTableNotSupported.
        /// </summary>
        private static object convertValueToRenraroSupportedValue(object value, Cell cell)
        {
            TypeCode typeCode = getTypeCodeFromValue(value);
            object convertedValue;
            if (isString(typeCode))
            {
                // Each LF not already preceded by CR becomes CRLF, e.g. "a\nb\r\nc" becomes
                // "a\r\nb\r\nc".
                convertedValue = Regex.Replace((string)value, @"(?<!\r)\n", "\r\n");
            }
            else if (isChar(typeCode))
            {
                convertedValue = Convert.ToString(value);
            }
            else if (isNumericType(typeCode))
            {
                convertedValue = Convert.ToDouble(value);
            }
            else if (isDateTimeType(typeCode))
            {
                convertedValue = ((DateTime)value).Date;
            }
            else if (isBooleanType(typeCode))
            {
                convertedValue = (bool)value;
            }
            else
            {
                throw new PImportTypeFoundInDataTableNotSupported(
                    $"Type {typeCode} found in DataTable not supported by importer", cell);
            }

            return convertedValue;
        }

        /// <summary>
        /// Follows the normalizer's branches but yields text, using the same number and date
        /// formats as getRenraroSupportedValueAsRenraroString; DBNull gives null.
        /// </summary>
        public static string ConvertValueToString(object value, CultureInfo culture)
        {
            TypeCode typeCode = getTypeCodeFromValue(value);
            string valueAsString;
            if (isEmptyType(typeCode))
            {
                valueAsString = null;
            }
            else if (isString(typeCode))
            {
                valueAsString = Regex.Replace((string)value, @"(?<!\r)\n", "\r\n");
            }
            else if (isChar(typeCode))
            {
                valueAsString = Convert.ToString(value);
            }
            else if (isNumericType(typeCode))
            {
                // Up to fifteen decimals, trailing zeros dropped and no group separators, e.g.
                // 1234.500 under en-US gives "1234.5".
                valueAsString = (Convert.ToDouble(value)).ToString("0.###############", culture.NumberFormat);
            }
            else if (isDateTimeType(typeCode))
            {
                var date = ((DateTime)value).Date;
                valueAsString = date.ToString(culture.DateTimeFormat.ShortDatePattern, culture);
            }
            else if (isBooleanType(typeCode))
            {
                valueAsString = ((bool)value).ToString();
            }
            else
            {
                // Thrown as FormatException; callers such as SupplierCompoundKeyHelper wrap it
                // together with the cell.
                throw new FormatException($"Type {typeCode} found in DataTable not supported by importer");
            }

            return valueAsString;
        }

        private static bool isEmptyType(TypeCode typeCode)
        {
            return typeCode == TypeCode.Empty || typeCode == TypeCode.DBNull;
        }

        private static bool isString(TypeCode typeCode)
        {
            return typeCode == TypeCode.String;
        }

        private static bool isChar(TypeCode typeCode)
        {
            return typeCode == TypeCode.Char;
        }

        private static bool isDateTimeType(TypeCode typeCode)
        {
            return typeCode == TypeCode.DateTime;
        }

        private static bool isBooleanType(TypeCode typeCode)
        {
            return typeCode == TypeCode.Boolean;
        }

        /// <summary>
        /// value must be non-null, since GetType is called on it; IsEmptyValue checks for null
        /// before calling this.
        /// </summary>
        public static TypeCode getTypeCodeFromValue(object value)
        {
            return Type.GetTypeCode(value.GetType());
        }

        /// <summary>
        /// Every integral type, Single, Double and Decimal counts as numeric and is later converted
        /// to double.
        /// </summary>
        private static bool isNumericType(TypeCode typeCode)
        {
            return typeCode == TypeCode.Double ||
                typeCode == TypeCode.Byte ||
                typeCode == TypeCode.Decimal ||
                typeCode == TypeCode.Int16 ||
                typeCode == TypeCode.Int32 ||
                typeCode == TypeCode.Int64 ||
                typeCode == TypeCode.SByte ||
                typeCode == TypeCode.Single ||
                typeCode == TypeCode.UInt16 ||
                typeCode == TypeCode.UInt32 ||
                typeCode == TypeCode.UInt64;
        }

        /// <summary>
        /// Allows surrounding whitespace, a leading sign, a decimal point and an exponent, but no
        /// group separators or currency symbols.
        /// </summary>
        private static NumberStyles numberStyle = NumberStyles.Float;
    }
}
