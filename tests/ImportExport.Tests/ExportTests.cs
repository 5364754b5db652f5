using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using ClosedXML.Excel;
using Model.Tests;
using Pims.Api;
using Pims.Api.Queries;
using Pims.Dal;
using Renraro.Api;
using Renraro.Model;
using Xunit;

namespace ImportExport.Tests
{
    [Collection("database")]
    public class ExportTests
    {
        private static readonly Lazy<string> database = new Lazy<string>(() => CreateItems(TestDatabase.Create("renraro_importexport_tests").ConnectionString));

        /// <summary>
        /// Features: Product (base), SupplierKey, SupplierIdentifier, Name (per language), Picture
        /// (image), Colors (several values), Category. Standard item 100 is the supplier "SUP-1"'s
        /// identifier item; supplier items 201, 202 belong to organization 1.
        /// </summary>
        internal static string CreateItems(string conn)
        {
            TestDatabase.Execute(conn, @"INSERT INTO Features (Id, Name, DataType, LocalizableValues, MultiValues) VALUES
                (1, 'Product', 2, false, false), (2, 'SupplierKey', 2, false, false), (3, 'SupplierIdentifier', 2, false, false),
                (4, 'Name', 2, true, false), (5, 'Picture', 5, false, false), (6, 'Colors', 2, false, true), (7, 'Category', 2, false, false),
                (8, 'CategoryTree', 2, false, false);
                INSERT INTO Features (Id, Name, DataType, SelectValues, AllowHierarchy, BaseFeatureId) VALUES (9, 'ProductCategory', 2, true, true, 8);
                INSERT INTO Items (Id, BaseFeatureId, ParentId, Repository) VALUES (300, 8, 0, 0), (301, 8, 300, 0), (101, 1, 0, 0);
                INSERT INTO ItemValues (ItemId, FeatureId, Language, Sequence, Value, SelectedItemId) VALUES
                (300, 8, '', 0, 'Furniture', NULL), (301, 8, '', 0, 'Chairs', NULL), (101, 1, '', 0, 'P-1', NULL), (101, 4, 'EN', 0, 'Armchair', NULL),
                (101, 6, '', 0, 'Red', NULL), (101, 6, '', 1, 'Blue', NULL), (101, 9, '', 0, NULL, 301);
                INSERT INTO Items (Id, BaseFeatureId, Repository) VALUES (100, 1, 0);
                INSERT INTO Items (Id, BaseFeatureId, SupplierId, Repository) VALUES (201, 1, 1, 1), (202, 1, 1, 1);
                INSERT INTO ItemValues (ItemId, FeatureId, Language, Sequence, Value) VALUES
                (100, 3, '', 0, 'SUP-1'), (201, 2, '', 0, 'K1'), (202, 2, '', 0, 'K2'), (201, 4, 'EN', 0, 'Chair'), (201, 4, 'SV', 0, 'Stol'),
                (201, 6, '', 0, 'Red'), (201, 6, '', 1, 'Blue'), (202, 6, '', 0, 'Green');");
            Guid picture = Guid.NewGuid();
            new Pims.Dal.DAL(conn).Binaries.SaveBinaryData(picture, "chair.jpg", new byte[] { 1, 2, 3 });
            TestDatabase.Execute(conn, "INSERT INTO ItemValues (ItemId, FeatureId, BinaryId) VALUES (201, 5, @b)", ("b", picture));
            return conn;
        }

        /// <summary>The session as the code holds it after a successful licence check, with the database's caches.</summary>
        internal static TestSession Session(string conn)
        {
            CFeatures features = new CFeaturesDb(conn).Load();
            var cache = new Cache(features, new CLanguages(new[] { new CLanguage("en", "English", "en-US") }), new SettingsCache())
            {
                SupplierPortal = new SupplierPortalCache(new SupplierPortalGeneralSettings(1, "", null, "", 3, "", "", null)),
                SupplierPortalExposedBaseFeatures = new SupplierPortalExposedBaseFeaturesCache(new[] { new SupplierPortalExposedBaseFeature(1, 1, 7, 2, null, null, null, new List<SupplierPortalExposedBaseFeature_txt>()) }),
                Organizations = new OrganizationsCache(new[] { new Organization(1, true, "ACME", "Acme", null, 100) })
            };
            return new TestSession(conn, cache, new UserExtended { Id = "anna", Name = "Anna", DataLanguage = "EN" });
        }

        [Fact]
        public void SupplierItemsExport_WritesTheItemsWithTheirSupplierAndZipsTheirFiles()
        {
            var session = Session(database.Value);
            IPTable pTable = session.DAL.Table.ExecuteQuery(new PXmlQuery(
                "<Query><Select languages=\"EN\"><Feature id=\"SupplierKey\"/><Feature id=\"Name\"/><Feature id=\"Picture\"/><Feature id=\"Colors\"/></Select>" +
                "<From id=\"Product\" repository=\"EntityView\"/></Query>", InputType.Xml), SecurityHandling.NoSecurity);

            Renraro.ExporterSupplierItems.ExporterSupplierItems.ExportPTable(session, pTable, new CultureInfo("en"), ExportKind.All, out Stream excel, out Stream zip);

            excel.Position = 0;
            using var workbook = new XLWorkbook(excel);
            IXLWorksheet sheet = workbook.Worksheets.First();
            var header = Enumerable.Range(1, 6).Select(c => sheet.Cell(1, c).GetString()).ToList();
            Assert.Equal(new[] { "SupplierIdentifier", "SupplierKey", "Name_EN", "Picture", "Colors", "" }, header);
            Assert.Equal(new[] { "SUP-1", "K1", "Chair", "chair.jpg", "Red;Blue" }, Enumerable.Range(1, 5).Select(c => sheet.Cell(2, c).GetString()));
            Assert.Equal("Green", sheet.Cell(3, 5).GetString());
            zip.Position = 0;
            using var archive = new ZipArchive(zip);
            Assert.Equal(new[] { "chair.jpg" }, archive.Entries.Select(e => e.FullName));

            ((Cache)session.Cache).SupplierPortal = new SupplierPortalCache(new SupplierPortalGeneralSettings(1, "", null, "", null, "", "", null));
            Assert.Throws<Renraro.ExporterSupplierItems.PExportSupplierIdentifierFeatureNotSet>(() =>
                Renraro.ExporterSupplierItems.ExporterSupplierItems.ExportPTable(session, pTable, new CultureInfo("en"), ExportKind.All, out _, out _));
        }
    
        [Fact]
        public void StandardItemsExport_WritesLanguagesMultiValuesAndHierarchyPaths()
        {
            var session = Session(database.Value);
            PTable pTable = session.DAL.Table.ExecuteQuery(new PXmlQuery(
                "<Query><Select languages=\"EN\"><Feature id=\"Product\"/><Feature id=\"Name\"/><Feature id=\"Colors\"/><Feature id=\"ProductCategory\"/></Select>" +
                "<From id=\"Product\" repository=\"StandardItems\"/><Where><Clause id=\"ID\" operator=\"Equal\" value=\"101\"/></Where></Query>", InputType.Xml), SecurityHandling.NoSecurity);

            Stream excel = Renraro.ExporterStandardItems.ExporterStandardItems.ExportPTableToExcelStream(session, pTable, new Renraro.ExporterStandardItems.ExportStandardItemsSettings());

            excel.Position = 0;
            using var workbook = new XLWorkbook(excel);
            IXLWorksheet sheet = workbook.Worksheets.First();
            Assert.Equal(new[] { "Product", "Name_EN", "Colors", "ProductCategory", "" }, Enumerable.Range(1, 5).Select(c => sheet.Cell(1, c).GetString()));
            Assert.Equal(new[] { "P-1", "Armchair", "Red;Blue", "Furniture|Chairs" }, Enumerable.Range(1, 4).Select(c => sheet.Cell(2, c).GetString()));
        }
    }
}
