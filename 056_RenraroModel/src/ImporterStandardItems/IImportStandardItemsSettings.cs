/*
 * Standard item import settings on top of the common ones: key column, header and first data rows,
 * mappings, handling of empty tables, operating mode, and date and number formats. Only Mappings
 * can be set. The clone method returns the concrete type, beside ICloneable's Clone.
 */
using Renraro.Model.ImporterCommon;
using System;

namespace Renraro.Model.ImporterStandardItems
{
    public interface IImportStandardItemsSettings : ICommonImportSettings, ICloneable
    {
        KeyColumnName KeyColumnName { get; }
        int HeaderRow { get; }
        int FirstDataRow { get; }
        ImportMappings Mappings { get; set; }
        EmptyDataTableHandling EmptyDataTableHandling { get; }
        OperatingMode OperatingMode { get; }
        ImportDateFormat DateFormat { get; }
        NumberFormatParams NumberFormat { get; }
        ClientNumberFormat ClientNumberFormat { get; }
        ImportStandardItemsSettings CloneAsImportStandardItemsSettings();
    }
}
