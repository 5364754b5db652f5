using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using ClosedXML.Excel;
using Pims;
using Pims.Api;
using Pims.Api.Queries;
using Pims.Dal;
using Renraro.Model.ImporterStandardItems;

namespace Renraro.ImporterStandardItems
{
    /// <summary>
    /// The part the item importers share: reads the first worksheet of a workbook (a header row of
    /// feature names, then one item per row), finds each row's item by its key column and writes
    /// the row's values to it through the item store (DAL.Table); a row whose key finds no item
    /// becomes a new item of the base feature. The files of an assets zip are stored as binaries
    /// first, so that cells of image/file features can name them. Cells of a multi-value feature
    /// hold several values separated by ';' (an escaped '\;' stays in the value); values of a
    /// localizable feature are written in the import language. Everything is written in one
    /// transaction. NewItemHandling says what a row with an unknown key does (create an item,
    /// be skipped with a warning, or fail the import), EmptyCellHandling whether an empty cell
    /// keeps or deletes the value, MultiValueHandling whether a multi-value cell replaces the
    /// values or adds the ones not there yet. For supplier items, the supplier-identifier column
    /// (the supplier portal's setting) is not a value: it names the organization of new items.
    /// </summary>
    internal class ExcelItemUpdater
    {
        private readonly ISesInfo sesInfo;
        private readonly string baseFeatureName;
        private readonly string language;
        private readonly Repository repository;
        private readonly Dictionary<string, Guid> binaryIdByFileName = new Dictionary<string, Guid>(StringComparer.OrdinalIgnoreCase);

        public ExcelItemUpdater(ISesInfo sesInfo, string baseFeatureName, string language, Repository repository = Repository.StandardItems)
        {
            this.sesInfo = sesInfo;
            this.baseFeatureName = baseFeatureName;
            this.language = language;
            this.repository = repository;
        }

        public NewItemHandling NewItemHandling { get; set; } = NewItemHandling.CreateItem;
        public EmptyCellHandling EmptyCellHandling { get; set; } = EmptyCellHandling.KeepValues;
        public MultiValueHandling MultiValueHandling { get; set; } = MultiValueHandling.Replace;
        /// <summary>False: the rows are read and checked, nothing is written.</summary>
        public bool WriteChanges { get; set; } = true;

        public int ItemsInserted { get; private set; }
        public int ItemsUpdated { get; private set; }
        public int BinariesUploaded { get; private set; }
        public List<string> Warnings { get; } = new List<string>();

