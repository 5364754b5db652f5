using System;

namespace Renraro.CommonImportExport
{
    /// <summary>Turns numbers and dates into the texts an import file holds.</summary>
    public interface ICommonTypesConverter
    {
        string DoubleToString(double value);

        string DateToToString(DateTime value);

        /// <summary>A number in the import's number format (FormatException if it is none).</summary>
        double StringToDouble(string value);

        /// <summary>A date in the import's date format (NoFormatChosenException if none is chosen).</summary>
        DateTime StringToDate(string value);
    }
}
