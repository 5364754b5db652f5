using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using Npgsql;
using Pims;
using Pims.Api;
using Pims.Api.Queries;
using Pims.Dal;
using Renraro.CommonImportExport;
using Renraro.ImporterCommon;
using Renraro.Model;
using Renraro.Model.Binaries;
using Renraro.Model.ImporterCommon;
using Renraro.Model.ImporterExporterCommon;
using Renraro.Model.ImporterStandardItems;
using Renraro.Model.SupplierPortal;
using Renraro.Security;
using PImportNumberOfSupplierItemsInLicenseExceeded = Renraro.ImporterPTableBased.PImportNumberOfSupplierItemsInLicenseExceeded;

namespace Renraro.ImporterStandardItems
{
    /// <summary>
    /// The staged import of items from a workbook, on the importers' common base: the sheet is read
    /// into the import's DataTable, each column header names a feature (and language, comment and
    /// id designator), the key column's cells are converted and validated and name the items to
    /// read; each further cell is converted to import values, validated, and assigned through the
    /// common base (which tells changed values from unchanged ones, merges or overwrites multiple
    /// values and looks selectable values up). A key no item has makes a new item (NewItemHandling).
    /// Cells of image and file features name files of the assets zip. Items and files are written
    /// in one transaction, unless the operating mode only validates. A column of a localizable
    /// feature without a language is in the data language.
    /// </summary>
    internal class StagedItemsImporter : CommonDataTableToPTable
    {
        private readonly Repository repository;
        private readonly OperatingMode operatingMode;
        private readonly string dataLanguage;
        private ZipBinaryContainer zipBinaryContainer;
        private ValueModifiedChecker valueModifiedChecker;

        private class Column
        {
            public int Index;
            public DataColumn DataColumn;
            public FeatureNameLanguageExt FeatureNameLanguage;
            public ICFeature CFeature;
            public string Language;
        }

        public StagedItemsImporter(ImportKind importKind, ISesInfo sesInfo, ICommonImportSettings settings, ICommonTypesConverter converter, Repository repository,
            OperatingMode operatingMode, string dataLanguage, Invoker invoker, CancellationToken cancellationToken)
            : base(importKind, sesInfo, null)
        {
            _settings = settings;
            _converter = converter;
            _statistics = new Renraro.ImporterCommon.Statistics.CommonStatistics();
            _invoker = invoker;
            _cancellationToken = cancellationToken;
            this.repository = repository;
            this.operatingMode = operatingMode;
            this.dataLanguage = dataLanguage ?? "";
        }

        /// <summary>Supplier items: the column (the supplier identifier) that is no value but names a new item's organization.</summary>
        public string SupplierColumnName { get; set; }
        /// <summary>Supplier items: the organization of a new item, by the supplier column's cells.</summary>
        public Func<IEnumerable<string>, IDictionary<string, int>> GetSupplierIds { get; set; }
        public SupplierItemStatus NewItemStatus { get; set; }

        public int ItemsInserted { get; private set; }
        public int ItemsUpdated { get; private set; }
        public int BinariesUploaded { get; private set; }
        public int Warnings => noOfWarnings;

        public void Import(Stream excelStream, Stream assetStream, string keyColumnName, int? headerRow, int? firstDataRow, ImportMappings mappings = null)
        {
            if (excelStream == null)
                throw new ArgumentNullException(nameof(excelStream), "No workbook to import.");
            doImport();

            applyImportPhase(ImportPhase.LoadAndConvertExcelToDataTable);
            DataTable importDataTable = ExcelToDataTable.LoadDataTableFromStream(excelStream, out _excelRowLookup, headerRow, firstDataRow);
            applyMappings(importDataTable, mappings);
            List<Column> columns = readColumns(importDataTable, out Column supplierColumn);
            _commonColumnMapping = new ColumnMappingContainer(columns.Select(c => (c.DataColumn.ColumnName, c.FeatureNameLanguage)));
            Column keyColumn = string.IsNullOrEmpty(keyColumnName) ? columns.FirstOrDefault()
                : columns.FirstOrDefault(c => string.Equals(c.DataColumn.ColumnName, keyColumnName, StringComparison.OrdinalIgnoreCase) || string.Equals(c.CFeature.Name, keyColumnName, StringComparison.OrdinalIgnoreCase));
            if (keyColumn == null)
                throw new PImportColumnCouldNotBeRecognized($"The workbook has no key column '{keyColumnName}'.", 0);
            ICFeature baseCFeature = _featureCache.GetCFeatureByNameOrId(_settings.BaseFeatureName)
                ?? throw new PImportInternalException($"There is no base feature '{_settings.BaseFeatureName}'.");

            applyImportPhase(ImportPhase.UnzipBinaries);
            zipBinaryContainer = ZipBinaryContainer.CreateBinaryContainer(repository, assetStream);
            valueModifiedChecker = new ValueModifiedChecker(_sesInfo.DAL.Binaries);

            DatabaseUtil.UpdateDatabase(_sesInfo.ConnectionString, null, trans => importRows(importDataTable, columns, keyColumn, supplierColumn, baseCFeature, trans));
        }

