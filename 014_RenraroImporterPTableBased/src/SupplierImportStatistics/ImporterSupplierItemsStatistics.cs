using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Pims.Dal.Update;
using Renraro.Logging;
using Serilog;

namespace Renraro.ImporterPTableBased.SupplierImportStatistics
{
    /// <summary>
    /// Class used to keep statistics for the import of the file to memory and check points to mark when something is completed. 
    /// </summary>
    public class ImporterSupplierItemsStatistics
    {
        private Dictionary<ImportPhase, BaseStatEntry> entriesDictionary = new Dictionary<ImportPhase, BaseStatEntry>();
        private BaseStatEntry lastEntry;
        private readonly ILogger seriLogger;

        public ImporterSupplierItemsStatistics()
        {
            lastEntry = null;
            seriLogger = LoggerFactory.Instance.CreateLogger<ImporterSupplierItemsStatistics>();
            // Start is added at construction, so TotalDuration and CheckPoint_Completed always
            // have a first entry to read.
            CheckPoint_Start(); // Add the first entry.            
        }

        /// <summary>
        /// Duration between when the import started and when it ended.
        /// </summary>
        public TimeSpan TotalDuration 
        {
            get
            {
                // Relies on Dictionary keys keeping insertion order, which holds while entries are
                // only added; First is Start and Last the most recent phase.
                return !entriesDictionary.Any() ? new TimeSpan() : (entriesDictionary[entriesDictionary.Keys.Last()].Ended - entriesDictionary[entriesDictionary.Keys.First()].Started);
            }
        }

        /// <summary>
        /// Get sum of total SummaryKind for executing all checkpoints.
        /// </summary>
        /// <param name="summaryKind"></param>
        /// <returns></returns>
        public int GetSummaryCount(SummaryKind summaryKind)
        {
            return getAggregateTableStatsSummary().GetCount(summaryKind);
        }

        /// <summary>
        /// Get sum of total SummaryAggregateKind for executing all checkpoints.
        /// </summary>
        /// <param name="summaryAggregateKind"></param>
        /// <returns></returns>
        public int GetAggregateCount(SummaryAggregateKind summaryAggregateKind)
        {
            return getAggregateTableStatsSummary().GetAggregateCount(summaryAggregateKind);
        }

        /// <summary>
        /// Get a TableQueryStateSummary for the aggregation of all checkpoints that TableQueryStatsSummary is not null for.
        /// </summary>
        /// <returns></returns>
        private TableQueryStatsSummary getAggregateTableStatsSummary()
        {
            // Only entries carrying a TableQueryStatsSummary contribute; with none, an empty
            // summary gives zero counts.
            return entriesDictionary.Values
                        .OfType<TableQueryStatsSummaryEntry>()
                        .Select(tqse => tqse.TableQueryStatsSummary)
                        .Aggregate(new TableQueryStatsSummary(), 
                            (s1, s2) => s1.Add(s2));
        }

        public BinaryStats GetBinaryStats()
        {
            // Returns null when no files were uploaded, because CheckPoint_UploadBinaries skips
            // the entry for zero files.
            var uploadBinariesEntry = entriesDictionary.ContainsKey(ImportPhase.UploadBinaries) ? entriesDictionary[ImportPhase.UploadBinaries] : null;

            if (uploadBinariesEntry == null)
                return null;

            return new BinaryStats((uploadBinariesEntry as UploadBinariesEntry).NoOfFiles, (uploadBinariesEntry as UploadBinariesEntry).NoOfBytes);
        }

        public void CheckPoint_Start()
        {
            constructAndAddBaseEntry(ImportPhase.Start);
        }

        public void CheckPoint_PreValidateImportedData(int rows, int columns, int filledCells)
        {
            addEntry(new PreValidateImportedDataEntry(getStarted(), getDuration(), rows, columns, filledCells));
        }

