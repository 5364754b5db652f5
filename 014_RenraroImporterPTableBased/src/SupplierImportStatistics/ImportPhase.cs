/*
 * Names the steps of a supplier import, from Start to Completed, that the statistics entries tag
 * themselves with.
 */
namespace Renraro.ImporterPTableBased.SupplierImportStatistics
{
    /// <summary>
    /// Each entry class passes exactly one of these values to the base constructor. The Write
    /// phases share TableQueryStatsSummaryEntry as their base.
    /// </summary>
    public enum ImportPhase { Start, UnzipBinaries, LoadAndConvertExcelToDataTable, PreValidateImportedData,
        ReadSelectableItems, ReadItemsForSupplierCompoundKeys, ReadCurrentItemsIntoPTable, ApplyImportedDataToPTable, 
        ValidateDataInSupplierPTable, SetItemStatusOnNewItemsInSupplierPTable, UpdateSpecStatusForModifiedSpecs,
        AutoAcceptValuesAlreadyLinkedItems, AutoAcceptValuesKeyMatchingStandardItems,
        FetchMatchedStandardItemsMatchingItemIds, FetchLinkedStandardItems, FetchMatchedStandardItemsMatchingKeys,
        CreatePTableWithStandardItemsNotMatched, SetLinkItemIdOnSupplierItems,
        WriteAutoAcceptedItems , WriteAutoAcceptedValues, WriteSupplierItems, UploadBinaries, CopyAutoAcceptedBinaries, 
        Completed }
}