        /// <summary>
        /// With mappings, a workbook header names the column's feature through its mapping (feature,
        /// language, by item id); a column mapped not to be imported is left out like a commented-out one.
        /// </summary>
        private static void applyMappings(DataTable importDataTable, ImportMappings mappings)
        {
            if (mappings == null)
                return;
            int mappingNo = 0;
            foreach (ImportMapping mapping in mappings)
            {
                mappingNo++;
                DataColumn column = importDataTable.Columns[mapping.ExcelHeader];
                if (column == null)
                    throw new PImportMappingExcelHeaderDoesNotExistInDataTable($"The workbook has no column '{mapping.ExcelHeader}'.", mappingNo);
                column.ColumnName = mapping.DoImport
                    ? new FeatureNameLanguageExt(mapping.FeatureNameOrId, mapping.Language, idDesignator: mapping.IsByItemId ? IdDesignator.HasIdDesignator : IdDesignator.NoIdDesignator).ToImportColumnString()
                    : CommonImportExportConstants.CommentOutChar + mapping.ExcelHeader;
            }
        }

        /// <summary>The columns to import: commented-out columns are left out, every other header must name a feature.</summary>
        private List<Column> readColumns(DataTable importDataTable, out Column supplierColumn)
        {
            var columns = new List<Column>();
            supplierColumn = null;
            foreach (DataColumn dataColumn in importDataTable.Columns)
            {
                var column = new Column { Index = dataColumn.Ordinal, DataColumn = dataColumn };
                ColumnNameUtil.SplitColumnName(dataColumn.ColumnName, out string featureNameOrId, out _, out CommentKind commentKind, out _);
                if (commentKind == CommentKind.CommentedOut)
                    continue;
                if (_featureCache.GetCFeatureByNameOrId(featureNameOrId) == null && !ColumnNameUtil.IsCleanBaseFeatureDesignator(featureNameOrId))
                    throw new PImportColumnCouldNotBeRecognized($"The column '{dataColumn.ColumnName}' names no feature.", dataColumn.Ordinal + 1);
                column.FeatureNameLanguage = FeatureNameLanguageUtil.CreateFeatureNameLanguageFromColumnName(_featureCache, dataColumn.ColumnName, _settings.BaseFeatureName);
                column.CFeature = _featureCache.GetCFeatureByNameOrId(column.FeatureNameLanguage.Name);
                column.Language = column.FeatureNameLanguage.HasLanguage ? column.FeatureNameLanguage.Language
                    : column.CFeature.LocalizableValues && !column.CFeature.SelectValues ? dataLanguage : "";
                if (SupplierColumnName != null && string.Equals(column.CFeature.Name, SupplierColumnName, StringComparison.OrdinalIgnoreCase))
                    supplierColumn = column;
                else
                    columns.Add(column);
            }
            return columns;
        }

