using Renraro.Model.ImporterStandardItems;

namespace Renraro.Model.ImporterCommon
{
    /// <summary>
    /// Settings every importer shares: base feature, command timeout and the handling of new items,
    /// empty cells, selectable values, validation violations and binaries.
    /// </summary>
    public abstract class CommonImportSettings : ICommonImportSettings
    {
        public string BaseFeatureName { get; }
        public int CommandTimeout { get; }
        public NewItemHandling NewItemHandling { get; }
        public EmptyCellHandling EmptyCellHandling { get; }
        public UnknownSelectableValueHandling UnknownSelectableValueHandling { get; }
        public AmbiguousSelectableValueHandling AmbiguousSelectableValueHandling { get; }
        public MultiValueHandling MultiValueHandling { get; }
        public ValidationViolationHandling ValidationViolationHandling { get; }
        public BinaryCantRetrieveHandling BinaryCantRetrieveHandling { get; }
        public AlreadyExistingBinariesHandling AlreadyExistingBinariesHandling { get; }
        public ReadExistingSelectableValuesHandling ReadExistingSelectableValuesHandling { get; }

        protected CommonImportSettings(string baseFeatureName, int commandTimeout, NewItemHandling newItemHandling, EmptyCellHandling emptyCellHandling,
            MultiValueHandling multiValueHandling, UnknownSelectableValueHandling unknownSelectableValueHandling,
            AmbiguousSelectableValueHandling ambiguousSelectableValueHandling, ValidationViolationHandling validationViolationHandling,
            BinaryCantRetrieveHandling binaryCantRetrieveHandling, AlreadyExistingBinariesHandling alreadyExistingBinariesHandling,
            ReadExistingSelectableValuesHandling readExistingSelectableValuesHandling)
        {
            BaseFeatureName = baseFeatureName;
            CommandTimeout = commandTimeout;
            NewItemHandling = newItemHandling;
            EmptyCellHandling = emptyCellHandling;
            MultiValueHandling = multiValueHandling;
            UnknownSelectableValueHandling = unknownSelectableValueHandling;
            AmbiguousSelectableValueHandling = ambiguousSelectableValueHandling;
            ValidationViolationHandling = validationViolationHandling;
            BinaryCantRetrieveHandling = binaryCantRetrieveHandling;
            AlreadyExistingBinariesHandling = alreadyExistingBinariesHandling;
            ReadExistingSelectableValuesHandling = readExistingSelectableValuesHandling;
        }
    }
}
