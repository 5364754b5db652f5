// The open-catalog import add-ins: GDSN (043) and IceCat (044), against local stand-ins of their servers.
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using ClosedXML.Excel;
using Norrovia.Ecommerce.Products;
using Norrovia.Scheduling.PIM.GDSNIntegration;
using Norrovia.Scheduling.PIM.IceCatIntegration;
using Xunit;

namespace NorroviaTasks.Tests
{
    public class OpenCatalogAddInTests : HostTest
    {
        private XElement Output => XElement.Load(Path.Combine(Root, "Files/System/Integration/OpenCatalog/output.xml"));

        private void WriteGdsnMetadata()
        {
            string path = Path.Combine(Root, "Files/System/Integration/OpenCatalog/GDSN/src_gds.xlsx");
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using var workbook = new XLWorkbook();
            var attributes = workbook.AddWorksheet("Attributes");
            attributes.Cell(1, 1).InsertData(new[] { new object[] { "Module", "Name", "Code", "Type", "", "", "", "", "", "Code list" }, new object[] { "Identification", "GPC code", "iden0001", "Code", "", "", "", "", "", "GPC" } });
            var codeLists = workbook.AddWorksheet("Code lists");
            codeLists.Cell(1, 1).InsertData(new[]
            {
                new object[] { "No", "List", "Code", "Text", "Part of" },
                new object[] { "1", "GPC", "10000123", "Chairs", "10000000" },
                new object[] { "2", "GPC", "10000000", "Furniture", "" }
            });
            workbook.SaveAs(path);
        }