        private void importRows(DataTable importDataTable, List<Column> columns, Column keyColumn, Column supplierColumn, ICFeature baseCFeature, IDbTransaction trans)
        {
            var tableDal = (Table)_sesInfo.DAL.Table;

            // The keys, each once: a key twice in the workbook is refused.
            applyImportPhase(ImportPhase.PreValidateImportedData);
            var keys = new List<(DataRow Row, int RowNo, ImportValue Key, string Text)>();
            var keyRows = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
            int rowNo = 0;
            foreach (DataRow dataRow in importDataTable.Rows)
            {
                rowNo++;
                object keyCellValue = dataRow[keyColumn.DataColumn];
                if (TypeConversionUtil.IsEmptyValue(keyCellValue))
                    continue;
                var keyCell = new Cell(keyColumn.Index + 1, rowNo, CellKind.DataTable);
                List<ImportValue> keyValues = TypeConversionUtil.GetCellValueAsImportValues(keyCellValue, keyColumn.FeatureNameLanguage, keyColumn.CFeature.DataType,
                    MultiValueHierarchyKind.None, _converter, keyCell, out _);
                var key = new StandardItemsKey(keyValues[0]);
                if (!doesExplicitValidate(keyValues, new Feature(keyColumn.CFeature, null), BaseKind.IsNotBase, IsKeyFeature.FeatureIsKeyFeature, addToLogCurrentPhase, keyCell, key))
                    continue;
                string keyText = ValueSingle.ToDefaultText(keyValues[0].Default);
                if (keyRows.TryGetValue(keyText, out int firstRowNo))
                    throw new PImportKeyDuplicate($"The key '{keyText}' is in row {_excelRowLookup.GetExcelRowNo(firstRowNo)} and in row {_excelRowLookup.GetExcelRowNo(rowNo)}.", keyCell);
                keyRows.Add(keyText, rowNo);
                keys.Add((dataRow, rowNo, keyValues[0], keyText));
            }

            applyImportPhase(ImportPhase.ReadCurrentItemsIntoPTable);
            List<string> languages = columns.Select(c => c.Language).Where(l => l.Length > 0).Distinct(StringComparer.OrdinalIgnoreCase).ToList();
            PTable items = tableDal.ExecuteQuery(new PXmlQuery(new XDocument(new XElement("Query",
                new XElement("Select", new XAttribute("languages", string.Join(",", languages)), columns.Select(c => c.CFeature.ID).Distinct().Select(id => new XElement("Feature", new XAttribute("id", id)))),
                new XElement("From", new XAttribute("id", baseCFeature.ID), new XAttribute("repository", repository)),
                new XElement("Where", new XElement("Clause", new XAttribute("id", keyColumn.CFeature.Name), new XAttribute("operator", "In"), keys.Select(k => new XElement("Value", k.Text))))))),
                SecurityHandling.ReadAndWrite, trans);
            Feature keyFeature = items.Columns[keyColumn.CFeature.Name];
            Dictionary<string, List<PRow>> rowsByKey = items.Rows.Where(r => r.GetValue(keyFeature) != null)
                .GroupBy(r => r.GetValue(keyFeature).GetString(null), StringComparer.OrdinalIgnoreCase).ToDictionary(g => g.Key, g => g.ToList(), StringComparer.OrdinalIgnoreCase);
            Feature baseFeature = items.Columns[baseCFeature.Name] ?? new Feature(baseCFeature, languages);

            SelectableFeatureContainer selectableFeatureContainer = null;
            List<Column> valueColumns = columns.Where(c => c != keyColumn).ToList();
            if (valueColumns.Any(c => c.CFeature.SelectValues))
                selectableFeatureContainer = getSelectableFeatureContainer(getItemCountEvaluater(trans, tableDal, importDataTable), importDataTable,
                    valueColumns.Select(c => c.FeatureNameLanguage).ToList(), baseCFeature, trans, tableDal);
            IDictionary<string, int> supplierIds = supplierColumn == null ? null
                : GetSupplierIds(keys.Select(k => Convert.ToString(k.Row[supplierColumn.DataColumn]).Trim()).Distinct(StringComparer.OrdinalIgnoreCase));

            // Supplier items: the count starts at the supplier items stored and grows with each new
            // item, so the licence's limit covers both.
            long supplierItemCount = _importKind == ImportKind.SupplierItems ? countSupplierItems(trans) : 0;

            applyImportPhase(ImportPhase.ApplyImportedDataToPTable);
            foreach ((DataRow dataRow, int keyRowNo, ImportValue keyValue, string keyText) in keys)
            {
                throwIfCancellationRequested();
                var key = new StandardItemsKey(keyValue);
                var keyCell = new Cell(keyColumn.Index + 1, keyRowNo, CellKind.DataTable);
                PRow item;
                bool isNew = false;
                if (rowsByKey.TryGetValue(keyText, out List<PRow> found))
                {
                    if (found.Count > 1)
                    {
                        addToLogCurrentPhase(LogLevel.Warning, $"{found.Count} items have {keyColumn.CFeature.Name} '{keyText}'; none is changed.", key, keyCell);
                        continue;
                    }
                    item = found[0];
                }
                else if (_settings.NewItemHandling == NewItemHandling.IgnoreValue)
                {
                    addToLogCurrentPhase(LogLevel.Warning, $"No item has {keyColumn.CFeature.Name} '{keyText}'; the row is skipped.", key, keyCell);
                    continue;
                }
                else if (_settings.NewItemHandling == NewItemHandling.Fail)
                    throw new InvalidOperationException($"Row {_excelRowLookup.GetExcelRowNo(keyRowNo)}: no item has {keyColumn.CFeature.Name} '{keyText}'.");
                else
                {
                    int? supplierId = null;
                    string identifier = null;
                    if (supplierIds != null)
                    {
                        identifier = Convert.ToString(dataRow[supplierColumn.DataColumn]).Trim();
                        if (!supplierIds.TryGetValue(identifier, out int id))
                            throw new InvalidOperationException($"Row {_excelRowLookup.GetExcelRowNo(keyRowNo)}: no organization has the supplier identifier '{identifier}'.");
                        supplierId = id;
                    }
                    if (_importKind == ImportKind.SupplierItems)
                        throwIfSupplierItemCountExceeded(++supplierItemCount, keyRowNo, new SupplierCompoundKey(identifier, keyText));
                    item = items.AddNewRow(_getNextItemId(), 0, supplierId, NewItemStatus, null, baseFeature, null,
                        supplierId.HasValue ? ItemBrand.SupplierPortal : ItemBrand.Default, 0, _commonUserInfo?.UserId, _commonUserInfo?.UserId);
                    rowsByKey[keyText] = new List<PRow> { item };
                    isNew = true;
                    ItemsInserted++;
                }

                bool changed = false;
                foreach (Column column in isNew ? columns : valueColumns)
                {
                    var cell = new Cell(column.Index + 1, keyRowNo, CellKind.DataTable);
                    object cellValue = dataRow[column.DataColumn];
                    Feature feature = items.Columns[column.CFeature.Name];
                    IValueBase existing = item.GetValue(feature);
                    if (TypeConversionUtil.IsCurrentValueToBeDeleted(cellValue, _settings.EmptyCellHandling))
                    {
                        if (existing != null)
                            changed |= deleteValue(existing, item, feature, column.Language, out _) == Updated.Updated;
                        continue;
                    }
                    if (TypeConversionUtil.IsEmptyValue(cellValue))
                        continue;
                    List<ImportValue> importValues = TypeConversionUtil.GetCellValueAsImportValues(cellValue, column.FeatureNameLanguage, feature.DataType,
                        feature.GetMultiValueHierarchyKind(), _converter, cell, out _);
                    if (!doesExplicitValidate(importValues, feature, BaseKind.IsNotBase, column == keyColumn ? IsKeyFeature.FeatureIsKeyFeature : IsKeyFeature.FeatureIsNotKeyFeature, addToLogCurrentPhase, cell, key))
                        continue;
                    changed |= assignImportedValueToNonBase(item, column.FeatureNameLanguage, valueModifiedChecker, existing ?? emptyValue(feature), feature, column.Language,
                        importValues, selectableFeatureContainer, cell, key, out _, out _) == Updated.Updated;
                }
                if (changed && !isNew)
                    ItemsUpdated++;
            }

            if (operatingMode == OperatingMode.UploadAndCreateXmlInDb)
            {
                if (selectableFeatureContainer != null)
                    writeNewSelectableItems(items, selectableFeatureContainer, tableDal, trans);
                applyImportPhase(_importKind == ImportKind.SupplierItems ? ImportPhase.WriteSupplierItems : ImportPhase.WriteStandardItems);
                tableDal.Update(items, trans);
                applyImportPhase(ImportPhase.UploadBinaries);
                uploadBinaries(zipBinaryContainer, _sesInfo.DAL.Binaries, trans);
                BinariesUploaded = zipBinaryContainer?.NoOfFiles(ZipFileKind.ToUpload) ?? 0;
            }
        }

