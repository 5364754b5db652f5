using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using ClosedXML.Excel;
using Pims;
using Pims.Api;
using Pims.Dal;
using Renraro.Model;

namespace Renraro.ExporterSupplierItems
{
    /// <summary>
    /// Exports a query result of supplier items: the data as a workbook (one row per item, one
    /// column per feature, values in the culture's language, files by name) and the items' files
    /// as a zip. Part 017 holds the product's full exporter (validation, organizations, limits),
    /// which needs the item engine this build does not have; this is its simplest case, and
    /// gives way to 017 once that part builds.
    /// </summary>
    public static class ExporterSupplierItems
    {
        public static void ExportPTable(ISesInfo sesInfo, IPTable pTable, CultureInfo cultureInfo, ExportKind exportKind,
            out Stream excelStream, out Stream zippedBinariesStream)
        {
            string language = cultureInfo?.TwoLetterISOLanguageName.ToUpperInvariant();
            List<IFeature> features = pTable.Columns.Cast<IFeature>().ToList();
            var binaries = new Dictionary<Guid, string>();

            var dataTable = new DataTable("SupplierItems");
            dataTable.Columns.Add("Id", typeof(int));
            foreach (IFeature feature in features)
                dataTable.Columns.Add(feature.Name, typeof(string));
            foreach (PRow row in pTable.Rows.Where(r => r.InFocus))
            {
                DataRow dataRow = dataTable.NewRow();
                dataRow["Id"] = row.ItemID;
                foreach (IFeature feature in features)
                {
                    IValueBase value = row.GetValue(feature);
                    if (value != null && value.IsValueSingle && value.AsValueSingle.BinaryID.HasValue)
                    {
                        ValueSingle single = value.AsValueSingle;
                        string fileName = fileNameOf(single, binaries.Values);
                        binaries[single.BinaryID.Value] = fileName;
                        dataRow[feature.Name] = fileName;
                    }
                    else
                    {
                        dataRow[feature.Name] = row.GetDisplayValue(feature, language) ?? "";
                    }
                }
                dataTable.Rows.Add(dataRow);
            }

            excelStream = null;
            zippedBinariesStream = null;
            if ((exportKind & ExportKind.DataTable) > 0)
            {
                excelStream = new MemoryStream();
                using (var workbook = new XLWorkbook())
                {
                    workbook.Worksheets.Add(dataTable);
                    workbook.SaveAs(excelStream);
                }
            }
            if ((exportKind & ExportKind.ZippedAssets) > 0)
            {
                zippedBinariesStream = new MemoryStream();
                using var zip = new ZipArchive(zippedBinariesStream, ZipArchiveMode.Create, true);
                foreach (KeyValuePair<Guid, string> binary in binaries)
                {
                    IBinaryDataInfo data = sesInfo.DAL.Binaries.GetBinaryData(binary.Key);
                    if (data == null)
                        continue;
                    using Stream entry = zip.CreateEntry(binary.Value).Open();
                    entry.Write(data.Data, 0, data.Data.Length);
                }
            }
        }

        /// <summary>The value's file name, made unique among the names already taken ("name (2).ext").</summary>
        private static string fileNameOf(ValueSingle value, IEnumerable<string> taken)
        {
            string name = string.IsNullOrEmpty(value.FileName) ? value.BinaryID.Value.ToString() : value.FileName;
            if (!string.IsNullOrEmpty(value.FileExtension) && !name.EndsWith("." + value.FileExtension, StringComparison.OrdinalIgnoreCase))
                name += "." + value.FileExtension;
            var names = new HashSet<string>(taken, StringComparer.OrdinalIgnoreCase);
            string candidate = name;
            for (int i = 2; names.Contains(candidate); i++)
                candidate = $"{Path.GetFileNameWithoutExtension(name)} ({i}){Path.GetExtension(name)}";
            return candidate;
        }
    }
}
