/*
 * Names the phases of an import run, from Start to Completed, with implicit values counting up
 * from 0 in declaration order. Each statistics entry class tags itself with one phase,
 * CompletedEntry records the phase in which a run failed, and StatisticsUtil enumerates every
 * member to find the longest name.
 */
namespace Renraro.ImporterCommon
{
    public enum ImportPhase
    {
        Start, 
        /// <summary>
        /// Adding or renaming a member here can change StatisticsUtil.LengthOfLongestImportPhase,
        /// which is computed from the names of all members.
        /// </summary>
        LoadAndConvertExcelToDataTable, CheckIfDataTableIsEmpty, UnzipBinaries, PreValidateImportedData, UploadBinariesToRenraro, ReadAllItemsReferredToByKeyOrInParentPath, ReadSelectableItems, 
        PrepareForStageImport, ReadItemsForSupplierCompoundKeys, ReadCurrentItemsIntoPTable, 
        CheckForDuplicateKeysInDatabase, ValidateDataInSupplierPTable, SetItemStatusOnNewItemsInSupplierPTable, UpdateSpecStatusForModifiedSpecs, AutoAcceptValuesAlreadyLinkedItems, AutoAcceptValuesKeyMatchingStandardItems, FetchMatchedStandardItemsMatchingItemIds, FetchLinkedStandardItems, FetchMatchedStandardItemsMatchingKeys, CreatePTableWithStandardItemsNotMatched, SetLinkItemIdOnSupplierItems, WriteAutoAcceptedItems, WriteAutoAcceptedValues, WriteSupplierItems, UpdateItemHierarchy,
        GetItemHierarchyForBaseItems, WriteMissingSelectableItems,
        CopyBinaries, ApplyImportedDataToPTable, ApplyIdentityInherentFeaturesToPTable, ApplyDefaultValues, UniqueValueCheck, WriteStandardItems,
        UploadBinaries, CopyAutoAcceptedBinaries, CreatePTablesWithNewSelectableItems, CreateAndAssignFeaturesIndentityInheritingFromBase, ReadItemsForFeaturesThatInheritsBaseFeature,
        /// <summary>
        /// Completed is the phase that every CompletedEntry reports, whatever the outcome.
        /// </summary>
        Completed
    }
}