        private static long countSupplierItems(IDbTransaction trans)
        {
            using var command = new NpgsqlCommand("SELECT count(*) FROM Items WHERE Repository = @repository", (NpgsqlConnection)trans.Connection, (NpgsqlTransaction)trans);
            command.Parameters.AddWithValue("repository", (int)Repository.SupplierItems);
            return (long)command.ExecuteScalar();
        }

        /// <summary>
        /// The count may reach the licence's number of supplier items but not pass it, unless the
        /// licence has unlimited supplier items. An organization user is told to contact the company
        /// instead of being shown the number.
        /// </summary>
        private void throwIfSupplierItemCountExceeded(long supplierItemCount, int rowNo, SupplierCompoundKey key)
        {
            IPimsLicense license = _sesInfo.License;
            if (!license.UnlimitedSupplierItems && supplierItemCount > license.NumberOfSupplierItems)
            {
                string tail = _commonUserInfo?.IsOrganizationUser == true
                    ? $"Please contact {_sesInfo.Cache.Settings.Get<CompanySettings>()?.Name}."
                    : $"The maximum number of items allowed which is {license.NumberOfSupplierItems}.";
                throw new PImportNumberOfSupplierItemsInLicenseExceeded($"The required number of Supplier Items cannot be created due to license-restrictions. {tail}", rowNo, key);
            }
        }

