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

namespace Renraro.ImporterStandardItems
{
    /// <summary>
    /// The part the item importers share: reads the first worksheet of a workbook (a header row of
    /// feature names, then one item per row), finds each row's item by its key column and writes
    /// the row's values to it with an item update query; stores the files of an assets zip as
    /// binaries. Rows whose key finds no item are counted as warnings: creating items belongs to
    /// the item engine, which this build does not have.
    /// </summary>
    internal class ExcelItemUpdater
    {
        private readonly ISesInfo sesInfo;
        private readonly string baseFeatureName;
        private readonly string language;

        public ExcelItemUpdater(ISesInfo sesInfo, string baseFeatureName, string language)
        {
            this.sesInfo = sesInfo;
            this.baseFeatureName = baseFeatureName;
            this.language = language;
        }

        public int ItemsUpdated { get; private set; }
        public int BinariesUploaded { get; private set; }
        public List<string> Warnings { get; } = new List<string>();

        public void Import(Stream excelStream, Stream assetStream, string keyColumnName, int headerRow, int firstDataRow, CancellationToken token)
        {
            if (excelStream == null)
                throw new ArgumentNullException(nameof(excelStream), "No workbook to import.");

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

                for (int row = firstDataRow; row <= lastRow; row++)
                {
                    token.ThrowIfCancellationRequested();
                    string key = sheet.Cell(row, keyIndex + 1).GetString().Trim();
                    if (key.Length == 0)
                        continue;
                    int? itemId = findItem(headers[keyIndex], key);
                    if (itemId == null)
                    {
                        Warnings.Add($"Row {row}: no item has {headers[keyIndex]} '{key}'.");
                        continue;
                    }
                    var values = new XElement("Item");
                    for (int column = 0; column < headers.Count; column++)
                        if (column != keyIndex && headers[column].Length > 0)
                            values.Add(new XElement(headers[column], new XAttribute("language", language ?? ""), sheet.Cell(row, column + 1).GetString()));
                    sesInfo.DAL.Table.ExecuteQuery(new PXmlQuery(new XDocument(new XElement("Query",
                        new XElement("Update", values),
                        new XElement("From", new XAttribute("id", "*")),
                        new XElement("Where", new XElement("Clause", new XAttribute("id", "id"), new XAttribute("operator", "="), new XAttribute("value", itemId.Value)))))),
                        SecurityHandling.ReadAndWrite);
                    ItemsUpdated++;
                }
            }

            if (assetStream != null)
                uploadAssets(assetStream, token);
        }

        private int? findItem(string keyFeatureName, string key)
        {
            PTable table = sesInfo.DAL.Table.ExecuteQuery(new PXmlQuery(new XDocument(new XElement("Query",
                new XElement("Select", new XAttribute("languages", language ?? "*"), new XElement("Feature", new XAttribute("id", keyFeatureName))),
                new XElement("From", new XAttribute("id", baseFeatureName)),
                new XElement("Where", new XElement("Clause", new XAttribute("id", keyFeatureName), new XAttribute("operator", "="), new XAttribute("value", key)))))),
                SecurityHandling.ReadAndWrite);
            return table.Rows.Where(r => r.InFocus).Select(r => (int?)r.ItemID).FirstOrDefault();
        }

        private void uploadAssets(Stream assetStream, CancellationToken token)
        {
            Renraro.Formatters.StreamZipper.UnzipStream(assetStream, out Dictionary<string, MemoryStream> files, out _);
            foreach (KeyValuePair<string, MemoryStream> file in files)
            {
                token.ThrowIfCancellationRequested();
                sesInfo.DAL.Binaries.SaveBinaryData(Guid.NewGuid(), Path.GetFileName(file.Key), file.Value.ToArray());
                BinariesUploaded++;
            }
        }
    }
}
