/*
 * Turns a supplier-items query result into a DataTable for import-style files and, optionally, a
 * zip of the binary assets it references. exportPTableAndAssets is the single path behind every
 * public entry point. It validates the table and gets the supplier item ids, then loads
 * organization data and collects every binary value into a BinaryContainer. After that it builds
 * the table and finally the zip, each only when its ExportKind flag is set. The binary container
 * is filled and its file names fixed before any cell is written, because binary cells hold the
 * renamed file names it hands out.
 */
using Pims;
using Pims.Api;
using Pims.Api.Queries;
using Pims.CommonIE;
using Pims.Dal;
using Renraro.Api;
using Renraro.CommonImportExport;
using Renraro.CommonSuplierItemsImporterExporter;
using Renraro.ExporterCommon;
using Renraro.Model;
using Renraro.Model.ImporterCommon;
using Renraro.Model.ImporterExporterCommon;
using Renraro.Utils;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace Renraro.ExporterSupplierItems
{
    public static class SupplierItemsPTableToDataTable
    {
        /// <summary>
        /// Passes exportKind through unchanged, so the caller picks which of the two outputs are
        /// produced; an output whose flag is not set comes back null.
        /// </summary>
        public static void ExportPTable(ISesInfo sesInfo, IPTable pTable, ExportKind exportKind, CultureInfo culture, out DataTable dataTable, out Stream zippedBinariesStream)
        {
            exportPTableAndAssets(sesInfo, pTable, culture, exportKind, out dataTable, out zippedBinariesStream);
        }

        public static void ExportPTableToDataTableAndAssets(ISesInfo sesInfo, PTable pTable, CultureInfo culture, out DataTable dataTable, out Stream zippedBinariesStream)
        {
            exportPTableAndAssets(sesInfo, pTable, culture, ExportKind.All, out dataTable, out zippedBinariesStream);
        }

        public static DataTable ExportPTableToDataTable(ISesInfo sesInfo, PTable pTable, CultureInfo culture)
        {
            // The zip output is discarded here; with only the DataTable flag set it is never
            // built.
            exportPTableAndAssets(sesInfo, pTable, culture, ExportKind.DataTable, out var dataTable, out _);
            return dataTable;
        }

        public static Stream ExportAssetsToZippedStream(ISesInfo sesInfo, PTable pTable, CultureInfo culture)
        {
            // With only the ZippedAssets flag set, no DataTable is built, but validation and
            // binary collection still run in full.
            exportPTableAndAssets(sesInfo, pTable, culture, ExportKind.ZippedAssets, out var _, out Stream zippedStream);
            return zippedStream;
        }

        private static void exportPTableAndAssets(ISesInfo sesInfo, IPTable pTable, CultureInfo culture, ExportKind exportKind, out DataTable dataTable, out Stream zippedBinariesStream)
        {
            ICache cache = sesInfo.Cache;
            ITable tableDal = sesInfo.DAL.Table;
            ISupplierPortalGeneralSettings supplierPortal = cache.SupplierPortal.Get();
            ISupplierPortalExposedBaseFeaturesCache exposedBaseFeatures = cache.SupplierPortalExposedBaseFeatures;

            // The exposed base feature is looked up by the table's first base feature, or, when
            // the table has none, by the query's single From feature.
            ISupplierPortalExposedBaseFeature exposedBaseFeature = exposedBaseFeatures.GetByBaseFeatureId(pTable.BaseFeatures.FirstOrDefault()?.ID ?? pTable.LastQuery.From.SingleFeature?.ID);

            ICFeatures features = cache.Features;
            // A missing SupplierIdentifierFeatureId gives no feature here; Validate reports it.
            ICFeature supplierIdentifierFeature = supplierPortal.SupplierIdentifierFeatureId is int identifierFeatureId ? features.GetByID(identifierFeatureId) : null;

            IOrganizationsCache organizationsCache = cache.Organizations;
            List<string> languages = pTable.Columns.Cultures.Languages.ToList();

            // Validate PTable and find collection of supplier item ids ==================================
            ValidatePTable.Validate(supplierPortal, exposedBaseFeature, organizationsCache, pTable, culture, cache, out List<int> supplierItemIds);


            // Find OrganizationContainer contain all data needed ========================================
            fillOrganizationContainer(tableDal, null, cache, supplierIdentifierFeature, pTable.InContextOf.Feature, supplierItemIds, out OrganizationContainer organizationContainer);


            // Generate BinaryContainer containing all information about binaries ========================
            fillBinaryContainer(pTable, languages, out BinaryContainer binaryContainer);


            // Select the language to add when adding localized feature columns
            // find one of the user's favorite languages having a translation in the exported data.
            // if none is found, take any of the languages in the exported data.
            string selectableLanguage = getSelectableLanguage(sesInfo.CommonUserInfo.Languages, languages);

            // Export the data to DataTable ==================================================
            dataTable = doExportData(cache, pTable, culture, exportKind, languages, selectableLanguage, organizationContainer, binaryContainer);

            // Create ZippedBinariesStream if needed =============================================
            zippedBinariesStream = doGetZippedBinariesStream(sesInfo, pTable, exportKind, binaryContainer);
        }

        private static string getSelectableLanguage(List<string> userLanguages, List<string> pTableLanguages)
        {
            // Prefers the user's languages in their own order. Example: user ["de","en"] with
            // table ["en","fr"] gives "en"; user ["de"] gives the table's first language, "en"; an
            // empty table language list gives null.
            string selectableLanguage = userLanguages.FirstOrDefault(l => pTableLanguages.Contains(l));
            if (string.IsNullOrEmpty(selectableLanguage))
            {
                selectableLanguage = pTableLanguages.FirstOrDefault();
            }
            return selectableLanguage;
        }

        private static void fillOrganizationContainer(ITable tableDal, IDbTransaction trans, ICache cache, ICFeature supplierIdentifierFeature, ICFeature inContextOfFeature, List<int> supplierIds, out OrganizationContainer organizationContainer)
        {
            organizationContainer = OrganizationContainerHelper.GetOrganizationContainer(tableDal, trans, cache, supplierIdentifierFeature, inContextOfFeature, supplierIds);
        }

        /// <summary>
        /// Registers every binary value in the table, language by language where needed, so that
        /// file names can be made unique over the whole export. Cells and zip entries later both
        /// read names from this container.
        /// </summary>
        private static void fillBinaryContainer(IPTable pTable, List<string> languages, out BinaryContainer binaryContainer)
        {
            binaryContainer = new BinaryContainer();

            // Every column is visited for every row; non-binary features are skipped inside the
            // loop, once per row.
            foreach (IFeature binaryFeature in pTable.Columns)
            {
                foreach (PRow pRow in pTable.Rows)
                {
                    IValueBase iValueBase = pRow.GetValue(binaryFeature);
                    if (iValueBase == null || !binaryFeature.IsBinary)
                    {
                        // if not binary, or iValueBase is null
                        continue;
                    }

                    // Notice, we make the assumption that Pims.Api.Feature.LocalizableValues and
                    // Pims.Api.Feature.SelectValues determine whether IValueBase is Pims.Api.ValueForLanguages or
                    // Pims.Api.ValueForLanguageInvariant
                    bool valueForLanguages = binaryFeature.LocalizableValues && !binaryFeature.SelectValues;

                    // If ValueForLanguages we have to handle each language otherwise we use ""
                    List<string> useLanguages = !valueForLanguages ? new List<string> { "" } : languages;
                    // A language-invariant value gets the single placeholder "" so the loop body
                    // runs once. A localizable binary with languages en and fr reads
                    // GetSingles("en") and then GetSingles("fr").
                    foreach (string usingLanguage in useLanguages)
                    {
                        IEnumerable<ValueSingle> valueSingles = valueForLanguages ? iValueBase.GetSingles(usingLanguage) : iValueBase.GetSinglesLanguageInvariant();
                        foreach (ValueSingle vs in valueSingles)
                        {
                            FileInformation fi = new FileInformation(vs);

                            binaryContainer.Add(fi);
                        }
                    }
                }
            }

            // Now when all binaries are added ==========================
            binaryContainer.FixBadFileNamesAndRemoveCollisions();
        }

        private static DataTable doExportData(ICache cache, IPTable pTable, CultureInfo culture, ExportKind exportKind, List<string> languages, string selectableLanguage, OrganizationContainer organizationContainer, BinaryContainer binaryContainer)
        {
            DataTable dataTable = null;

            // ExportKind is tested as a bit flag, so any kind that includes the DataTable bit
            // builds the table.
            if ((exportKind & ExportKind.DataTable) > 0)
            {
                dataTable = createDataTable(cache, pTable, languages, selectableLanguage, out DataColumnContainer dataColumnContainer);
                exportRows(cache, pTable, dataTable, culture, dataColumnContainer, organizationContainer, binaryContainer);
            }

            return dataTable;
        }

        /// <summary>
        /// Builds the empty table and a map from feature and language to column. The supplier
        /// identifier and supplier key columns always come first. They are followed by the
        /// remaining table columns, apart from the base feature, in table column order.
        /// </summary>
        private static DataTable createDataTable(ICache cache, IPTable pTable, List<string> languages, string selectableLanguage, out DataColumnContainer dataColumnContainer)
        {
            DataTable dataTable = new DataTable();
            dataColumnContainer = new DataColumnContainer();

            // Do add columns for 2 'system-features'
            // Supplier Identifier
            // Supplier Key
            ISupplierPortalGeneralSettings supplierPortal = cache.SupplierPortal.Get();
            ISupplierPortalExposedBaseFeaturesCache exposedBaseFeatures = cache.SupplierPortalExposedBaseFeatures;
            ISupplierPortalExposedBaseFeature exposedBaseFeature = exposedBaseFeatures.GetByBaseFeatureId(pTable.BaseFeatures.FirstOrDefault()?.ID ?? pTable.LastQuery.From.SingleFeature?.ID);
            // The (int) casts rely on Validate having rejected missing identifier and key
            // settings; a null here would throw.
            Pims.Api.Feature supplierIdentifierFeature = getFeatureFromCache(cache, (int)supplierPortal.SupplierIdentifierFeatureId, pTable.Columns.CacheLanguagesWanted);
            Pims.Api.Feature supplierKeyFeature = getFeatureFromCache(cache, (int)exposedBaseFeature.KeyFeatureId, pTable.Columns.CacheLanguagesWanted);

            // to get 'system-features' to hit first.
            addColumn(supplierIdentifierFeature, null, dataTable, CommentedOut.No, dataColumnContainer);
            // Both system columns are added without a language and are never marked read-only.
            addColumn(supplierKeyFeature, null, dataTable, CommentedOut.No, dataColumnContainer);

            // Add columns for rest of the features
            List<IFeature> featuresToExport = getFeaturesToExport(exposedBaseFeature, pTable);

            // Find readonly-features
            HashSet<string> readonlyFeatures = new HashSet<string>(pTable.QueryOutputOptions.ReadOnlyFeatures, StringComparer.OrdinalIgnoreCase);

            // columns for 'system-features' are already created - do not add them again
            DistinctList<int> compoundKeyFeatures = new DistinctList<int>
            {
                (int)supplierPortal.SupplierIdentifierFeatureId,
                (int)exposedBaseFeature.KeyFeatureId
            };

            // Skipping the two system features keeps the earlier columns from being added twice;
            // DataTable.Columns.Add throws on a duplicate column name.
            foreach (IFeature f in featuresToExport.Where(f => !compoundKeyFeatures.Contains(f.ID)))
            {
                // If readonlyFeatures features are to be exported, they should be commented out
                CommentedOut commentedOut = readonlyFeatures.Contains(f.Name) ? CommentedOut.Yes : CommentedOut.No;

                // Column count per feature: a non-localizable feature gets one column, a
                // localizable select-value feature gets one column in selectableLanguage, and any
                // other localizable feature gets one column per language, so en and fr give two
                // columns.
                if (!f.LocalizableValues)
                { // if not LocalizableValues
                    addColumn(f, null, dataTable, commentedOut, dataColumnContainer);
                }
                else if (f.SelectValues)
                { // if selectValues
                    addColumn(f, selectableLanguage, dataTable, commentedOut, dataColumnContainer);
                }
                else
                {
                    // else a column is needed for each culture
                    foreach (string language in languages)
                    {
                        addColumn(f, language, dataTable, commentedOut, dataColumnContainer);
                    }
                }
            }

            return dataTable;
        }

        private static Pims.Api.Feature getFeatureFromCache(ICache cache, int featureId, List<string> languages)
        {
            ICFeature feature = cache.Features.GetByID(featureId);
            return new Pims.Api.Feature(feature, languages);
        }

        private static List<IFeature> getFeaturesToExport(ISupplierPortalExposedBaseFeature exposedBaseFeature, IPTable pTable)
        {
            return new List<IFeature>(pTable.Columns.Values.Where(f => exposedBaseFeature.BaseFeatureId != f.ID));
        }

        /// <summary>
        /// The column name comes from the feature name plus the optional language. A read-only
        /// feature keeps that name but gets a caption starting with the comment prefix, so only the
        /// caption marks it. The container keeps the feature and column under the same key, and
        /// rows are later filled by walking that container.
        /// </summary>
        private static void addColumn(IFeature feature, string language, DataTable dataTable, CommentedOut readOnly, DataColumnContainer dataColumnContainer)
        {
            FeatureNameLanguageExt fnl = new FeatureNameLanguageExt(feature.Name, language, FeatureNameLanguageKind.InputAndOutput);

            string columnName = fnl.ToImportColumnString();
            DataColumn dataColumn = dataTable.Columns.Add(columnName, typeof(object));
            dataColumn.Caption = readOnly == CommentedOut.No ? columnName : ExportConstants.ColumnCommentPrefix + columnName;

            // Remember feature together with fnl and dataColumn
            dataColumnContainer.Add(fnl, new FeatureAndDataColumn(feature, dataColumn));
        }

        private static void exportRows(ICache cache, IPTable pTable, DataTable dataTable, CultureInfo culture, DataColumnContainer dataColumnContainer, OrganizationContainer organizationContainer, BinaryContainer binaryContainer)
        {
            foreach (PRow pRow in pTable.Rows)
            {
                // Rows are added in the order of pTable.Rows, one DataRow per PRow.
                DataRow dataRow = dataTable.NewRow();

                assignValues(cache, pRow, dataRow, culture, dataColumnContainer, organizationContainer, binaryContainer);

                dataTable.Rows.Add(dataRow);
            }
        }

        /// <summary>
        /// Fills one row by walking every registered column. The supplier identifier column is
        /// filled from the organization data for the row's supplier, and every other column from
        /// the row's own value for that feature.
        /// </summary>
        private static void assignValues(ICache cache, PRow pRow, DataRow dataRow, CultureInfo culture, DataColumnContainer dataColumnContainer, OrganizationContainer organizationContainer, BinaryContainer binaryContainer)
        {
            // The settings are read again for each row; the same id decides which column is the
            // supplier identifier column.
            int? supplierIdentifierFeatureId = cache.SupplierPortal.Get().SupplierIdentifierFeatureId;

            // Loop trough all feature-language combinations
            foreach (FeatureNameLanguage fnl in dataColumnContainer)
            {
                IFeature feature = dataColumnContainer[fnl].Feature;

                if (feature != null)
                {
                    DataColumn dataColumn = dataColumnContainer[fnl].DataColumn;
                    if (feature.ID == supplierIdentifierFeatureId)
                    {
                        // Caller is responsible for supplierId not being null
                        assignSupplierIdentifierToCell(cache, pRow, dataRow, dataColumn, organizationContainer);
                    }
                    else
                    {
                        // If of type multi-value they need to be stringified
                        assignIValueBaseToCell(pRow.GetValue(feature), feature, fnl, dataRow, dataColumn, culture, binaryContainer);
                    }
                }
            }
        }

        private static void assignSupplierIdentifierToCell(ICache cache, PRow pRow, DataRow dataRow, DataColumn dataColumn, OrganizationContainer organizationContainer)
        {
            // SupplierId is cast without a check, relying on validation having rejected rows
            // without a supplier. An empty identifier stops the whole export, and the message
            // names the organization.
            string id = organizationContainer.GetSupplierIdentifier((int)pRow.SupplierId);
            if (string.IsNullOrEmpty(id))
            {
                IOrganization org = cache.Organizations.Get((int)pRow.SupplierId);
                throw new PExportSupplierIdentifierIsEmptyOrItemDoesNotExist($"Supplier Identifier value on Organization {org.Name} ({org.Abbreviation}) is either empty or does not exist.");
            }
            dataRow[dataColumn] = id;
        }

        /// <summary>
        /// Leaves the cell unset (DBNull) when the value is null or has no singles. A single value
        /// is stored as its raw object. Several values are joined into one import string, so two
        /// values 3 and 4 become "3", the separator, then "4".
        /// </summary>
        private static void assignIValueBaseToCell(IValueBase iValueBase, IFeature feature, FeatureNameLanguage featureNameLanguage, DataRow dataRow, DataColumn dataColumn, CultureInfo culture, BinaryContainer binaryContainer)
        {
            if (iValueBase == null)
            {
                return;
            }

            // When a feature is binary we need to use binaryContainer to obtain the correct file name
            IEnumerable<ValueSingle> valueSingles = featureNameLanguage.HasLanguage ? iValueBase.GetSingles(featureNameLanguage.Language) : iValueBase.GetSinglesLanguageInvariant();
            // For binaries the cell gets the file name assigned by the container, not the original
            // one, so cell text matches the entry name in the zip. The Guid cast assumes each
            // binary single has a BinaryID.
            IEnumerable<object> valuesForCell = feature.IsBinary ? valueSingles.Select(vs => binaryContainer.GetNewFileName((Guid)vs.BinaryID)) : valueSingles.Select(vs => (object)vs.Default);

            // We need to do this to avoid multiple enumeration warnings
            valuesForCell = valuesForCell.ToList();

            if (valuesForCell.Count() == 1)
            {
                // Use the value directly
                dataRow[dataColumn] = valuesForCell.First();
            }
            else if (valueSingles.Count() > 1)
            {
                // stringify all values
                // ; separated
                dataRow[dataColumn] = string.Join(CommonImportExportConstants.MultiValueSeparator, valuesForCell.Select(v => ValueUtil.ToImportString(v, culture)));
            }
        }

        private static Stream doGetZippedBinariesStream(ISesInfo sesInfo, IPTable pTable, ExportKind exportKind, BinaryContainer binaryContainer)
        {
            Stream zippedBinariesStream = null;

            // The per-file size check runs before anything is zipped, so an oversized asset fails
            // before any binary content is read for the zip.
            if ((exportKind & ExportKind.ZippedAssets) > 0)
            {
                ValidatePTable.ValidateBinaryContainer(sesInfo.DAL.Binaries, pTable, binaryContainer);

                zippedBinariesStream = createZippedBinariesStream(sesInfo.DAL.Binaries, binaryContainer);
            }

            return zippedBinariesStream;
        }

        /// <summary>
        /// Writes each registered binary into a zip entry named with its fixed file name. The
        /// archive is opened with leaveOpen true, so disposing it finishes the zip but leaves the
        /// MemoryStream usable for the caller.
        /// </summary>
        private static Stream createZippedBinariesStream(IBinaries binaries, BinaryContainer binaryContainer)
        {
            MemoryStream zippedStream = new MemoryStream(); // notice cannot use using since  stream must be given to the user outside of this function

            using (ZipArchive zipArchive = new ZipArchive(zippedStream, ZipArchiveMode.Create, true))
            {
                foreach (FileInformation fileInformation in binaryContainer)
                {
                    string fileName = fileInformation.NewFullFileName;
                    Guid guid = fileInformation.Guid;

                    // Full binary content is loaded here, once per file.
                    IBinaryDataInfo binaryData = binaries.GetBinaryData(guid, true, ImageSize.Original, BinaryVariantState.Original, null);

                    // Write content into a zip-entry with the fileName
                    using (BinaryWriter writer = new BinaryWriter(zipArchive.CreateEntry(fileName).Open()))
                    using (MemoryStream tempMemoryStream = new MemoryStream(binaryData.Data))
                    using (BinaryReader reader = new BinaryReader(tempMemoryStream, Encoding.UTF8, true))
                    {
                        // The whole buffer is copied in one read, with the length taken from the
                        // temporary stream; the (int) cast limits this to sizes that fit an int.
                        writer.Write(reader.ReadBytes((int)tempMemoryStream.Length));
                    }

                    // Check limit
                    long max = CommonLimits.GetMax(Repository.SupplierItems, MaxKind.ExportCompressedBinarySize);
                    // Checked after each entry, so the export fails at the first file that pushes
                    // the running compressed size over the repository limit.
                    if (zippedStream.Length > max)
                    {
                        throw new PExportedAssetFileBecomesTooLarge("The zip file exported containing assets becomes too large. Max compressed size allowed for all assets exported " + NumericUtils.GetNiceSizeString(max) + ".");
                    }
                }
            }

            return zippedStream;
        }
    }
}