        /// <summary>
        /// The selectable values the import made (UnknownSelectableValueHandling.Create) got
        /// temporary (negative) ids: they are written as items of their base feature, parents
        /// before children, and the items' values then name their stored ids.
        /// </summary>
        private void writeNewSelectableItems(PTable items, SelectableFeatureContainer selectableFeatureContainer, ITable tableDal, IDbTransaction trans)
        {
            applyImportPhase(ImportPhase.WriteMissingSelectableItems);
            var newItems = new List<(Feature BaseFeature, int Id, int ParentId, string Language, string Text)>();
            foreach (IFeature baseFeature in selectableFeatureContainer)
            {
                SelectableValueSingleContainer singleContainer = selectableFeatureContainer.GetSelectableValueSingleContainer(baseFeature);
                foreach (string language in singleContainer)
                {
                    SelectableImportValueContainer valueContainer = singleContainer[language];
                    foreach (int id in valueContainer.Where(id => id < 0).ToList())
                    {
                        ImportValue importValue = valueContainer.GetImportValueForItemId(id);
                        newItems.Add(((Feature)baseFeature, id, valueContainer.IsHierarchical ? importValue.RowParentItemId : 0,
                            language == "NoLanguage" ? "" : language, ValueSingle.ToDefaultText(importValue.Default)));
                    }
                }
            }
            var storedIds = new Dictionary<int, int>();
            while (newItems.Count > 0)
            {
                var level = newItems.Where(n => n.ParentId >= 0 || storedIds.ContainsKey(n.ParentId)).ToList();
                if (level.Count == 0)
                    throw new PImportInternalException("New selectable values name parents that are not made.");
                var table = new PTable { Repository = Repository.StandardItems };
                foreach (var newItem in level)
                {
                    IValueBase value = newItem.BaseFeature.LocalizableValues && newItem.Language.Length > 0 ? new ValueSingleVariant(newItem.BaseFeature) : new ValueSingle(newItem.BaseFeature, newItem.Text);
                    (value as ValueSingleVariant)?.Set(newItem.Language, newItem.Text);
                    if (!table.Columns.Contains(newItem.BaseFeature))
                        table.Columns.Add(newItem.BaseFeature);
                    table.AddNewRow(newItem.Id, newItem.ParentId < 0 ? storedIds[newItem.ParentId] : newItem.ParentId, null, default, null, newItem.BaseFeature, value,
                        ItemBrand.Default, 0, _commonUserInfo?.UserId, _commonUserInfo?.UserId);
                }
                tableDal.Update(table, out Pims.Dal.Update.ItemIdMap itemIdMap, out _, trans);
                foreach (KeyValuePair<int, int> stored in itemIdMap)
                    storedIds[stored.Key] = stored.Value;
                newItems.RemoveAll(level.Contains);
            }
            foreach (PRow row in items.Rows)
                foreach (Feature feature in items.Columns.Where(f => f.SelectValues))
                    foreach (ValueSingle single in allSingles(row.GetValue(feature)))
                        if (single.Item < 0)
                            single.Item = storedIds[single.Item.Value];
        }