        public void CheckPoint_UnzipBinaries(int noOfFiles, long zipFileSize)
        {
            // Phases with nothing to report are left out; each skipped phase's time is then
            // counted in the next phase that is added.
            if (noOfFiles > 0)
                addEntry(new UnzipBinariesEntry(getStarted(), getDuration(), noOfFiles, zipFileSize));
        }

        public void CheckPoint_LoadAndConvertExcelToDataTable(int noOfColumns, int noOfRows)
        {
            addEntry(new LoadAndConvertExcelToDataTableEntry(getStarted(), getDuration(), noOfColumns, noOfRows));
        }

        /// <summary>
        /// Only adds entry if noOfFeatures > 0.
        /// </summary>
        /// <param name="noOfFeatures"></param>
        /// <param name="noOfItems"></param>
        /// <param name="noOfValues"></param>
        public void CheckPoint_ReadSelectableItems(int noOfFeatures, int noOfItems, int noOfValues)
        {
            if (noOfFeatures > 0)
                addEntry(new ReadSelectableItemsEntry(getStarted(), getDuration(), noOfFeatures, noOfItems, noOfValues));
        }        

        public void CheckPoint_ReadItemsForSupplierCompoundKeys(int noOfSuppliers, int noOfSupplierCompoundKeys, int noOfItems)
        {
            if (noOfSuppliers > 0 || noOfSupplierCompoundKeys > 0 || noOfItems > 0)
                addEntry(new ReadItemsForSupplierCompoundKeysEntry(getStarted(), getDuration(),
                                                                    noOfSuppliers, noOfSupplierCompoundKeys, noOfItems));
        }

        /// <summary>
        /// Only adds entry if noOfItems > 0.
        /// </summary>
        /// <param name="noOfItems"></param>
        /// <param name="noOfSpecs"></param>
        public void CheckPoint_ReadCurrentItemsIntoPTable(int noOfItems, int noOfSpecs)
        {
            if (noOfItems > 0)
                addEntry(new ReadCurrentItemsIntoPTableEntry(getStarted(), getDuration(), noOfItems, noOfSpecs));
        }

        public void CheckPoint_ValidateDataInSupplierPTable(int noOfRows, int noOfColumns)
        {
            addEntry(new ValidateDataInSupplierPTableEntry(getStarted(), getDuration(), noOfRows, noOfColumns));
        }

        public void CheckPoint_SetItemStatusOnNewItemsInSupplierPTable(int noOfRows)
        {
            if (noOfRows > 0)
                addEntry(new SetItemStatusOnNewItemsInSupplierPTableEntry(getStarted(), getDuration(), noOfRows));
        }

        public void CheckPoint_UpdateSpecStatusForModifiedSpecs(int noOfModifiedValueSingles)
        {
            if (noOfModifiedValueSingles > 0)
                addEntry(new UpdateSpecStatusForModifiedSpecsEntry(getStarted(), getDuration(), noOfModifiedValueSingles));
        }

        /// <summary>
        /// Only adds entry, if valueSinglesCopied > 0 or ValuesDeleted > 0.
        /// </summary>
        /// <param name="valueSinglesCopied"></param>
        /// <param name="valuesDeleted"></param>
        public void CheckPoint_AutoAcceptValuesAlreadyLinkedItems(int valueSinglesCopied, int valuesDeleted)
        {
            if (valueSinglesCopied > 0 || valuesDeleted > 0)
                addEntry(new AutoAcceptValuesAlreadyLinkedItemsEntry(getStarted(), getDuration(), valueSinglesCopied, valuesDeleted));
        }

        /// <summary>
        /// Only adds entry if noOfItems > 0.
        /// </summary>
        /// <param name="noOfItems"></param>
        public void CheckPoint_FetchMatchingStandardItemsMatchingItemIds(int noOfItems)
        {
            if (noOfItems > 0)
                addEntry(new FetchMatchingStandardItemsMatchingItemIdsEntry(getStarted(), getDuration(), noOfItems));
        }

