/*
 * Turns cell values into text. ToDisplay and ToDebugDisplay are for showing values, and
 * ToImportString writes them in a given culture. Doubles drop trailing zeros and dates drop their
 * time of day.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Renraro.Model.ImporterExporterCommon;

namespace Renraro.Model.ImporterCommon
{
    public static class ValueUtil
    {
        public static string ToDisplay(object o)
        {
            if (o == null)
            {
                // For display, null shows as a marker, whereas ToImportString returns null.
                return "(No value)";
            }

            // This keeps up to 15 decimals and drops trailing zeros in the current culture, so
            // 2.50 shows as 2.5.
            if (o is double)
            {
                //Make double 2.0000000 show as 2
                return ((double)o).ToString("0.###############");
            }
            
            if (o is DateTime)
            {
                return ((DateTime)o).Date.ToString("yyyy-MM-dd");
            }

            return o.ToString();
        }

        public static string ToDisplay(List<object> list)
        {
            // Nulls in the list show as the marker, so [2.0, null] gives "2;(No value)"; an empty
            // list gives empty text.
            return string.Join(";", list.Select(o => ToDisplay(o)));
        }

        public static string ToDebugDisplay(object o)
        {
            // Escapes carriage return, newline and tab so the value stays on one line.
            return ToDisplay(o).Replace("\r", "\\r").Replace("\n", "\\n").Replace("\t", "\\t");
        }

        public static string ToImportString(object o, CultureInfo culture)
        {
            if (o == null)
            {
                return null;
            }

            if (o is double)
            {
                //Make double 2.0000000 show as 2
                return ((double)o).ToString("0.###############", culture.NumberFormat);
            }

            if (o is DateTime)
            {
                return ((DateTime)o).Date.ToString(culture.DateTimeFormat.ShortDatePattern, culture);
            }

            if (o is string)
            {
                return o.ToString().Replace(CommonImportExportConstants.MultiValueSeparator, CommonImportExportConstants.EscapedMultiValueSeparator);
            }

            return o.ToString();
        }
    }
}