        private static IEnumerable<ValueSingle> allSingles(IValueBase value)
        {
            switch (value)
            {
                case ValueSingle single:
                    return new[] { single };
                case ValueMultiple multiple:
                    return multiple;
                case ValueSingleVariant singleVariant:
                    return singleVariant.Values;
                case ValueMultiVariant multiVariant:
                    return multiVariant.Values.SelectMany(m => m);
                default:
                    return Enumerable.Empty<ValueSingle>();
            }
        }

        /// <summary>A value of the feature's kind with nothing in it, for the common base to fill.</summary>
        private static IValueBase emptyValue(Feature feature)
        {
            bool localized = feature.LocalizableValues && !feature.SelectValues;
            if (feature.MultiValues)
                return localized ? new ValueMultiVariant(feature) : new ValueMultiple(feature);
            return localized ? new ValueSingleVariant(feature) : new ValueSingle(feature);
        }

        /// <summary>A cell of an image or file feature names a file of the assets zip; an unchanged file leaves the value as it is.</summary>
        protected override Updated assignExplicitBinaryValueSingle(ValueModifiedChecker valueModifiedChecker, IFeature feature, ImportValue importValue, ValueSingle valueSingle)
        {
            string fileName = importValue.String;
            if (!fileInZip(fileName, importValue.Cell))
                return Updated.NotUpdated;
            if (!valueModifiedChecker.IsModifiedBinaryValueSingle(valueSingle, zipBinaryContainer.GetStream(fileName)))
                return Updated.NotUpdated;
            assignBinaryIdAndFileNameToValueSingle(valueSingle, fileName, zipBinaryContainer.GetNewGuid(fileName, (BinaryDataType)feature.DataType));
            return Updated.Updated;
        }

        /// <summary>
        /// Supplier items: the files of the cell become the feature's values; files already there
        /// and unchanged keep their value, files no longer named are removed.
        /// </summary>
        protected override Updated assignExplicitBinaryValueMultipleForSupplierItems(ValueModifiedChecker valueModifiedChecker, ValueMultiple valueMultiple, IFeature feature,
            List<ImportValue> importValueList, Cell cell, List<ValueSingle> modifiedValueSingles, out BinaryOperationContainer binaryOperationContainer)
        {
            binaryOperationContainer = ImageUpdateResolver.ResolveBinaryMultiValueOperations(valueModifiedChecker, valueMultiple, importValueList,
                zipBinaryContainer ?? new ZipBinaryContainer(new Dictionary<string, MemoryStream>()));
            if (binaryOperationContainer.All(o => o.OperationKind == OperationKind.None || o.OperationKind == OperationKind.Missing && !fileInZip(o.FileName, cell)))
                return Updated.NotUpdated;
            List<ValueSingle> existing = valueMultiple.ToList();
            valueMultiple.Clear();
            foreach (BinaryOperation operation in binaryOperationContainer)
            {
                if (operation.OperationKind == OperationKind.None)
                    valueMultiple.Add(existing.First(v => string.Equals(v.FileName, operation.FileName, StringComparison.OrdinalIgnoreCase)));
                else if (operation.OperationKind == OperationKind.Add || operation.OperationKind == OperationKind.Overwrite)
                {
                    ValueSingle valueSingle = valueMultiple.AddNew();
                    assignBinaryIdAndFileNameToValueSingle(valueSingle, operation.FileName, zipBinaryContainer.GetNewGuid(operation.FileName, (BinaryDataType)feature.DataType));
                    modifiedValueSingles.Add(valueSingle);
                }
            }
            return Updated.Updated;
        }

        /// <summary>Whether the assets zip has the file; if not, the import fails or warns (BinaryCantRetrieveHandling).</summary>
        private bool fileInZip(string fileName, Cell cell)
        {
            if (zipBinaryContainer != null && zipBinaryContainer.DoesFileExists(fileName))
                return true;
            string message = $"The file '{fileName}' is not in the assets.";
            if (_settings.BinaryCantRetrieveHandling == BinaryCantRetrieveHandling.ThrowException)
                throw new PImportFailedToRetrieveBinary(message, cell, fileName);
            addToLogCurrentPhase(LogLevel.Warning, message, null, cell);
            return false;
        }
    }
}