        /// <summary>
        /// Only adds entry if noOfItems > 0.
        /// </summary>
        /// <param name="noOfItems"></param>
        public void CheckPoint_FetchLinkedStandardItems(int noOfItems)
        {
            if (noOfItems > 0)
                addEntry(new FetchLinkedStandardItemsEntry(getStarted(), getDuration(), noOfItems));
        }

        public void CheckPoint_FetchMatchingStandardItemsMatchingSupplierIdentifierAndKey(int organizationCount, int supplierCompoundKeyCount, int matchingItemsCount)
        {
            addEntry(new FetchMatchingStandardItemsMatchingSupplierIdentifierAndKeyEntry(getStarted(), getDuration(), organizationCount, supplierCompoundKeyCount, matchingItemsCount));
        }
        
        public void CheckPoint_CreatePTableWithStandardItemsNotMatched(int itemsCreated, int valueSinglesCopied)
        {
            addEntry(new CreatePTableWithStandardItemsNotMatchedEntry(getStarted(), getDuration(), itemsCreated, valueSinglesCopied));
        }

        /// <summary>
        /// Only adds entry if any item is > 0.
        /// </summary>
        /// <param name="itemsInserted"></param>
        /// <param name="itemsUpdated"></param>
        /// <param name="specsInserted"></param>
        /// <param name="specsUpdated"></param>
        /// <param name="specsDeleted"></param>
        /// <param name="binariesUploaded"></param>
        public void CheckPoint_ApplyImportedDataToPTable(int itemsInserted, int itemsUpdated, int specsInserted, int specsUpdated,
                                                            int specsDeleted, int binariesUploaded)
        {
            if (new List<int> {itemsInserted, itemsUpdated, specsInserted, specsUpdated, specsDeleted, binariesUploaded}.Any(i => i > 0))
            addEntry(new ApplyImportedDataToPTableEntry(getStarted(), getDuration(), itemsInserted, itemsUpdated,
                                                        specsInserted, specsUpdated, specsDeleted, binariesUploaded));
        }

        /// <summary>
        /// Only adds entry if valueSinglesCopied > 0 or valuesDeleted > 0.
        /// </summary>
        /// <param name="noOfItems"></param>
        /// <param name="valueSinglesCopied"></param>
        /// <param name="valuesDeleted"></param>
        public void CheckPoint_AutoAcceptValuesKeyMatchingStandardItems(int noOfItems, int valueSinglesCopied, int valuesDeleted)
        {
            if (valueSinglesCopied > 0 || valuesDeleted > 0)
                addEntry(new AutoAcceptValuesKeyMatchingStandardItemsEntry(getStarted(), getDuration(), noOfItems, valueSinglesCopied, valuesDeleted));

        }

        /// <summary>
        /// Only adds entry if noOfItemsLinked > 0.
        /// </summary>
        /// <param name="noOfItemsLinked"></param>
        public void CheckPoint_SetLinkItemIdOnSupplierItems(int noOfItemsLinked)
        {
            if (noOfItemsLinked > 0)
                addEntry(new SetLinkItemIdOnSupplierItemsEntry(getStarted(), getDuration(), noOfItemsLinked));
        }

        /// <summary>
        /// Only adds entry if noOfFiles > 0
        /// </summary>
        /// <param name="noOfFiles"></param>
        public void CheckPoint_UploadBinaries(int noOfFiles, long noOfBytes)
        {
            if (noOfFiles > 0)
                addEntry(new UploadBinariesEntry(getStarted(), getDuration(), noOfFiles, noOfBytes));
        }

        public void CheckPoint_CopyAutoAcceptedBinaries(int noOfBinariesCopied)
        {
            if (noOfBinariesCopied > 0)
                addEntry(new CopyAutoAcceptedBinariesEntry(getStarted(), getDuration(), noOfBinariesCopied));
        }

