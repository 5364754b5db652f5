/*
 * Holds the settings for one standard-items import run: key column, header and first data rows,
 * mappings, handling rules, operating mode, and date and number formats, with further values
 * inherited from CommonImportSettings. Clone rebuilds the object with copies of the key column,
 * mappings and number format. StandardItemsImportDefaults supplies starting values and reads the
 * command timeout from application settings.
 */
using System;
using System.Configuration;
using Renraro.Lib.Utils;
using Renraro.Model.ImporterCommon;
using Renraro.Model.ImporterExporterCommon;

// <APPSETTING KEY="Renraro:CommandTimeout" DEFAULT="900">Timeout for SQL command.</APPSETTING>

namespace Renraro.Model.ImporterStandardItems {
    public partial class ImportStandardItemsSettings : CommonImportSettings, IImportStandardItemsSettings, ICloneable {
        public KeyColumnName KeyColumnName { get; }
        public int HeaderRow { get; }
        public int FirstDataRow { get; }
        public ImportMappings Mappings { get; set; }
        public EmptyDataTableHandling EmptyDataTableHandling { get; }
        public OperatingMode OperatingMode { get; private set; }
        public ImportDateFormat DateFormat { get; }
        public NumberFormatParams NumberFormat { get; }
        
        /// <summary>
        /// Converted from NumberFormat on each read rather than stored.
        /// </summary>
        public ClientNumberFormat ClientNumberFormat => Conversion.ConvertNumberFormatToClientNumberFormat(NumberFormat);
        public object Clone() {
            // The key column, mappings and number format are cloned, so edits to the copy's
            // mappings do not reach the source. The remaining values, many of them inherited, are
            // passed over as they are, in the order the constructor takes them.
            return new ImportStandardItemsSettings(
                BaseFeatureName, KeyColumnName?.CloneAsKeyColumnName(), HeaderRow, FirstDataRow, Mappings?.CloneAsImportMappings(),
                CommandTimeout, 
                NewItemHandling, EmptyCellHandling, MultiValueHandling, UnknownSelectableValueHandling, AmbiguousSelectableValueHandling,
                ValidationViolationHandling, BinaryCantRetrieveHandling, AlreadyExistingBinariesHandling, EmptyDataTableHandling, 
                ReadExistingSelectableValuesHandling, 
                OperatingMode, DateFormat, NumberFormat?.CloneAsNumberFormatParams());
        }
        public ImportStandardItemsSettings? CloneAsImportStandardItemsSettings() {
            return Clone() as ImportStandardItemsSettings;
        }

        /// <summary>
        /// Apart from the Mappings setter, this is the only way to change a built instance; a clone
        /// carries whatever mode is set when Clone is called.
        /// </summary>
        public void SetOperatingMode(OperatingMode operatingMode) {
            OperatingMode = operatingMode;
        }
    }


    public static class StandardItemsImportDefaults {
        /// <summary>
        /// Headers sit in row 1 and data starts at row 2, directly below them.
        /// </summary>
        public static int HeaderRow = 1;
        public static int FirstDataRow = 2;
        /// <summary>
        /// Read from configuration on every access, with DefaultCommandTimeout (900) as the
        /// fallback passed to the settings lookup.
        /// </summary>
        public static int CommandTimeout => SettingsUtils.GetIntegerSettingOrDefault(ConfigurationManager.AppSettings, "Renraro:CommandTimeout", DefaultCommandTimeout); // Configuration for database-timeouts
        public static int DefaultCommandTimeout = 900;
        public static ValidationViolationHandling ValidationViolationHandling = ValidationViolationHandling.Fail;
        public static NewItemHandling NewItemHandling = NewItemHandling.CreateItem;
        public static EmptyCellHandling EmptyCellHandling = EmptyCellHandling.KeepValues;
        public static UnknownSelectableValueHandling UnknownSelectableValueHandling = UnknownSelectableValueHandling.Create;
        public static AmbiguousSelectableValueHandling AmbiguousSelectableValueHandling = AmbiguousSelectableValueHandling.Fail;
        public static MultiValueHandling MultiValueHandling = MultiValueHandling.Merge;
        public static BinaryCantRetrieveHandling BinaryCantRetrieveHandling = BinaryCantRetrieveHandling.Skip;
        public static AlreadyExistingBinariesHandling AlreadyExistingBinariesHandling = AlreadyExistingBinariesHandling.DoUseExistingBinaries;
        public static ReadExistingSelectableValuesHandling ReadExistingSelectableValuesHandling = ReadExistingSelectableValuesHandling.Automatic;
        public static ImportDateFormat DateFormat = ImportDateFormat.yyyyMMdd;
        /// <summary>
        /// Uses "." as the decimal separator and "," as the group separator, in the form "1,234.5".
        /// </summary>
        public static NumberFormatParams NumberFormat = new NumberFormatParams(decimalSeparator: ".", groupSeparator: ",");
        public static EmptyDataTableHandling EmptyDataTableHandling = EmptyDataTableHandling.Ignore;
        public static OperatingMode OperatingMode = OperatingMode.Normal;
    }
}
