/*
 * Records an import as an ordered list of timed phases that follow each other with no gaps. Each
 * CheckPoint_ method builds an entry that starts where the previous entry ended and lasts until
 * now. It then appends the entry and remembers it as the latest. Some checkpoints record nothing
 * when their counts show no work. The read methods report on this list: the total span,
 * table-query counts added up over all entries, one phase's table-query summary, and the upload
 * counts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renraro.Model.ImporterStandardItems;
using Pims.Dal.Stats;

namespace Renraro.ImporterCommon.Statistics
{
    public class CommonStatistics : ICommonStatistics
    {
        /// <summary>
        /// Entries in the order they were recorded. TotalDuration and CheckPoint_Completed depend
        /// on the first element being the earliest.
        /// </summary>
        protected List<BaseStatEntry> entriesList = new List<BaseStatEntry>();

        public CommonStatistics()
        {
        }

        /// <summary>
        /// Runs from the first entry's start to the last entry's end, or is a zero TimeSpan when
        /// nothing is recorded. Each checkpoint starts where the previous entry ended, so this
        /// equals the sum of the entries' durations.
        /// </summary>
        public TimeSpan TotalDuration
        {
            get
            {
                if (!this.entriesList.Any())
                {
                    return new TimeSpan();
                }

                var firstEntry = this.entriesList.First();
                var lastEntry = this.entriesList.Last();

                return lastEntry.Ended - firstEntry.Started;
            }
        }

        /// <summary>
        /// The most recent entry; getStarted and getDuration measure the next phase from its end.
        /// It stays null until the first entry is added.
        /// </summary>
        protected BaseStatEntry lastEntry;

        /// <summary>
        /// The first checkpoint, should be called as early as possible in the Import/Conversion.
        /// Used to time the first part of the import .. before we know of the table/schema we are importing into 
        /// (thus avoiding a super long loading genericly setting table/schema of the import.).
        /// </summary>
        public BaseStatEntry CheckPoint_Start() {
            // When there is no earlier entry, getStarted returns now and getDuration is only the
            // gap between two clock reads. The start entry therefore mostly marks the beginning of
            // the timeline.
            return this.addEntry(new StartEntry(getStarted(), getDuration()));
        }

        /// <summary>
        /// Checkpoint marking when Excel workbook is loaded and all its values has been converted to .Net types and placed in the DataTable columns.
        /// It is the placing of values in the DataTable columns that is most parsing consuming, due to boxing of the Excel values to .Net types
        /// </summary>
        public BaseStatEntry CheckPoint_LoadAndConvertExcelToDataTable(int noOfColumns, int noOfRows)
        {
            return this.addEntry(new LoadAndConvertExcelToDataTableEntry(getStarted(), getDuration(), noOfColumns, noOfRows));
        }

        public BaseStatEntry CheckPoint_UnzipBinaries(int noOfFiles, long zipFileSize, long unzippedFileSize)
        {
            // With no files, no entry is made and null is returned. The time is not lost: it is
            // counted in the next checkpoint that is recorded, because that one starts at the last
            // recorded end.
            if (noOfFiles > 0)
            {
                return this.addEntry(new UnzipBinariesEntry(getStarted(), getDuration(), noOfFiles, zipFileSize, unzippedFileSize));
            }
            return null;
        }

        public BaseStatEntry CheckPoint_PreValidateImportedData(int rows, int columns, int filledCells)
        {
            return this.addEntry(new PreValidateImportedDataEntry(getStarted(), getDuration(), rows, columns, filledCells));
        }


        public BaseStatEntry CheckPoint_ReadSelectableItems(int noOfFeaturesAllItemsRead, int noOfFeaturesOnlyAddressedRead, int noOfItems, int noOfValues)
        {
            // Skipped when no features were read at all; item and value counts alone do not create
            // an entry.
            if (noOfFeaturesAllItemsRead + noOfFeaturesOnlyAddressedRead > 0)
            {
                return addEntry(new ReadSelectableItemsEntry(getStarted(), getDuration(), noOfFeaturesAllItemsRead, noOfFeaturesOnlyAddressedRead, noOfItems, noOfValues));
            }
            return null;
        }

        public BaseStatEntry CheckPoint_ReadCurrentItemsIntoPTable(int noOfKeysLookingFor, int noOfItemsFound, int noOfSpecsFound)
        {
            return addEntry(new ReadCurrentItemsIntoPTableEntry(getStarted(), getDuration(), noOfKeysLookingFor, noOfItemsFound, noOfSpecsFound));
        }

        /// <summary>
        /// Checkpoint: Let PFD merge the imported data with the current state of the Application.
        /// </summary>
        public BaseStatEntry CheckPoint_ApplyImportedDataToPTable(int itemsInserted, int itemsUpdated, int specsInserted, int specsUpdated, int specsDeleted)
        {
            // Recorded only if at least one of the five counts is positive; when all are zero,
            // null is returned.
            if (new List<int> { itemsInserted, itemsUpdated, specsInserted, specsUpdated, specsDeleted }.Any(i => i > 0))
            {
                return addEntry(new ApplyImportedDataToPTableEntry(getStarted(), getDuration(), itemsInserted, itemsUpdated, specsInserted, specsUpdated, specsDeleted));
            }
            return null;
        }

        /// <summary>
        /// Checkpoint: Upload binaries to Renraro
        /// </summary>
        public BaseStatEntry CheckPoint_UploadBinaries(int noOfFiles, long noOfBytes)
        {
            // Same skip rule as the unzip checkpoint: zero files records nothing and returns null.
            if (noOfFiles > 0)
            {
                return addEntry(new UploadBinariesEntry(getStarted(), getDuration(), noOfFiles, noOfBytes));
            }
            return null;
        }

        public BaseStatEntry CheckPoint_Completed(Renraro.Model.ImporterStandardItems.OperatingMode operatingMode, CommonImporterResult importerResult, Exception exceptionCaught, ImportPhase? failedImportPhase)
        {
            // Needs at least one earlier entry, because First() throws on an empty list.
            // totalDuration covers the whole run up to now, while the completed entry's own
            // duration covers only the time since the previous checkpoint.
            DateTime startedEntry0 = this.entriesList.First().Started;
            TimeSpan totalDuration = DateTime.UtcNow - startedEntry0;

            return addEntry(new CompletedEntry(
                                getStarted(),
                                getDuration(),
                                totalDuration,
                                operatingMode,
                                importerResult,
                                exceptionCaught,
                                failedImportPhase));
        }

        /// <summary>
        /// Adds up the named count over every table-query summary entry. With none recorded, the
        /// result comes from a fresh empty summary.
        /// </summary>
        public int GetAggregateCount(SummaryAggregateKind summaryAggregateKind)
        {
            return getAggregateTableStatsSummary().GetAggregateCount(summaryAggregateKind);
        }

        private TableQueryStatsSummary getAggregateTableStatsSummary()
        {
            var tableQueryStatsSummaryEntries = entriesList.OfType<TableQueryStatsSummaryEntry>();
            // Combines the summaries left to right with Add, starting from a new empty summary.
            return tableQueryStatsSummaryEntries.Select(tqse => tqse.TableQueryStatsSummary).Aggregate(new TableQueryStatsSummary(), (s1, s2) => s1.Add(s2));
        }

        public TableQueryStatsSummary GetTableQueryStatsSummaryForImportPhase(ImportPhase importPhase)
        {
            // Only the first entry with this phase is used; null means the phase was never
            // recorded.
            var statEntry = entriesList.FirstOrDefault(e => e.ImportPhase == importPhase);
            if (statEntry == null)
            {
                return null;
            }

            return (statEntry as TableQueryStatsSummaryEntry).TableQueryStatsSummary;
        }

        public BinaryStats GetBinaryStats()
        {
            // The UploadBinaries entry exists only if CheckPoint_UploadBinaries saw files;
            // otherwise null is returned.
            var statEntry = entriesList.FirstOrDefault(e => e.ImportPhase == ImportPhase.UploadBinaries);
            if (statEntry == null)
            {
                return null;
            }

            return new BinaryStats((statEntry as UploadBinariesEntry).NoOfFiles, (statEntry as UploadBinariesEntry).NoOfBytes);
        }

        public override string ToString()
        {
            // Prints only the total duration, not the individual entries.
            string s = string.Format("Total duration: {0}", this.TotalDuration);
            return s;
        }

        #region private funcs

        /// <summary>
        /// Every checkpoint goes through here, so the list and lastEntry always change together.
        /// The entry is returned so callers can log it.
        /// </summary>
        protected BaseStatEntry addEntry(BaseStatEntry entry)
        {
            ImportPhase importPhase = entry.ImportPhase;
            this.entriesList.Add(entry);
            this.lastEntry = entry;
            return entry;
        }

        /// <summary>
        /// Start of the next entry: the end of the last one, or now when nothing is recorded.
        /// Example: a last entry that started at 10:00:00 and lasted 5 s makes the next one start
        /// at 10:00:05.
        /// </summary>
        protected DateTime getStarted()
        {
            if (this.lastEntry == null)
            {
                return DateTime.UtcNow;
            }
            return this.lastEntry.Started + this.lastEntry.Duration;
        }

        /// <summary>
        /// Time from the last entry's end until now, or close to zero when there is no entry. In
        /// the same example, a checkpoint at 10:00:12 gets a duration of 7 s.
        /// </summary>
        protected TimeSpan getDuration()
        {
            var lastEnded = lastEntry != null ? lastEntry.Started + lastEntry.Duration : DateTime.UtcNow;
            TimeSpan duration = DateTime.UtcNow - lastEnded;

            return duration;
        }

        #endregion private funcs
    }
}
