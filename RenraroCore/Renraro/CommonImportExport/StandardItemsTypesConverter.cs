using System;
using System.Globalization;
using Renraro.CommonStandardItemsImportExport;
using Renraro.Model;

namespace Renraro.CommonImportExport
{
    /// <summary>
    /// Numbers and dates as the standard-items import reads them: the date in the chosen date
    /// format (a date text is refused when none is chosen; written as ISO yyyy-MM-dd then),
    /// numbers with the chosen decimal and group separators.
    /// </summary>
    public class StandardItemsTypesConverter : ICommonTypesConverter
    {
        private readonly ImportDateFormat dateFormat;
        private readonly NumberFormatInfo numberFormat;

        public StandardItemsTypesConverter(ImportDateFormat dateFormat, NumberFormatParams numberFormatParams)
        {
            this.dateFormat = dateFormat;
            numberFormat = (NumberFormatInfo)CultureInfo.InvariantCulture.NumberFormat.Clone();
            if (!string.IsNullOrEmpty(numberFormatParams?.DecimalSeparator))
                numberFormat.NumberDecimalSeparator = numberFormatParams.DecimalSeparator;
            if (numberFormatParams?.GroupSeparator != null)
                numberFormat.NumberGroupSeparator = numberFormatParams.GroupSeparator;
        }

        public string DoubleToString(double value) => value.ToString("0.###############", numberFormat);

        public string DateToToString(DateTime value)
        {
            return value.ToString(getDateFormatString(), CultureInfo.InvariantCulture);
        }

        public double StringToDouble(string value) => double.Parse(value, NumberStyles.Float | NumberStyles.AllowThousands, numberFormat);

        public DateTime StringToDate(string value) => dateFormat == ImportDateFormat.none
            ? throw new NoFormatChosenException($"The date '{value}' cannot be read: no date format is chosen for the import.")
            : DateTime.ParseExact(value.Trim(), getDateFormatString(), CultureInfo.InvariantCulture);

        private string getDateFormatString()
        {
            return dateFormat switch
            {
                ImportDateFormat.ddMMyy => "dd-MM-yy",
                ImportDateFormat.ddMMyyyy => "dd-MM-yyyy",
                ImportDateFormat.MMddyy => "MM-dd-yy",
                ImportDateFormat.MMddyyyy => "MM-dd-yyyy",
                ImportDateFormat.yyddMM => "yy-dd-MM",
                ImportDateFormat.yyMMdd => "yy-MM-dd",
                ImportDateFormat.yyyyddMM => "yyyy-dd-MM",
                ImportDateFormat.yyyyMMddHHmmss => "yyyy-MM-dd HH:mm:ss",
                ImportDateFormat.IsoUtcSpace => "yyyy-MM-dd HH:mm:ss",
                _ => "yyyy-MM-dd"
            };
        }
    }
}
