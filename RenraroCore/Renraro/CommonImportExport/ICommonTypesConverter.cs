using System;

namespace Renraro.CommonImportExport
{
    /// <summary>Turns numbers and dates into the texts an import file holds.</summary>
    public interface ICommonTypesConverter
    {
        string DoubleToString(double value);

        string DateToToString(DateTime value);
    }
}
