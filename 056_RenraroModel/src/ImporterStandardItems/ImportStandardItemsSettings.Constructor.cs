using Renraro.Model.ImporterCommon;

namespace Renraro.Model.ImporterStandardItems {
    public partial class ImportStandardItemsSettings {
        public ImportStandardItemsSettings(string baseFeatureName, KeyColumnName keyColumnName, int headerRow, int firstDataRow, ImportMappings mappings,
            int commandTimeout, NewItemHandling newItemHandling, EmptyCellHandling emptyCellHandling, MultiValueHandling multiValueHandling,
            UnknownSelectableValueHandling unknownSelectableValueHandling, AmbiguousSelectableValueHandling ambiguousSelectableValueHandling,
            ValidationViolationHandling validationViolationHandling, BinaryCantRetrieveHandling binaryCantRetrieveHandling,
            AlreadyExistingBinariesHandling alreadyExistingBinariesHandling, EmptyDataTableHandling emptyDataTableHandling,
            ReadExistingSelectableValuesHandling readExistingSelectableValuesHandling, OperatingMode operatingMode,
            ImportDateFormat dateFormat, NumberFormatParams numberFormat)
            : base(baseFeatureName, commandTimeout, newItemHandling, emptyCellHandling, multiValueHandling, unknownSelectableValueHandling,
                   ambiguousSelectableValueHandling, validationViolationHandling, binaryCantRetrieveHandling, alreadyExistingBinariesHandling,
                   readExistingSelectableValuesHandling) {
            KeyColumnName = keyColumnName;
            HeaderRow = headerRow;
            FirstDataRow = firstDataRow;
            Mappings = mappings;
            EmptyDataTableHandling = emptyDataTableHandling;
            OperatingMode = operatingMode;
            DateFormat = dateFormat;
            NumberFormat = numberFormat;
        }
    }
}