        public void CheckPoint_Completed(Exception exceptionCaught)
        {
            // The total is measured from the start of the first phase, not summed from entries.
            var importStartedTime = entriesDictionary[entriesDictionary.Keys.First()].Started;

            var durationForCompletedPhase = DateTime.UtcNow - importStartedTime;

            addEntry(new CompletedEntry(getStarted(), getDuration(), durationForCompletedPhase, exceptionCaught));
        }

        public void CheckPoint_WriteAutoAcceptedItems(TableQueryStatsSummary autoAcceptedItemsTableQueryStatsSummary)
        {
            if (autoAcceptedItemsTableQueryStatsSummary.IsAnythingChanged())
                addEntry(new WriteAutoAcceptedItemsEntry(getStarted(), getDuration(), autoAcceptedItemsTableQueryStatsSummary));
        }

        public void CheckPoint_WriteAutoAcceptedValues(TableQueryStatsSummary autoAcceptedValuesTableQueryStatsSummary)
        {
            if (autoAcceptedValuesTableQueryStatsSummary.IsAnythingChanged())
                addEntry(new WriteAutoAcceptedValuesEntry(getStarted(), getDuration(), autoAcceptedValuesTableQueryStatsSummary));
        }

        public void CheckPoint_WriteSupplierItems(TableQueryStatsSummary supplierItemsTableQueryStatsSummary)
        {
            if (supplierItemsTableQueryStatsSummary.IsAnythingChanged())
                addEntry(new WriteSupplierItemsEntry(getStarted(), getDuration(), supplierItemsTableQueryStatsSummary));
        }

        public TableQueryStatsSummary GetWriteSupplierItemsTableStatsSummary()
        {
            // Null when the write changed nothing, because that checkpoint is only added when
            // something changed.
            var entry = entriesDictionary.ContainsKey(ImportPhase.WriteSupplierItems) ? entriesDictionary[ImportPhase.WriteSupplierItems] : null;

            if (entry == null)
                return null;

            return (entry as TableQueryStatsSummaryEntry).TableQueryStatsSummary;
        }

        private void constructAndAddBaseEntry(ImportPhase importPhase)
        {
            addEntry(new BaseStatEntry(importPhase, getStarted(), getDuration()));
        }

        private void addEntry(BaseStatEntry entry)
        {
            ImportPhase importPhase = entry.ImportPhase;

            // Each phase can be recorded once; a second call for the same phase throws instead of
            // overwriting timing.
            if (entriesDictionary.ContainsKey(importPhase))
                throw new InvalidOperationException(string.Format("Can't register checkpoint twice (here '{0}')", importPhase));

            entriesDictionary.Add(importPhase, entry);
            // Later phases start where this one ended, so phases chain without gaps.
            lastEntry = entry;

            seriLogger.Debug(entry.ToString());
        }

        /// <summary>
        /// Gets the DateTime for when previous action has finish. If no previous action it is set to current time.
        /// </summary>
        /// <returns></returns>
        private DateTime getStarted()
        {
            // Using the previous phase's end instead of its logged time keeps phases contiguous:
            // Start at 10:00:00 with 0s, next logged at 10:00:05 is 10:00:00 + 5s.
            return lastEntry != null ? lastEntry.Started + lastEntry.TimeSpan : DateTime.UtcNow;
        }

        /// <summary>
        /// Get the duration from the end of the last phase (if any) up to the current time.
        /// If there is no last entry, the duration is measured from the current time.
        /// </summary>
        /// <returns></returns>
        private TimeSpan getDuration()
        {
            // With no earlier entry the duration is zero, which is what Start gets.
            DateTime endTime = lastEntry != null ? lastEntry.Started + lastEntry.TimeSpan : DateTime.UtcNow;

            return DateTime.UtcNow - endTime;
        }
    }