        public void Import(Stream excelStream, Stream assetStream, string keyColumnName, int headerRow, int firstDataRow, CancellationToken token)
        {
            if (excelStream == null)
                throw new ArgumentNullException(nameof(excelStream), "No workbook to import.");

            if (assetStream != null)
                uploadAssets(assetStream, token);

            using (var workbook = new XLWorkbook(excelStream))
            {
                IXLWorksheet sheet = workbook.Worksheets.First();
                IXLRangeAddress used = sheet.RangeUsed()?.RangeAddress;
                if (used == null)
                    return;
                int lastColumn = used.LastAddress.ColumnNumber, lastRow = used.LastAddress.RowNumber;
                var headers = Enumerable.Range(1, lastColumn).Select(c => sheet.Cell(headerRow, c).GetString().Trim()).ToList();
                string keyName = string.IsNullOrEmpty(keyColumnName) ? headers.FirstOrDefault() : keyColumnName;
                int keyIndex = headers.FindIndex(h => string.Equals(h, keyName, StringComparison.OrdinalIgnoreCase));
                if (keyIndex < 0)
                    throw new InvalidOperationException($"The workbook has no key column '{keyName}'.");

                // Columns whose header starts with the comment prefix, and empty headers, are not imported.
                var columns = new List<(int index, ICFeature feature)>();
                for (int column = 0; column < headers.Count; column++)
                {
                    if (headers[column].Length == 0 || headers[column].StartsWith("#", StringComparison.Ordinal))
                        continue;
                    ICFeature feature = sesInfo.Cache.Features.GetCFeatureByNameOrId(headers[column]);
                    if (feature == null)
                        throw new InvalidOperationException($"The column '{headers[column]}' names no feature.");
                    columns.Add((column, feature));
                }

                // Supplier items: the supplier-identifier column names each row's organization.
                int? supplierIdentifierFeatureId = repository == Repository.SupplierItems ? sesInfo.Cache.SupplierPortal?.Get()?.SupplierIdentifierFeatureId : null;
                (int index, ICFeature feature) supplierColumn = columns.FirstOrDefault(c => c.feature.ID == supplierIdentifierFeatureId);
                if (supplierColumn.feature != null)
                    columns.Remove(supplierColumn);

                var keys = new List<(int row, string key)>();
                for (int row = firstDataRow; row <= lastRow; row++)
                {
                    string key = sheet.Cell(row, keyIndex + 1).GetString().Trim();
                    if (key.Length > 0)
                        keys.Add((row, key));
                }

                Dictionary<string, int> supplierIdByIdentifier = supplierColumn.feature == null ? null
                    : readSupplierIds(supplierColumn.feature, keys.Select(k => sheet.Cell(k.row, supplierColumn.index + 1).GetString().Trim()).Distinct().ToList());
                PTable items = readItems(headers[keyIndex], columns.Select(c => c.feature), keys.Select(k => k.key).Distinct().ToList());
                Feature keyFeature = items.Columns[headers[keyIndex]];
                var rowsByKey = items.Rows.Where(r => r.GetValue(keyFeature) != null).GroupBy(r => r.GetValue(keyFeature).GetString(language), StringComparer.OrdinalIgnoreCase)
                    .ToDictionary(g => g.Key, g => g.ToList(), StringComparer.OrdinalIgnoreCase);
                Feature baseFeature = items.BaseFeatures.First();

                foreach ((int row, string key) in keys)
                {
                    token.ThrowIfCancellationRequested();
                    PRow item;
                    if (rowsByKey.TryGetValue(key, out List<PRow> found))
                    {
                        if (found.Count > 1)
                        {
                            Warnings.Add($"Row {row}: {found.Count} items have {headers[keyIndex]} '{key}'; none is changed.");
                            continue;
                        }
                        item = found[0];
                        ItemsUpdated++;
                    }
                    else if (NewItemHandling == NewItemHandling.IgnoreItem)
                    {
                        Warnings.Add($"Row {row}: no item has {headers[keyIndex]} '{key}'; the row is skipped.");
                        continue;
                    }
                    else if (NewItemHandling == NewItemHandling.Fail)
                        throw new InvalidOperationException($"Row {row}: no item has {headers[keyIndex]} '{key}'.");
                    else
                    {
                        int? supplierId = null;
                        if (supplierIdByIdentifier != null)
                        {
                            string identifier = sheet.Cell(row, supplierColumn.index + 1).GetString().Trim();
                            if (!supplierIdByIdentifier.TryGetValue(identifier, out int id))
                                throw new InvalidOperationException($"Row {row}: no organization has the supplier identifier '{identifier}'.");
                            supplierId = id;
                        }
                        item = items.AddNewRow(-1, 0, supplierId, default, null, baseFeature, null, supplierId.HasValue ? ItemBrand.SupplierPortal : ItemBrand.Default, 0, null, null);
                        rowsByKey[key] = new List<PRow> { item };
                        ItemsInserted++;
                    }
                    foreach ((int column, ICFeature cFeature) in columns)
                        setValue(item, items.Columns[cFeature.Name], sheet.Cell(row, column + 1).GetString(), row);
                }

                if (WriteChanges)
                    DatabaseUtil.UpdateDatabase(sesInfo.ConnectionString, null, transaction => sesInfo.DAL.Table.Update(items, transaction));
            }
        }

        private PTable readItems(string keyFeatureName, IEnumerable<ICFeature> features, List<string> keys)
        {
            var query = new XElement("Query",
                new XElement("Select", new XAttribute("languages", language ?? ""), features.Select(f => new XElement("Feature", new XAttribute("id", f.ID)))),
                new XElement("From", new XAttribute("id", baseFeatureName), new XAttribute("repository", repository)),
                new XElement("Where", new XElement("Clause", new XAttribute("id", keyFeatureName), new XAttribute("operator", "In"), keys.Select(k => new XElement("Value", k)))));
            return sesInfo.DAL.Table.ExecuteQuery(new PXmlQuery(query), SecurityHandling.ReadAndWrite);
        }

