using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ClosedXML.Excel;
using Model.Tests;
using Pims.Api;
using Pims.Api.Queries;
using Pims.Dal;
using Renraro.ImporterCommon;
using Renraro.ImporterStandardItems.Statistics;
using Renraro.Model;
using Renraro.Model.ImporterStandardItems;
using Xunit;

namespace ImportExport.Tests
{
    /// <summary>The standard-items import job's engine on the staged import (054): languages, delete markers, selectable values, refused rows.</summary>
    [Collection("database")]
    public class StagedImportTests
    {
        /// <summary>The export tests' items, and Material (base of the selectable ProductMaterial: item 400 "Oak") and Homepage (a link).</summary>
        private static readonly Lazy<string> database = new Lazy<string>(() =>
        {
            string conn = ExportTests.CreateItems(TestDatabase.Create("renraro_staged_import_tests").ConnectionString);
            TestDatabase.Execute(conn, @"INSERT INTO Features (Id, Name, DataType) VALUES (10, 'Material', 2), (12, 'Homepage', 10);
                INSERT INTO Features (Id, Name, DataType, SelectValues, BaseFeatureId) VALUES (11, 'ProductMaterial', 2, true, 10);
                INSERT INTO Items (Id, BaseFeatureId, ParentId, Repository) VALUES (400, 10, 0, 0);
                INSERT INTO ItemValues (ItemId, FeatureId, Language, Sequence, Value) VALUES (400, 10, '', 0, 'Oak');");
            return conn;
        });

        private static MemoryStream workbook(params string[][] rows)
        {
            var stream = new MemoryStream();
            using (var book = new XLWorkbook())
            {
                IXLWorksheet sheet = book.Worksheets.Add("Items");
                for (int r = 0; r < rows.Length; r++)
                    for (int c = 0; c < rows[r].Length; c++)
                        sheet.Cell(r + 1, c + 1).Value = rows[r][c];
                book.SaveAs(stream);
            }
            stream.Position = 0;
            return stream;
        }

        private static ImportStandardItemsSettings settings() => new ImportStandardItemsSettings("Product", new KeyColumnName("Product"), 1, 2, null, 900,
            NewItemHandling.CreateItem, EmptyCellHandling.KeepValues, MultiValueHandling.Merge, UnknownSelectableValueHandling.Create,
            StandardItemsImportDefaults.AmbiguousSelectableValueHandling, ValidationViolationHandling.Fail, StandardItemsImportDefaults.BinaryCantRetrieveHandling,
            StandardItemsImportDefaults.AlreadyExistingBinariesHandling, StandardItemsImportDefaults.EmptyDataTableHandling, StandardItemsImportDefaults.ReadExistingSelectableValuesHandling,
            OperatingMode.Normal, ImportDateFormat.yyyyMMdd, StandardItemsImportDefaults.NumberFormat);

        private static Task<ImporterStandardItemsResult> import(TestSession session, MemoryStream excel) =>
            Renraro.ImporterStandardItems.ImporterStandardItems.ImportFromExcelFileWithBinaries(session, excel, null, settings(), Renraro.Invoker.Renraro, CancellationToken.None);

        private static PTable read(TestSession session, string baseFeature, string languages, params string[] features) => session.DAL.Table.ExecuteQuery(new PXmlQuery(
            $"<Query><Select languages=\"{languages}\">{string.Concat(features.Select(f => $"<Feature id=\"{f}\"/>"))}</Select><From id=\"{baseFeature}\" repository=\"StandardItems\"/></Query>", InputType.Xml), SecurityHandling.NoSecurity);

        private static PRow byValue(PTable table, string feature, string value) => table.Rows.Single(r => r.GetValue(table.Columns[feature])?.GetString(null) == value);

        [Fact]
        public async Task StandardItemsImport_WritesLanguageColumns_DeletesMarkedValues_AndLooksUpOrCreatesSelectableValues()
        {
            var session = ExportTests.Session(database.Value);

            ImporterStandardItemsResult result = await import(session, workbook(new[] { "Product", "Name_SV", "Colors", "ProductMaterial" },
                new[] { "P-1", "Fåtölj", "[DeleteValues]", "Oak" }, new[] { "P-3", "Soffa", "Red", "Pine" }));

            Assert.Equal((1, 1, 0), (result.ItemsInserted, result.ItemsUpdated, result.NoOfWarnings));
            PTable items = read(session, "Product", "SV", "Product", "Name", "Colors", "ProductMaterial");
            PRow chair = byValue(items, "Product", "P-1"), sofa = byValue(items, "Product", "P-3");
            Assert.Equal(("Fåtölj", null, 400), (chair.GetValue(items.Columns["Name"]).GetString("SV"), chair.GetValue(items.Columns["Colors"]), chair.GetValue(items.Columns["ProductMaterial"]).AsValueSingle.Item));
            PTable materials = read(session, "Material", "", "Material");
            Assert.Equal(byValue(materials, "Material", "Pine").ItemID, sofa.GetValue(items.Columns["ProductMaterial"]).AsValueSingle.Item);
        }

        [Fact]
        public async Task StandardItemsImport_RefusesAKeyTwiceAndAValueThatDoesNotValidate_AndWritesNothing()
        {
            var session = ExportTests.Session(database.Value);

            await Assert.ThrowsAsync<PImportKeyDuplicate>(() => import(session, workbook(new[] { "Product", "Name" }, new[] { "P-1", "Stool" }, new[] { "p-1", "Bench" })));
            await Assert.ThrowsAsync<PImportFeatureValidationFailed>(() => import(session, workbook(new[] { "Product", "Name", "Homepage" },
                new[] { "P-1", "Stool", "https://example.invalid/stool" }, new[] { "P-4", "Bench", "bench page" })));

            PTable items = read(session, "Product", "EN", "Product", "Name");
            Assert.DoesNotContain(items.Rows, r => r.GetValue(items.Columns["Name"])?.GetString("EN") == "Stool" || r.GetValue(items.Columns["Product"])?.GetString(null) == "P-4");
        }
    }
}
