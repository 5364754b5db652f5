/*
 * Turns binary references in the import table's cells (file paths or URLs, base64 data, or entries
 * in a zip file) into loaded binary data and, in upload mode, swaps in matching binaries that
 * already exist before uploading the rest with generated previews. DoUploadImagesToBinaryData must
 * run first: it fills the shared cell-string container that Any, ContainsKey, GetBinaryData and
 * the two list getters read, and it sets the stats. Data flows from
 * getBinaryCellStringsFromImportDataTable to loading per cell, then an optional exchange against
 * Binaries, an exchange against BinaryData, and finally the upload. A cell that fails either
 * aborts the import or is logged and dropped, depending on BinaryCantRetrieveHandling.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Renraro.CommonImportExport;
using Renraro.CommonImportExport.CommonStandardItems;
using Renraro.Logic;
using Renraro.Logic.CommonImportExport;
using Renraro.Logic.Utils;
using Renraro.Model;
using Renraro.Model.Binaries;
using Renraro.Model.ImporterCommon;
using Renraro.Model.ImporterExporterCommon;
using Renraro.Model.ImporterStandardItems;
using Renraro.Utils;
using Pims.Api.Import;
using Pims.Dal;

namespace Renraro.ImporterCommon {

    public class BinaryProvider : IDisposable {
        private readonly int _sessionId;
        private readonly IBinaryDataDb _binaryDataDb;
        private readonly IBinaries _binariesDb;
        private readonly ICommonTypesConverter _commonTypesConverter;
        private readonly ICommonImportSettings _settings;
        private readonly ICFeatures _featureCache;
        /// <summary>
        /// May be null when no zip file was supplied; only cells of kind FilePathInZipFile need it,
        /// and for them a null container becomes a per-cell retrieval error.
        /// </summary>
        private readonly ZipBinaryContainer _zipBinaryContainer;
        private readonly ICommonColumnMappingContainer _commonColumnMapping;
        private readonly CancellationToken _cancellationToken;

        /// <summary>
        /// Null until DoUploadImagesToBinaryData runs, so calling the lookup members before that
        /// throws NullReferenceException; it is reassigned at each stage of that method and
        /// disposed by Dispose.
        /// </summary>
        private BinaryCellStringContainer _binaryCellStringContainer;

        /// <summary>
        /// Stays null until DoUploadImagesToBinaryData completes, which the property below
        /// enforces.
        /// </summary>
        private BinaryProviderStats _binaryProviderStats;

        public BinaryProvider(
            int sessionId,
            IBinaryDataDb binaryDataDb,
            IBinaries binariesDb,
            ICommonImportSettings settings,
            ICommonTypesConverter commonTypesConverter,
            ICFeatures featureCache,
            ZipBinaryContainer zipBinaryContainer,
            ICommonColumnMappingContainer commonColumnMapping,
            CancellationToken cancellationToken
        ) {
            _sessionId = sessionId;
            _binaryDataDb = binaryDataDb;
            _binariesDb = binariesDb;
            _settings = settings;
            _commonTypesConverter = commonTypesConverter;
            _featureCache = featureCache;
            _zipBinaryContainer = zipBinaryContainer;
            _commonColumnMapping = commonColumnMapping;
            _cancellationToken = cancellationToken;
        }

        public void Dispose() {
            // The null-conditional makes Dispose do nothing when DoUploadImagesToBinaryData never
            // ran.
            _binaryCellStringContainer?.Dispose();
        }

        public BinaryProviderStats BinaryProviderStats {
            get {
                if (_binaryProviderStats == null) {
                    throw new Exception("Cannot access BinaryProviderStats before DoUploadImagesToBinaryData has been called");
                }
                return _binaryProviderStats;
            }
        }

        public bool Any() {
            return _binaryCellStringContainer.Any();
        }

        public bool ContainsKey(IBinaryCellString cellString) {
            return _binaryCellStringContainer.ContainsKey(cellString);
        }

        public IBinaryData GetBinaryData(IBinaryCellString binaryCellString) {
            return _binaryCellStringContainer[binaryCellString];
        }

        public List<IBinaryData> GetBinaryDataListWhichOriginsFromBinaries() {
            return _binaryCellStringContainer.GetBinaryDataListWhichOriginsFromBinaries();
        }

        public List<IBinaryData> GetBinaryDataListWhichOriginsFromBinaryData() {
            return _binaryCellStringContainer.GetBinaryDataListWhichOriginsFromBinaryData();
        }

        public async Task<BinaryProviderStats> DoUploadImagesToBinaryData(
            DataTable importDataTable,
            List<FeatureNameLanguageExt> allFeatureNameLanguages,
            AddToLogMessageDelegate addToLogMessage,
            OperatingMode operatingMode,
            int commandTimeout
        ) {
            // Set to an empty container before the await, so that if loading throws, the field is
            // empty rather than null and Any and Dispose still work.
            _binaryCellStringContainer = new BinaryCellStringContainer();
            var binaryCellStringsToImport = await this.getBinaryCellStringContainerWithBinaryData(importDataTable, allFeatureNameLanguages, addToLogMessage);
            _binaryCellStringContainer = binaryCellStringsToImport;

            // Only this mode touches the database; in other modes the container keeps the freshly
            // loaded entries with origin BinaryDataToImport, and the stats are built from them.
            if (operatingMode == OperatingMode.UploadAndCreateXmlInDb && binaryCellStringsToImport.Any()) {
                // Replace the images having identical origin in Binaries and then upload to BinaryData
                var replacedIdenticalBinaries = _settings.AlreadyExistingBinariesHandling == AlreadyExistingBinariesHandling.Replace
                                                    ? this.exchangeBinaryDataWithTheOnesAlreadyInBinaries(binaryCellStringsToImport)
                                                    : binaryCellStringsToImport;
                // Entries this exchange leaves with an origin other than BinaryDataToImport are
                // passed through unchanged by uploadToDatabaseIfNecessary, so only the remaining
                // new data is uploaded.
                var replacedIdenticalBinaryData = _binaryDataDb.ExchangeBinaryDataWithTheOnesAlreadyInBinaryData(_sessionId, replacedIdenticalBinaries, commandTimeout);

                // upload to db if necessary
                _binaryCellStringContainer = await uploadImportedToDatabase(replacedIdenticalBinaryData, addToLogMessage, commandTimeout);
            }

            // Built from the final container, so in upload mode cells whose preview generation
            // failed under LogMessage handling are not counted.
            _binaryProviderStats = new BinaryProviderStats(_binaryCellStringContainer.GetAllBinaryData());
            return _binaryProviderStats;
        }

        /// <summary>
        /// Builds a new container instead of editing the input; entries for which
        /// uploadToDatabaseIfNecessary returns null are left out, so the result can hold fewer
        /// cells than the input. Cancellation is checked after each entry, so an upload already in
        /// progress finishes first.
        /// </summary>
        private async Task<BinaryCellStringContainer> uploadImportedToDatabase(BinaryCellStringContainer binaryValuesToImport, AddToLogMessageDelegate addToLogMessage, int commandTimeout) {
            if (!binaryValuesToImport.Any()) {
                // Nothing to update, just return
                return binaryValuesToImport;
            }
            var binaryValuesToReplaceImport = new BinaryCellStringContainer();
            foreach (var binaryCellString in binaryValuesToImport) {
                var binaryData = binaryValuesToImport[binaryCellString];
                var binaryDataToReplace = await this.uploadToDatabaseIfNecessary(binaryCellString, binaryData, addToLogMessage, commandTimeout);
                if (binaryDataToReplace != null) {
                    binaryValuesToReplaceImport.Add(binaryCellString, binaryDataToReplace);
                }
                this._cancellationToken.ThrowIfCancellationRequested();
            }
            return binaryValuesToReplaceImport;
        }

        /// <summary>
        /// Only data with origin BinaryDataToImport is uploaded; data taken from Binaries or
        /// BinaryData is returned as it is. A null result means preview generation failed and was
        /// only logged.
        /// </summary>
        private async Task<IBinaryData> uploadToDatabaseIfNecessary(IBinaryCellString binaryCellString, IBinaryData binaryData, AddToLogMessageDelegate addToLogMessage, int commandTimeout) {
            IBinaryData ret;
            if (binaryData.Origin == BinaryOrigin.BinaryDataToImport) {
                // The using disposes the preview-bearing copy once UploadToDatabase has returned;
                // the caller keeps only the object that UploadToDatabase returns.
                using var generatedData = await this.generatePreviews(binaryCellString, binaryData, addToLogMessage);
                if (generatedData != null) {
                    ret = _binaryDataDb.UploadToDatabase(generatedData, commandTimeout);
                } else {
                    ret = null;
                }
            } else {
                ret = binaryData;
            }
            return ret;
        }

        private async Task<IBinaryData> generatePreviews(IBinaryCellString binaryCellString, IBinaryData binaryData, AddToLogMessageDelegate addToLogMessage) {
            try {
                var dataType = (BinaryDataType)binaryCellString.DataType;
                // The byte array serves both for preview generation and, through data.Length, as
                // the size stored on the new BinaryData.
                var data = Utils.JobBinaryReadUtil.ToByteArray(binaryData.BinaryStream.Data, true);
                ImagePreviewData generatedPreview;
                switch (dataType) {
                    // Plain files get an empty preview object, so no preview is generated for
                    // them.
                    case BinaryDataType.File:
                        generatedPreview = new ImagePreviewData();
                        break;
                    case BinaryDataType.Image:
                        generatedPreview = await Pims.Dal.Images.TryGeneratePreviewsAsync(dataType, binaryData.FileExtension, data, this._cancellationToken);
                        // A null preview is turned into an exception so that the catch below
                        // handles it according to BinaryCantRetrieveHandling, like any other
                        // failure.
                        if (generatedPreview == null) {
                            throw new PImportFailedToGeneratePreviews("Failed to generate previews for image (reason unknown).");
                        }
                        break;
                    default:
                        throw new Exception(string.Format("Unknown {0} '{1}'", nameof(BinaryDataType), dataType));
                }
                // Copies every field of the original except the size, which comes from the byte
                // array, and the generated preview; the .Value reads throw if the id, checksum or
                // session id is null, and that also lands in the catch.
                return new BinaryData(binaryData.Origin, binaryData.BinaryId.Value, binaryData.FileName, binaryData.FileExtension, binaryData.DataType, data.Length, binaryData.CheckSum.Value, binaryData.SessionId.Value, binaryData.Modified, binaryData.BinaryStream, generatedPreview);
            } catch (Exception ex) {
                string errorIntroduction = getErrorRetrievingBinaryError(binaryCellString) ?? "";
                var errorMessage = "Error message received was '" + ex.Message + "'.";
                switch (this._settings.BinaryCantRetrieveHandling) {
                    case BinaryCantRetrieveHandling.ThrowException:
                        throw new PImportFailedToRetrieveBinary(errorIntroduction + "\r\n" + errorMessage, binaryCellString.Cell, binaryCellString.CellString);
                    case BinaryCantRetrieveHandling.LogMessage:
                        addToLogMessage(LogLevel.Warning, errorIntroduction + " " + errorMessage, null, binaryCellString.Cell);
                        return null;
                    default:
                        throw new PImportInternalCellException(string.Format("Unknown {0} '{1}'", nameof(BinaryCantRetrieveHandling), this._settings.BinaryCantRetrieveHandling), binaryCellString.Cell, null);
                }
            }
        }

        /// <summary>
        /// Keys are kept, but each imported value equal under BinaryDataEqualityComparer to a
        /// binary already in Binaries is replaced by that stored binary. For example, two cells
        /// pointing to the same new file stay new, while a cell matching a stored binary gets the
        /// stored one.
        /// </summary>
        private BinaryCellStringContainer exchangeBinaryDataWithTheOnesAlreadyInBinaries(BinaryCellStringContainer importCellStringContainer) {
            var allBinariesWrapped = this.getAllBinaryDataFromCurrentBinariesTable();
            var ret = new BinaryCellStringContainer();
            foreach (var cellString in importCellStringContainer) {
                var imported = importCellStringContainer[cellString];
                if (allBinariesWrapped.TryGetValue(imported, out var onDatabase)) {
                    // The imported copy is no longer referenced once it is replaced, so it is
                    // disposed here to release its stream.
                    imported.Dispose();
                    ret.Add(cellString, onDatabase);
                } else {
                    ret.Add(cellString, imported);
                }
            }
            return ret;
        }

        /// <summary>
        /// When the table returns several equal binaries, the set keeps the first one seen, and
        /// that one is what matching imports receive.
        /// </summary>
        private HashSet<IBinaryData> getAllBinaryDataFromCurrentBinariesTable() {
            var ret = new HashSet<IBinaryData>(new BinaryDataEqualityComparer());
            foreach (var b in _binariesDb.GetBinaryDataForImportFromBinaries()) {
                if (!ret.Contains(b)) {
                    ret.Add(b);
                }
            }
            return ret;
        }

        /// <summary>
        /// Each distinct cell string is loaded once; the ContainsKey check skips keys already
        /// present. New entries get an empty Guid and origin BinaryDataToImport, which marks them
        /// for upload later. Cells that fail under LogMessage handling are not added.
        /// </summary>
        private async Task<BinaryCellStringContainer> getBinaryCellStringContainerWithBinaryData(DataTable importDataTable, List<FeatureNameLanguageExt> allFeatureNameLanguages, AddToLogMessageDelegate addToLogMessage) {
            var cellStringsFromData = this.getBinaryCellStringsFromImportDataTable(importDataTable, allFeatureNameLanguages);
            var ret = new BinaryCellStringContainer();

            foreach (var importCellString in cellStringsFromData) {
                if (!ret.ContainsKey(importCellString)) {
                    // Get image data
                    ImportBinaryData imageData = await this.tryGetBinaryDataForCell(importCellString, addToLogMessage);
                    if (imageData != null) {
                        var binaryData = new BinaryData(BinaryOrigin.BinaryDataToImport, Guid.Empty, importCellString.DataType, this._sessionId, imageData);
                        ret.Add(importCellString, binaryData);
                    }
                    // Cancellation is checked only after each new cell string is processed, so a
                    // load already in progress is not interrupted by this check.
                    this._cancellationToken.ThrowIfCancellationRequested();
                }
            }
            return ret;
        }

        private async Task<ImportBinaryData> tryGetBinaryDataForCell(IBinaryCellString binaryCellString, AddToLogMessageDelegate addToLogMessage) {
            try {
                switch (binaryCellString.Kind) {
                    // Paths, URLs and base64 strings are all resolved by BinaryImporterDataHelper;
                    // only zip entries are read here.
                    case CellStringKind.FilePathOrUrl:
                    case CellStringKind.Base64Data: {
                            return await BinaryImporterDataHelper.GetBinaryData(Guid.Empty, binaryCellString.DataType, binaryCellString.CellString, this._cancellationToken);
                        }
                    case CellStringKind.FilePathInZipFile: {
                            // For example, "img/photo.JPG" gives the file name "photo" and the
                            // extension "JPG", because TrimStart removes the leading dot, while
                            // FilePath keeps the full "img/photo.JPG".
                            var fileName = Path.GetFileNameWithoutExtension(binaryCellString.CellString);
                            var fileExtension = Path.GetExtension(binaryCellString.CellString).TrimStart('.');

                            if (this._zipBinaryContainer == null) {
                                throw new ArgumentException("No zip-file supplied. Cannot find file '" + binaryCellString.CellString + "'");
                            }
                            if (!this._zipBinaryContainer.DoesFileExists(binaryCellString.CellString)) {
                                throw new System.IO.FileNotFoundException("File '" + binaryCellString.CellString + "' was not found in zip-file");
                            }
                            var fileStream = this._zipBinaryContainer.GetStream(binaryCellString.CellString);
                            // The stream is rewound so that the checksum covers the whole entry;
                            // the same stream is then wrapped in BinaryStream and stays open for
                            // later reads.
                            fileStream.Seek(0, SeekOrigin.Begin);
                            var checksum = ByteArrayUtils.GetSqlServerBinaryChecksum(fileStream);

                            var importBinaryData = new ImportBinaryData {
                                FileName = fileName,
                                FileExtension = fileExtension,
                                FilePath = binaryCellString.CellString,
                                Checksum = checksum,
                                BinaryStream = new BinaryStream(fileStream)
                            };

                            return importBinaryData;
                        }
                    default:
                        throw new Exception(string.Format("Unknown {0} '{1}'", nameof(CellStringKind), binaryCellString.Kind));
                }
            } catch (Exception ex) {
                string errtext = getErrorRetrievingBinaryError(binaryCellString) ?? "";
                var errorMessage = "Error message received was '" + ex.Message + "'.";
                switch (this._settings.BinaryCantRetrieveHandling) {
                    case BinaryCantRetrieveHandling.ThrowException:
                        throw new PImportFailedToRetrieveBinary(errtext + "\r\n" + errorMessage, binaryCellString.Cell, binaryCellString.CellString);
                    case BinaryCantRetrieveHandling.LogMessage:
                        addToLogMessage(LogLevel.Warning, errtext + " " + errorMessage, null, binaryCellString.Cell);
                        return null;
                    default:
                        throw new PImportInternalCellException(string.Format("Unknown {0} '{1}'", nameof(BinaryCantRetrieveHandling), this._settings.BinaryCantRetrieveHandling), binaryCellString.Cell, null);
                }
            }
        }

        private static string getErrorRetrievingBinaryError(IBinaryCellString binaryCellString) {
            return string.Format("Failed to retrive image. Kind is '{0}' and cell-value found was '{1}'.", binaryCellString.Kind, binaryCellString.CellString);
        }

        /// <summary>
        /// Collects the distinct binary cell strings from every column that maps to a binary
        /// feature without an id designator. Cells are numbered from 1, so the second column of the
        /// first row becomes Cell(2, 1). A single cell may yield several cell strings when the
        /// feature takes multiple values, and the DistinctList removes duplicates across the whole
        /// table.
        /// </summary>
        public DistinctList<IBinaryCellString> getBinaryCellStringsFromImportDataTable(DataTable importDataTable, List<FeatureNameLanguageExt> allFeatureNameLanguages) {
            var ret = new DistinctList<IBinaryCellString>(new BinaryCellStringEqualityComparer());
            var fnlConsideringBinary = getBinaryColumnsNotHavingIdDesignator(allFeatureNameLanguages, this._featureCache);

            var currRow = 1;
            foreach (DataRow row in importDataTable.Rows) {
                var colNo = 1;
                foreach (DataColumn column in importDataTable.Columns) {
                    // Find out if it is a binary column
                    var fnl = this._commonColumnMapping.GetFeatureNameLanguageExtFromColumnName(column.ColumnName, BehaviorIfNotFound.ReturnNull);

                    // Only process if it is a binary column
                    if (fnl != null && fnlConsideringBinary.Contains(fnl)) {
                        var cellStrVal = row[column];
                        // Cells that are empty or hold the delete marker produce no binary and are
                        // never loaded.
                        if (!TypeConversionUtil.IsEmptyValue(cellStrVal) && !TypeConversionUtil.IsDeleteValue(cellStrVal)) {
                            var cell = new Cell(colNo, currRow, CellKind.Normal);
                            var cFeature = this._featureCache.GetCFeatureByNameOrId(fnl.Name);
                            var convertedToImportValues = TypeConversionUtil.GetImportValues(cellStrVal, cFeature.DataType, FeatureUtil.GetMultiValueHierarchyKind(cFeature), this._commonTypesConverter, fnl.Name, cell);
                            var convertedToCellString = TypeConversionUtil.ConvertImportValueListToBinaryCellString(convertedToImportValues, cell, cFeature.DataType);
                            ret.AddRange(convertedToCellString);
                        }
                    }
                    colNo++;
                }
                currRow++;
            }
            return ret;
        }

        private HashSet<FeatureNameLanguageExt> getBinaryColumnsNotHavingIdDesignator(List<FeatureNameLanguageExt> allFeatureNameLanguages, ICFeatures featureCache) {
            // The comparer matches on name and language, so the Contains check in the row loop
            // finds a column's mapping by those two values only.
            return new HashSet<FeatureNameLanguageExt>(allFeatureNameLanguages.Where(fnl => featureCache.GetCFeatureByNameOrId(fnl.Name).IsBinary() && !fnl.HasIdDesignator), new FeatureNameLanguageEqualityComparer(FeatureNameLanguageCompareKind.ConsiderNameAndLanguage));
        }
    }
}