        /// <summary>The organizations by supplier identifier: the value their identifier item (a standard item) has for the feature.</summary>
        private Dictionary<string, int> readSupplierIds(ICFeature supplierIdentifierFeature, List<string> identifiers)
        {
            var query = new XElement("Query",
                new XElement("Select", new XElement("Feature", new XAttribute("id", supplierIdentifierFeature.ID))),
                new XElement("From", new XAttribute("id", baseFeatureName), new XAttribute("repository", Repository.StandardItems)),
                new XElement("Where", new XElement("Clause", new XAttribute("id", supplierIdentifierFeature.ID), new XAttribute("operator", "In"), identifiers.Select(i => new XElement("Value", i)))));
            PTable identifierItems = sesInfo.DAL.Table.ExecuteQuery(new PXmlQuery(query), SecurityHandling.ReadAndWrite);
            var result = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
            foreach (PRow row in identifierItems.Rows)
                if (sesInfo.Cache.Organizations?.GetBySupplierIdentifierItemId(row.ItemID)?.Id is int organizationId)
                    result[row.GetValue(identifierItems.Columns[0])?.GetString(null) ?? ""] = organizationId;
            return result;
        }

        /// <summary>Writes the cell's text as the item's value of the feature (an empty cell removes the value).</summary>
        private void setValue(PRow item, Feature feature, string text, int row)
        {
            if (text.Length == 0)
            {
                if (EmptyCellHandling == EmptyCellHandling.DeleteValues)
                    item.DeleteValue(feature);
                return;
            }
            List<ValueSingle> singles = (feature.MultiValues ? splitOnSemicolons(text) : new List<string> { text })
                .Select(t => toValueSingle(feature, t.Trim(), row)).Where(v => v != null).ToList();
            if (singles.Count == 0)
                return;
            if (feature.MultiValues)
            {
                if (feature.LocalizableValues && !feature.SelectValues)
                    throw new NotSupportedException($"Feature '{feature.Name}': several values per language are not imported.");
                var multiple = new ValueMultiple(feature);
                if (MultiValueHandling == MultiValueHandling.Merge && item.GetValue(feature) is ValueMultiple existing)
                    foreach (ValueSingle old in existing)
                        multiple.Add(old);
                foreach (ValueSingle single in singles)
                    if (!multiple.Any(v => v.BinaryID == single.BinaryID && string.Equals(v.Default, single.Default, StringComparison.Ordinal)))
                        multiple.Add(single);
                item.SetValue(multiple);
            }
            else if (feature.LocalizableValues && !feature.SelectValues)
            {
                var variant = item.GetValue(feature) as ValueSingleVariant ?? new ValueSingleVariant(feature);
                variant.Set(language ?? "", singles[0]);
                item.SetValue(variant);
            }
            else
                item.SetValue(singles[0]);
        }

        private ValueSingle toValueSingle(Feature feature, string text, int row)
        {
            if (!((IFeature)feature).IsBinary)
                return new ValueSingle(feature, text);
            if (!binaryIdByFileName.TryGetValue(text, out Guid binaryId))
            {
                Warnings.Add($"Row {row}: the file '{text}' of {feature.Name} is not in the assets.");
                return null;
            }
            return new ValueSingle(feature) { BinaryID = binaryId, FileName = text };
        }

        private static List<string> splitOnSemicolons(string text)
        {
            var values = new List<string>();
            var current = new System.Text.StringBuilder();
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] == '\\' && i + 1 < text.Length && text[i + 1] == ';')
                    current.Append(text[++i]);
                else if (text[i] == ';')
                {
                    values.Add(current.ToString());
                    current.Clear();
                }
                else
                    current.Append(text[i]);
            }
            values.Add(current.ToString());
            return values.Where(v => v.Trim().Length > 0).ToList();
        }

        private void uploadAssets(Stream assetStream, CancellationToken token)
        {
            Renraro.Formatters.StreamZipper.UnzipStream(assetStream, out Dictionary<string, MemoryStream> files, out _);
            foreach (KeyValuePair<string, MemoryStream> file in files)
            {
                token.ThrowIfCancellationRequested();
                var id = Guid.NewGuid();
                string fileName = Path.GetFileName(file.Key);
                binaryIdByFileName[fileName] = id;
                if (!WriteChanges)
                    continue;
                sesInfo.DAL.Binaries.SaveBinaryData(id, fileName, file.Value.ToArray());
                BinariesUploaded++;
            }
        }
    }
}