        [Fact]
        public void Gdsn_ImportsFoundItemsWithTheirCodeListsAndMarksEveryProduct()
        {
            using var gdsn = new LocalServer((method, path, body) => path == "/v1/CAT/items/8712345678906"
                ? (200, "<item uniqueId=\"U43\"><values><value code=\"iden0001\">10000123</value><value code=\"desc0001\">Chair</value></values></item>")
                : (200, "<item/>"));
            WriteGdsnMetadata();
            var found = new Product { Id = "P43", LanguageId = "LANG1", EAN = "8712345678906", Number = "N43", ManufacturerId = "M43" };
            var notFound = new Product { Id = "P43B", LanguageId = "LANG1", EAN = "1", Number = "N43B", ManufacturerId = "M43" };
            ProductService.Instance.Save(found);
            ProductService.Instance.Save(notFound);
            var addIn = new GDSNIntegrationScheduledTaskAddIn
            {
                Url = gdsn.Url, CatalogCode = "CAT", UserName = "u", Password = "p", ProductsQuery = "ManufacturerId=M43",
                IncludeMissingProducts = true, DataFoundProductFieldSystemName = "GdsnFound"
            };

            Assert.True(addIn.Run());

            Assert.All(gdsn.Requests, r => Assert.Equal("Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes("u:p")), r.Auth));
            XElement output = Output;
            Assert.Equal(new[] { "P43", "P43B" }, output.Elements("item").Select(i => (string)i.Attribute("DwProductId")));
            Assert.Equal("en", (string)output.Element("item").Attribute("DwProductLanguageIdCode"));
            XElement metadata = output.Element("metadata");
            Assert.Equal("GDSNAdvancedXmlData", (string)metadata.Element("fieldType").Attribute("name"));
            Assert.Equal("Chairs", (string)metadata.Element("optionCodes").Element("list").Element("item"));
            Assert.Equal(new[] { "10000123:10000000", "10000000:" }, metadata.Element("gpcCodes").Elements("gpc").Select(g => g.Attribute("code").Value + ":" + (string)g.Attribute("part-of")));
            Assert.Equal(true, found.ProductFieldValues.GetProductFieldValue("GdsnFound").Value);
            Assert.Equal(false, notFound.ProductFieldValues.GetProductFieldValue("GdsnFound").Value);
            Assert.Contains("P43B", ProductService.Instance.IndexedProductIds);
        }

        [Fact]
        public void IceCat_ImportsTheProductAndDownloadsItsMainPictureUnderTheProductNumber()
        {
            LocalServer icecat = null;
            icecat = new LocalServer((method, path, body) => path == "/xml_s3/xml_server3.cgi?ean_upc=4444;lang=en"
                ? (200, "<ICECAT-interface><Product ID=\"777\"><Category><Name Value=\"Notebooks\"/></Category><ProductGallery>"
                    + "<ProductPicture IsMain=\"Y\" Type=\"ProductImage\" Pic=\"" + icecat.Url + "img/main.jpg\"/></ProductGallery></Product></ICECAT-interface>")
                : (200, "JPEGDATA"));
            using (icecat)
            {
                Environment.SetEnvironmentVariable("NORROVIA_URL_MAP", "https://data.icecat.biz=" + icecat.Url.TrimEnd('/'));
                var product = new Product { Id = "P44", LanguageId = "LANG1", EAN = "4444", Number = "AB/12", ManufacturerId = "M44" };
                ProductService.Instance.Save(product);
                var addIn = new IceCatIntegrationScheduledTaskAddIn { Password = "secret", ProductsQuery = "ManufacturerId=M44", ImportImages = true, ImagesAssetCategoryId = "5" };

                Assert.True(addIn.Run());

                Assert.Equal("P44", (string)Output.Element("Product").Attribute("DwProductId"));
                Assert.Equal("JPEGDATA", File.ReadAllText(Path.Combine(Root, "Files/Images/Notebooks/777/AB12.jpg")));
                Detail picture = DetailService.Instance.GetDefaultDetail(product);
                Assert.Equal(("/Files/Images/Notebooks/777/AB12.jpg", 5), (picture.Value, picture.GroupId.Value));
            }
        }

        [Fact]
        public void IceCat_FeatureLogoPictureIsSavedUnderFilesAndItsDetailLinksThere()
        {
            LocalServer icecat = null;
            icecat = new LocalServer((method, path, body) => path == "/xml_s3/xml_server3.cgi?ean_upc=4445;lang=en"
                ? (200, "<ICECAT-interface><Product ID=\"778\"><Category><Name Value=\"Notebooks\"/></Category><ProductGallery>"
                    + "<ProductPicture Type=\"FeatureLogo\" Pic=\"" + icecat.Url + "img/logo.png\"/></ProductGallery></Product></ICECAT-interface>")
                : (200, "PNGDATA"));
            using (icecat)
            {
                Environment.SetEnvironmentVariable("NORROVIA_URL_MAP", "https://data.icecat.biz=" + icecat.Url.TrimEnd('/'));
                var product = new Product { Id = "P44C", LanguageId = "LANG1", EAN = "4445", Number = "N44C", ManufacturerId = "M44C" };
                ProductService.Instance.Save(product);
                var addIn = new IceCatIntegrationScheduledTaskAddIn { Password = "secret", ProductsQuery = "ManufacturerId=M44C", ImportImages = true, FeatureIconsAssetCategoryId = "6" };

                Assert.True(addIn.Run());

                Assert.Equal("PNGDATA", File.ReadAllText(Path.Combine(Root, "Files/Images/IceCatFeatures/logo.png")));
                Detail logo = DetailService.Instance.GetDetails(product).Single();
                Assert.Equal(("/Files/Images/IceCatFeatures/logo.png", 6), (logo.Value, logo.GroupId.Value));
            }
        }

        [Fact]
        public void IceCat_ProductWithoutEanIsLookedUpByNumberAndBrand()
        {
            using var icecat = new LocalServer((method, path, body) => (404, ""));
            Environment.SetEnvironmentVariable("NORROVIA_URL_MAP", "https://data.icecat.biz=" + icecat.Url.TrimEnd('/'));
            ProductService.Instance.Save(new Product { Id = "P44B", LanguageId = "LANG1", Number = "X1", ManufacturerId = "M44B", Manufacturer = new Manufacturer { Name = "Acme" } });

            Assert.True(new IceCatIntegrationScheduledTaskAddIn { ProductsQuery = "ManufacturerId=M44B" }.Run());
            Assert.Equal("/xml_s3/xml_server3.cgi?prod_id=X1;brand=Acme;lang=en", icecat.Requests.Single().Path);
            Assert.Empty(Output.Elements());
        }
    }
}
