using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using ClosedXML.Excel;
using Model.Tests;
using Pims.Api;
using Pims.Api.Queries;
using Pims.Dal;
using Renraro.ImporterStandardItems.Statistics;
using Renraro.ImporterSupplierItems;
using Renraro.Model;
using Renraro.Model.ImporterStandardItems;
using Renraro.Model.ImporterSupplierItems;
using Renraro.Model.SupplierPortal;
using Xunit;

namespace ImportExport.Tests
{
    [Collection("database")]
    public class ImportTests
    {
        private static readonly Lazy<string> database = new Lazy<string>(() => ExportTests.CreateItems(TestDatabase.Create("renraro_import_tests").ConnectionString));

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

        private static MemoryStream zip(string fileName, byte[] data)
        {
            var stream = new MemoryStream();
            using (var archive = new ZipArchive(stream, ZipArchiveMode.Create, true))
            using (Stream entry = archive.CreateEntry(fileName).Open())
                entry.Write(data);
            stream.Position = 0;
            return stream;
        }

        private static ImportStandardItemsSettings settings(NewItemHandling newItemHandling) => new ImportStandardItemsSettings("Product", new KeyColumnName("Product"), 1, 2, null, 900,
            newItemHandling, EmptyCellHandling.KeepValues, MultiValueHandling.Merge, StandardItemsImportDefaults.UnknownSelectableValueHandling,
            StandardItemsImportDefaults.AmbiguousSelectableValueHandling, StandardItemsImportDefaults.ValidationViolationHandling, StandardItemsImportDefaults.BinaryCantRetrieveHandling,
            StandardItemsImportDefaults.AlreadyExistingBinariesHandling, StandardItemsImportDefaults.EmptyDataTableHandling, StandardItemsImportDefaults.ReadExistingSelectableValuesHandling,
            OperatingMode.Normal, ImportDateFormat.yyyyMMdd, StandardItemsImportDefaults.NumberFormat);

