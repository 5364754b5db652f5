/*
 * Contract for collecting statistics over an import run. Each CheckPoint_ method receives the
 * figures for one phase and returns a BaseStatEntry. The collector also exposes binary statistics,
 * a table query summary for each phase, and the total duration.
 */
using System;
using Renraro.Model;
using Renraro.Model.ImporterStandardItems;
using Pims.Dal.Stats;

namespace Renraro.ImporterCommon.Statistics
{
    public interface ICommonStatistics
    {
        BaseStatEntry CheckPoint_Start();
        BaseStatEntry CheckPoint_LoadAndConvertExcelToDataTable(int noOfColumns, int noOfRows);
        BaseStatEntry CheckPoint_UnzipBinaries(int noOfFiles, long zipFileSize, long unzippedFileSize);
        BaseStatEntry CheckPoint_PreValidateImportedData(int rowCount, int columnCount, int filledCells);
        BaseStatEntry CheckPoint_ReadSelectableItems(int noOfFeaturesAllItemsRead, int noOfFeaturesOnlyAddressedRead, int noOfItems, int noOfValues);
        BaseStatEntry CheckPoint_ReadCurrentItemsIntoPTable(int noOfKeysLookingFor, int noOfItemsFound, int noOfSpecsFound);
        
        BaseStatEntry CheckPoint_ApplyImportedDataToPTable(int itemsInserted, int itemsUpdated, int specsInserted, int specsUpdated, int specsDeleted);

        BaseStatEntry CheckPoint_UploadBinaries(int noOfFiles, long noOfBytes);
        /// <summary>
        /// Unlike the other checkpoints, this one takes the mode, the result, a nullable exception
        /// and the failed phase instead of counts.
        /// </summary>
        BaseStatEntry CheckPoint_Completed(OperatingMode operatingMode, CommonImporterResult importerResult, Exception exceptionCaught, ImportPhase? failedImportPhase);

        
        BinaryStats GetBinaryStats();
        /// <summary>
        /// Asks for a single phase's table query summary rather than one for the whole run.
        /// </summary>
        TableQueryStatsSummary GetTableQueryStatsSummaryForImportPhase(ImportPhase importPhase);
        TimeSpan TotalDuration { get; }

    }
}