    /// <summary>
    /// Base class that holds most of the variables needed for outputing a timestamp.
    /// </summary>
    public class BaseStatEntry
    {
        public readonly ImportPhase ImportPhase;
        public readonly DateTime Started;
        public readonly TimeSpan TimeSpan;
        public readonly DateTime Ended;

        public BaseStatEntry(ImportPhase importPhase, DateTime started, TimeSpan timeSpan)
        {
            this.ImportPhase = importPhase;
            this.Started = started;
            this.TimeSpan = timeSpan;
            this.Ended = started + timeSpan; 
        }

        /// <summary>
        /// Makes a nice string format for outputing a timestamp to the user.
        /// </summary>
        public override string ToString()
        {
            return timespanToDisplay(TimeSpan) ?? "";
        }

        /// <summary>
        /// Output the import phase and a timespan in a format of hh:mm:ss.fff
        /// </summary>
        /// <param name="timeSpan"></param>
        /// <returns></returns>
        private string timespanToDisplay(TimeSpan timeSpan)
        {
            return ImportPhase.ToString().PadRight(ImportSupplierItemStatisticsUtil.LengthOfLongestImportPhase) + " [" + outputTimeSpan(timeSpan) + "]";
        }

        protected string outputTimeSpan(TimeSpan timeSpan)
        {
            // Hours use TotalHours so durations over a day show as e.g. 27:03:04.005 instead of
            // wrapping.
            return String.Format("{0:00}:{1:00}:{2:00}.{3:000}", (int)timeSpan.TotalHours, timeSpan.Minutes, timeSpan.Seconds, timeSpan.Milliseconds);
        }
    }

    /// <summary>
    /// Used by CheckPoints to save information about the TableQueryStatsSummary.
    /// </summary>
    public class TableQueryStatsSummaryEntry : BaseStatEntry
    {
        public readonly TableQueryStatsSummary TableQueryStatsSummary;

        public TableQueryStatsSummaryEntry(ImportPhase importPhase, DateTime started, TimeSpan timeSpan, TableQueryStatsSummary tableQueryStatsSummary)
            : base(importPhase, started, timeSpan)
        {
            TableQueryStatsSummary = tableQueryStatsSummary;
        }

        public override string ToString()
        {
            return string.Format("{0} - {1}", base.ToString(), TableQueryStatsSummary);
        }
    }

    /// <summary>
    /// Saves the information about the step when we Pre validates the import.
    /// </summary>
    public class PreValidateImportedDataEntry : BaseStatEntry
    {
        public readonly Int32 NoOfRows;
        public readonly Int32 NoOfColumns;
        public readonly Int32 NoOfFilledCells;

        public PreValidateImportedDataEntry(DateTime started, TimeSpan timeSpan, int noOfRows, int noOfColumns, int noOfFilledCells)
            : base(ImportPhase.PreValidateImportedData, started, timeSpan)
        {
            NoOfRows = noOfRows;
            NoOfColumns = noOfColumns;
            NoOfFilledCells = noOfFilledCells;
        }

        public override string ToString()
        {
                return String.Format("{0} - Rows: {1}, Columns: {2}, Filled out cells: {3}", base.ToString(), NoOfRows, NoOfColumns, NoOfFilledCells);
        }
    }

    public class UnzipBinariesEntry : BaseStatEntry
    {
        public readonly Int32 NoOfFiles;
        public readonly long ZipFileSize;

        public UnzipBinariesEntry(DateTime started, TimeSpan timeSpan, int noOfFiles, long zipFileSize)
            : base(ImportPhase.UnzipBinaries, started, timeSpan)
        {
            NoOfFiles = noOfFiles;
            ZipFileSize = zipFileSize;
        }

        public override string ToString()
        {
            return String.Format("{0} - Files: {1} (bytes: {2})", base.ToString(), NoOfFiles, Renraro.Jobs.DisplayHelper.BytesToDisplayString(ZipFileSize));
        }
    }
}