        private static PTable read(TestSession session, string repository, string keyFeature, params string[] features) => session.DAL.Table.ExecuteQuery(new PXmlQuery(
            $"<Query><Select languages=\"EN\">{string.Concat(new[] { keyFeature }.Concat(features).Select(f => $"<Feature id=\"{f}\"/>"))}</Select><From id=\"Product\" repository=\"{repository}\"/></Query>", InputType.Xml), SecurityHandling.NoSecurity);

        private static PRow byKey(PTable table, string keyFeature, string key) => table.Rows.Single(r => r.GetValue(table.Columns[keyFeature])?.GetString(null) == key);

        [Fact]
        public async System.Threading.Tasks.Task StandardItemsImport_UpdatesByKey_CreatesNewItems_MergesMultiValues_AndLinksAssets()
        {
            var session = ExportTests.Session(database.Value);

            ImporterStandardItemsResult result = await Renraro.ImporterStandardItems.ImporterStandardItems.ImportFromExcelFileWithBinaries(session,
                workbook(new[] { "Product", "Name", "Colors", "Picture" }, new[] { "P-1", "Armchair 2", @"Green\;Lime", "" }, new[] { "P-2", "Sofa", "", "sofa.png" }),
                zip("sofa.png", new byte[] { 7, 8 }), settings(NewItemHandling.CreateItem), Renraro.Invoker.Renraro, CancellationToken.None);

            Assert.Equal((1, 1, 1, 0), (result.ItemsInserted, result.ItemsUpdated, result.BinariesUploaded, result.NoOfWarnings));
            PTable items = read(session, "StandardItems", "Product", "Name", "Colors", "Picture");
            PRow chair = byKey(items, "Product", "P-1"), sofa = byKey(items, "Product", "P-2");
            Assert.Equal("Armchair 2", chair.GetValue(items.Columns["Name"]).GetString("EN"));
            Assert.Equal(new[] { "Red", "Blue", "Green;Lime" }, chair.GetValue(items.Columns["Colors"]).GetSinglesLanguageInvariant().Select(v => v.Default));
            Assert.Equal("sofa.png", sofa.GetValue(items.Columns["Picture"]).AsValueSingle.FileName);
            Assert.Equal(new byte[] { 7, 8 }, session.DAL.Binaries.GetBinaryData(sofa.GetValue(items.Columns["Picture"]).AsValueSingle.BinaryID.Value).Data);
        }

        [Fact]
        public async System.Threading.Tasks.Task StandardItemsImport_WhenNewItemsMustNotBeCreated_FailsAndWritesNothing()
        {
            var session = ExportTests.Session(database.Value);

            await Assert.ThrowsAsync<InvalidOperationException>(() => Renraro.ImporterStandardItems.ImporterStandardItems.ImportFromExcelFileWithBinaries(session,
                workbook(new[] { "Product", "Name" }, new[] { "P-1", "Changed" }, new[] { "P-404", "Missing" }), null,
                settings(NewItemHandling.Fail), Renraro.Invoker.Renraro, CancellationToken.None));

            PTable items = read(session, "StandardItems", "Product", "Name");
            Assert.DoesNotContain(items.Rows, r => r.GetValue(items.Columns["Name"])?.GetString("EN") == "Changed");
        }

        [Fact]
        public async System.Threading.Tasks.Task SupplierItemsImport_ReplacesValuesOfKnownItems_AndAddsNewItemsToTheNamedSupplier()
        {
            var session = ExportTests.Session(database.Value);
            var importSettings = new ImportSupplierItemsSettings("Product", 900, SupplierItemStatus.Draft, default(MandatoryValuesHandling), default(LockedItemHandling), new CultureInfo("en"));

            await ImporterSupplierItems.ImportFromExcelFileWithBinaries(session,
                workbook(new[] { "SupplierIdentifier", "SupplierKey", "Colors" }, new[] { "SUP-1", "K2", "Yellow;Black" }, new[] { "SUP-1", "K3", "White" }), null, importSettings, Renraro.Invoker.UI);

            PTable items = read(session, "SupplierItems", "SupplierKey", "Colors");
            Assert.Equal(new[] { "Yellow", "Black" }, byKey(items, "SupplierKey", "K2").GetValue(items.Columns["Colors"]).GetSinglesLanguageInvariant().Select(v => v.Default));
            PRow added = byKey(items, "SupplierKey", "K3");
            Assert.Equal(("White", (int?)1), (added.GetValue(items.Columns["Colors"]).GetString(null), added.SupplierId));
        }

        [Fact]
        public async System.Threading.Tasks.Task SupplierItemsImport_MayReachTheLicencedNumberOfSupplierItems_ButNotPassIt()
        {
            var session = ExportTests.Session(database.Value);
            var conn = new Renraro.Data.RenraroConnectionStringSettings(database.Value);
            long supplierItems() => TestDatabase.Count(conn, "SELECT count(*) FROM Items WHERE Repository = 1");
            long stored = supplierItems();
            var limited = new TestSession(database.Value, session.Cache, session.CommonUserInfo, new TestLicense { UnlimitedSupplierItems = false, NumberOfSupplierItems = (int)stored + 1 });
            var importSettings = new ImportSupplierItemsSettings("Product", 900, SupplierItemStatus.Draft, default(MandatoryValuesHandling), default(LockedItemHandling), new CultureInfo("en"));
            string[] header = { "SupplierIdentifier", "SupplierKey", "Colors" };

            var refusal = await Assert.ThrowsAsync<Renraro.ImporterPTableBased.PImportNumberOfSupplierItemsInLicenseExceeded>(() => ImporterSupplierItems.ImportFromExcelFileWithBinaries(limited,
                workbook(header, new[] { "SUP-1", "L1", "White" }, new[] { "SUP-1", "L2", "Red" }), null, importSettings, Renraro.Invoker.UI));
            Assert.Contains($"The maximum number of items allowed which is {stored + 1}.", refusal.Message);
            Assert.Equal(stored, supplierItems());

            await ImporterSupplierItems.ImportFromExcelFileWithBinaries(limited, workbook(header, new[] { "SUP-1", "L1", "White" }), null, importSettings, Renraro.Invoker.UI);
            Assert.Equal(stored + 1, supplierItems());
        }
    }
}
