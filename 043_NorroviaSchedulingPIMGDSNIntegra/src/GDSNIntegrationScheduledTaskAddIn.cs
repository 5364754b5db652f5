/*
 * Pulls GDSN product data over HTTP for a batch of products, matched by each product's EAN, and
 * returns it as one XML string together with a metadata block. ProcessProducts starts one
 * GetProductXml task per product and waits for all of them. Each task fetches the product's item
 * XML, stamps the Norrovia identifiers on it, sets the optional status fields and, when enabled,
 * downloads assets and stores them as product details. The collected GPC and attribute codes are
 * then resolved against an Excel metadata workbook into attribute, option-code and GPC hierarchy
 * nodes. Products whose status fields changed are saved and reindexed last.
 */
using Norrovia.Core;
using Norrovia.DataIntegration.Providers.ExcelProvider;
using Norrovia.Ecommerce;
using Norrovia.Ecommerce.Common;
using Norrovia.Ecommerce.Integration;
using Norrovia.Ecommerce.Products;
using Norrovia.Extensibility.AddIns;
using Norrovia.Extensibility.Editors;
using Norrovia.Indexing.Querying;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using System.Xml;

namespace Norrovia.Scheduling.PIM.GDSNIntegration;

/// <summary>
/// Scheduling task that imports product information from GDSN.src.nl
/// By providing gtin numbers, GTIN (source EAN) field on a Norrovia product, it will get corresponding product data from gdsn.src.nl
/// </summary>
[AddInName("Extensibility.ScheduledTaskAddins.GDSNIntegrationScheduledTaskAddIn")]
[AddInUseParameterOrdering(true)]
[AddInLabel("Import GDSN (src.nl) product information")]
[AddInDescription("Import GS1/GDSN standard data from SRC.nl. Products are matched by ean standart product field.")]
[AddInIgnore(false)]
[AddInUseParameterGrouping(true)]
public class GDSNIntegrationScheduledTaskAddIn : OpenCatalogIntegrationScheduledTaskBase, IDropDownOptions
{
    #region Settings
    /// <summary>
    /// Credentials section
    /// </summary>
    [AddInLabel("User name")]
    [AddInParameter("UserName"), AddInParameterEditor(typeof(TextParameterEditor), "required")]
    [AddInParameterGroup("Credentials")]
    public string UserName { get; set; } = string.Empty;

    /// <summary>
    /// Credentials section
    /// </summary>
    [AddInLabel("Password")]
    [AddInParameter("Password"), AddInParameterEditor(typeof(TextParameterEditor), "required")]
    [AddInParameterGroup("Credentials")]
    public string Password { get; set; } = string.Empty;

    /// <summary>
    /// Environment section
    /// </summary>
    [AddInLabel("Url")]
    [AddInParameterGroup("Environment")]
    [AddInParameter("Url"), AddInParameterEditor(typeof(TextParameterEditor), "required")]
    public string Url { get; set; } = string.Empty;

    /// <summary>
    /// Environment section
    /// </summary>
    [AddInLabel("Company code")]
    [AddInParameterGroup("Environment")]
    [AddInParameter("CompanyCode"), AddInParameterEditor(typeof(TextParameterEditor), "required")]
    public string CompanyCode { get; set; } = string.Empty;

    /// <summary>
    /// Environment section
    /// </summary>
    [AddInLabel("Catalog code")]
    [AddInParameterGroup("Environment")]
    [AddInParameter("CatalogCode"), AddInParameterEditor(typeof(TextParameterEditor), "required")]
    public string CatalogCode { get; set; } = string.Empty;

    /// <summary>
    /// Environment section
    /// </summary>
    [AddInLabel("Api version")]
    [AddInParameterGroup("Environment")]
    [AddInParameter("ApiVersion"), AddInParameterEditor(typeof(TextParameterEditor), "required")]
    public string ApiVersion { get; set; } = "v1";

    /// <summary>
    /// Environment section
    /// </summary>
    [AddInLabel("Excel Meta data file")]
    [AddInParameterGroup("Environment")]
    [AddInParameter("MetaFile"), AddInParameterEditor(typeof(FileManagerEditor), "extensions=xlsx;allowBrowse=true")]
    public string? MetaFile { get; set; } = "System/Integration/OpenCatalog/GDSN/src_gds.xlsx";

    /// <summary>
    /// Environment section
    /// </summary>
    [AddInLabel("Field type for advanced xml fields")]
    [AddInParameterGroup("Environment")]
    [AddInParameter("AdvancedFieldType"), AddInParameterEditor(typeof(DropDownParameterEditor), "")]
    public string? AdvancedFieldType { get; set; } = string.Empty;

    /// <summary>
    /// Assets configuration section
    /// </summary>
    [AddInLabel("Import assets")]
    [AddInParameterGroup("Assets configuration")]
    [AddInParameter("ImportAssets"), AddInParameterEditor(typeof(YesNoParameterEditor), "")]
    public bool ImportAssets { get; set; }

    /// <summary>
    /// Assets configuration section
    /// </summary>
    [AddInLabel("Folder for imported assets")]
    [AddInParameterGroup("Assets configuration")]
    [AddInParameter("AssetsPath"), AddInParameterEditor(typeof(FolderSelectEditor), "htmlClass=NewUIinput;")]
    public string? AssetsPath { get; set; } = "/Images";

    /// <summary>
    /// Assets configuration section
    /// </summary>
    [AddInLabel("Asset category for assets")]
    [AddInParameterGroup("Assets configuration")]
    [AddInParameter("AssetCategoryId"), AddInParameterEditor(typeof(DropDownParameterEditor), "")]
    public string? AssetCategoryId { get; set; } = string.Empty;

    /// <summary>
    /// Processing section
    /// Sets product field to contain the time the data was fetched
    /// </summary>
    [AddInLabel("Data fetched timestamp field")]
    [AddInParameter("DataFetched"), AddInParameterEditor(typeof(DropDownParameterEditor), "none=true"), AddInParameterOrder(40000)]
    public string DataFetchedProductFieldSystemName { get; set; } = string.Empty;

    /// <summary>
    /// Processing section
    /// Sets product field to contain true/false of was data found on src.nl
    /// </summary>
    [AddInLabel("Possible to get data status field")]
    [AddInParameter("DataFound"), AddInParameterEditor(typeof(DropDownParameterEditor), "none=true"), AddInParameterOrder(40001)]
    public string DataFoundProductFieldSystemName { get; set; } = string.Empty;
    #endregion

    #region Constants
    /// <summary>
    /// Worksheet matched case-insensitively against the reader's table names to find the attribute
    /// definitions used by CreateMetadataNodes.
    /// </summary>
    private const string AttributesSheetName = "Attributes";
    /// <summary>
    /// The value includes the single quotes, so it matches only a table name that carries those
    /// quotes.
    /// </summary>
    private const string CodeListsSheetName = "'Code lists'";

    /// <summary>
    /// Alias and name of the field type that GetFallBackFieldType looks up, or creates when it is
    /// absent.
    /// </summary>
    private const string AdvancedXmlFallbackFieldTypeName = "GDSNAdvancedXmlData";
    /// <summary>
    /// Provider name used both for the fallback field type and to filter the AdvancedFieldType
    /// dropdown, so every choice offered there uses this provider.
    /// </summary>
    private const string AdvancedXmlTypeNameProviderName = "Norrovia.Ecommerce.FieldTypeProviders.AdvancedXmlDataProvider";
    #endregion

    /// <summary>
    /// Carries one product's outcome from its worker task back to ProcessProducts, which merges
    /// these on the calling thread after all tasks finish.
    /// </summary>
    private class ProductTaskActionResponse
    {
        /// <summary>
        /// True when a status field was written, so ProcessProducts adds the product to the save
        /// and reindex lists.
        /// </summary>
        internal readonly bool SaveProduct;
        /// <summary>
        /// Outer XML of the item node, or empty when the product is left out of the output.
        /// </summary>
        internal readonly string Xml;
        /// <summary>
        /// GPC code read from the item, or empty when the item has none or was not found.
        /// </summary>
        internal readonly string GPC;
        internal readonly Product Product;
        /// <summary>
        /// Distinct values of every code attribute in the fetched document, used to choose which
        /// code lists are written into the metadata.
        /// </summary>
        internal readonly HashSet<string> AttributeCodes;

        public ProductTaskActionResponse(string xml, string gpc, HashSet<string> attributeCodes, bool saveProduct, Product product)
        {
            Xml = xml;
            GPC = gpc;
            AttributeCodes = attributeCodes;
            SaveProduct = saveProduct;
            Product = product;
        }
    }

    /// <inheritdoc />
    protected override string ProcessProducts(List<Product> products)
    {
        // Grows by plain concatenation in task order, so the output lists products in the same
        // order they were queued.
        string integrationData = string.Empty;
        var gdsnDataXmlNodeTasks = new List<Task<ProductTaskActionResponse>>();

        // OrderBy on a bool puts false first: products with a VariantId (false) are queued before
        // main products (true), e.g. variants V1 and V2 come before the main product P.
        foreach (Product product in products.OrderBy(product => string.IsNullOrWhiteSpace(product.VariantId)))
        {
            // Built on the calling thread. A null URL means the task makes no request and treats
            // the product as not found.
            string? url = GetSourceUrl(product);
            // Each lookup runs on the thread pool, so the HTTP calls for the whole batch overlap.
            // Each product gets its own task and its own response object.
            gdsnDataXmlNodeTasks.Add(Task.Run(() => GetProductXml(product, url)));
        }

        // Blocks until every lookup ends. If any task threw, for example on a failed request or
        // malformed XML, this throws an AggregateException and nothing below runs, so no product
        // is saved.
        Task.WaitAll(gdsnDataXmlNodeTasks.ToArray());

        var productsToSave = new List<Product>();
        var productIdsToUpdateIndex = new List<string>();
        var productsAutoIdsToUpdateIndex = new HashSet<long>();
        var productGPCs = new HashSet<string>();
        var attributeCodes = new HashSet<string>();

        foreach (Task<ProductTaskActionResponse> task in gdsnDataXmlNodeTasks)
        {
            // Reading Result is non-blocking here because WaitAll has already completed every
            // task.
            ProductTaskActionResponse actionResponse = task.Result;
            // Empty for products that were neither found nor included as missing, so they add
            // nothing.
            integrationData += actionResponse.Xml;

            if (!string.IsNullOrWhiteSpace(actionResponse.GPC))
                productGPCs.Add(actionResponse.GPC);

            foreach (var code in actionResponse.AttributeCodes)
            {
                // Merged into one set, so a code shared by several products appears once in the
                // metadata input.
                attributeCodes.Add(code);
            }

            if (actionResponse.SaveProduct)
            {
                productsToSave.Add(actionResponse.Product);
                productIdsToUpdateIndex.Add(actionResponse.Product.Id);
                productsAutoIdsToUpdateIndex.Add(actionResponse.Product.AutoId);
            }
        }

        // The metadata block always follows all item nodes, even when no product was found.
        integrationData += GetCategoriesMetaData(productGPCs, attributeCodes);

        if (productsToSave.Any())
        {
            // Save runs before the index update so the index is rebuilt from the stored field
            // values. Both calls are skipped when no status field was configured.
            Services.Products.SaveAndConfirm(productsToSave, productsAutoIdsToUpdateIndex);
            Services.Products.UpdateProductIndexes(productIdsToUpdateIndex, null, Enumerable.Empty<string>());
        }

        return integrationData;
    }

    private string? GetSourceUrl(Product product)
    {
        // Only the "xml" content type is queried. Any other ContentType yields null, so every
        // product is reported as not found.
        if (!string.Equals(ContentType?.ToLower(), "xml", StringComparison.OrdinalIgnoreCase))
            return null;

        // Products without an EAN are never requested.
        if (string.IsNullOrWhiteSpace(product.EAN))
            return null;

        // Only trailing slashes of Url are trimmed, e.g. Url "host/", ApiVersion "v1", CatalogCode
        // "abc", EAN "123" gives "host/v1/abc/items/123".
        return Url.TrimEnd('/') + "/" + ApiVersion + "/" + CatalogCode + "/items/" + product.EAN;
    }

    /// <summary>
    /// Runs on a worker thread for one product. It returns the item XML to emit, its GPC and codes,
    /// and whether the product needs saving.
    /// </summary>
    private ProductTaskActionResponse GetProductXml(Product product, string? url)
    {
        var doc = new XmlDocument();
        // With no resolver, LoadXml does not fetch external DTDs or entities referenced by the
        // response.
        doc.XmlResolver = null;
        XmlNode? itemNode = null;
        if (url != null)
        {
            // Uses the base class request with the header built by GetAuthHeader. Any exception
            // here propagates to Task.WaitAll in ProcessProducts.
            string result = ExecuteRequest(url, "GET", "");

            doc.LoadXml(result);

            // The response must have item as its document element. Any other root leaves itemNode
            // null and the product counts as not found.
            itemNode = doc.SelectSingleNode("/item");
        }

        // An item element with no children counts as not found, the same as a skipped request.
        bool dataFound = itemNode != null && itemNode.HasChildNodes;
        bool saveProduct = false;

        if (!string.IsNullOrEmpty(DataFetchedProductFieldSystemName))
        {
            // Local time of the worker thread. The value is set on the in-memory product and only
            // persisted if ProcessProducts saves it.
            Services.Products.SetProductFieldValue(product, DataFetchedProductFieldSystemName, DateTime.Now);
            saveProduct = true;
        }

        if (!string.IsNullOrEmpty(DataFoundProductFieldSystemName))
        {
            // Records found or not found on every run, so a product that stops returning data is
            // flipped to false.
            Services.Products.SetProductFieldValue(product, DataFoundProductFieldSystemName, dataFound);
            saveProduct = true;
        }

        if (dataFound)
        {
            // The text of this value node is taken as the product's GPC code and later expanded
            // into the GPC hierarchy.
            string? gpc = itemNode!.SelectSingleNode("values/value[@code = 'iden0001']")?.InnerText;

            // Adds the Norrovia product id, language, variant, number and fetch time as attributes
            // on the item element, so the output can be matched back to the product.
            AddDwProductAttributes(doc, itemNode!, product);

            // Collects all codes that were provided in the itemNode
            var attributeCodes = new HashSet<string>();
            // The path starts at the document root and descends, so it also collects codes from
            // nested group and value elements, including those inside asset groups.
            var itemNodes = itemNode.SelectNodes("//*[@code]");
            if (itemNodes != null)
            {
                foreach (XmlNode node in itemNodes)
                {
                    // The XPath guarantees each node has a code attribute, so the null-forgiving
                    // accesses cannot fail here.
                    attributeCodes.Add(node.Attributes!.GetNamedItem("code")!.InnerText);
                }
            }

            if (ImportAssets)
            {
                try
                {
                    // Asset errors are caught and logged so the item XML is still returned. These
                    // include a missing uniqueId, a path outside the assets folder, or a failed
                    // download.
                    DownloadAssetsAndCreateDetails(product, itemNode!);
                }
                catch (Exception ex)
                {
                    Log("Exception caught during importing assets for product(" + product.Id + "). Exception: " + ex.Message);
                }
            }

            return new ProductTaskActionResponse(itemNode.OuterXml, gpc!, attributeCodes, saveProduct, product);
        }

        if (IncludeMissingProducts)
        {
            // For a skipped or empty lookup, an empty "item" element is created so the product
            // still shows up in the output with its Norrovia identifiers.
            itemNode ??= doc.CreateNode(XmlNodeType.Element, "item", string.Empty);
            // AddAttribute replaces attributes of the same name, so an existing empty item node
            // ends up with one set of Dw attributes.
            AddDwProductAttributes(doc, itemNode, product);
            // No GPC or codes are reported, so a missing product contributes nothing to the
            // metadata.
            return new ProductTaskActionResponse(itemNode.OuterXml, string.Empty, [], saveProduct, product);
        }

        // Return empty response if no data found for product
        return new ProductTaskActionResponse(string.Empty, string.Empty, [], false, product);
    }

    /// <summary>
    /// Saves one detail per asset entry under values/group refe0001 and downloads each file once
    /// under AssetsPath/uniqueId/. The first saved detail becomes the product's default detail.
    /// </summary>
    private void DownloadAssetsAndCreateDetails(Product product, XmlNode productNode)
    {
        // Current detail values for product
        var allProductDetailValues = Services.Details.GetDetails(product).ToDictionary(detail => detail.Value);

        // If not default language and variant is empty existing detail may be stored on product
        var parentProductDetailValues = new Dictionary<string, Detail>();

        // True only for a main product in the default language. Variants and other languages also
        // consult the product's own details so an asset already held there is not added again.
        bool isDefaultLanguage = product.Language.IsDefault && string.IsNullOrWhiteSpace(product.VariantId);
        if (!isDefaultLanguage)
        {
            // Keyed by detail value (the asset URL), matching how URLs are compared further down.
            parentProductDetailValues = Services.Details.GetDetails(Services.Products.GetProductById(product.Id, String.Empty, true)).ToDictionary(detail => detail.Value);
        }

        // Default detail for product or variation
        string? defaultProductDetailValue = Services.Details.GetDefaultDetail(product)?.Value;

        // Folder of the assets is named by the uniqueId attribute value
        string? fileName = productNode.Attributes!["uniqueId"]!.Value;

        // Root url of the assets folder
        string assetsRootUrl = AssetsPath!.TrimEnd('/') + "/";
        if (!assetsRootUrl.StartsWith("/Files"))
        {
            // Paths are forced under /Files, e.g. the default "/Images" becomes "/Images/" and
            // then "/Files/Images/".
            assetsRootUrl = "/Files/" + assetsRootUrl.TrimStart('/');
        }

        // Base url of the assets
        string baseAssetUrl = assetsRootUrl + fileName + "/";

        // Both URLs are mapped to physical paths before comparing. A uniqueId such as "../x"
        // resolves outside the root and throws, which stops the asset import for this product.
        if (!IsPathInsideFolder(SystemInformation.MapPath(baseAssetUrl), SystemInformation.MapPath(assetsRootUrl)))
            throw new InvalidOperationException("Asset folder '" + fileName + "' is outside the assets folder.");

        // Physical base path of the assets
        string baseAssetPhysicalPath = GetAssetPhysicalPath(baseAssetUrl);

        // Turns true after the first saved detail. From then on, files are named by the uniqueId
        // ending instead of the product number.
        bool defaultDetailSet = false;

        // Converted once for the loop but applied only when AssetCategoryId is not blank.
        var detailGroupId = Converter.ToInt32(AssetCategoryId);

        // First level assets
        foreach (XmlNode detailNode in productNode.SelectNodes("values/group[@code='refe0001']/values")!)
        {
            // The text of this value is used both as the fallback URL and as the download source.
            string? value = detailNode.SelectSingleNode("value[@code='refe0014']")?.InnerText;
            string? uniqueIdEnding = detailNode.SelectSingleNode("value[@code='refe0010']")?.InnerText;
            string? description = detailNode.SelectSingleNode("value[@code='refe0003']")?.InnerText;
            string? fileEnding = null;

            // uniqueId contains filename and extension, find extension
            if (uniqueIdEnding != null && uniqueIdEnding.IndexOf(".") > 0)
            {
                // A dot at index 0 is not accepted as an extension. For "photo.front.jpg" this
                // yields ".jpg".
                fileEnding = uniqueIdEnding.Substring(uniqueIdEnding.LastIndexOf("."));
            }
            // fallback to url extension
            else if (value != null && value.IndexOf(".") > 0)
            {
                // Uses the text after the URL's last dot, e.g. "a/b/c.png" gives ".png".
                fileEnding = value.Substring(value.LastIndexOf("."));
            }
            // If no ending found from value or uniqueId, try to get file type (like PNG, JPG) and hope it will be file extension
            else
            {
                // Used as given, with no leading dot added, so the resulting file name is joined
                // to this text directly.
                fileEnding = detailNode.SelectSingleNode("value[@code='refe0008']")?.InnerText;
            }

            string? url = null;
            string? physicalPath = null;

            string assetFileName = "";
            // Create new detail
            if (!string.IsNullOrWhiteSpace(fileEnding))
            {
                // Product number as filename until the default detail is set, unique Id as filename afterwards
                // This has to be kept same on next product integration executions
                if (!defaultDetailSet)
                {
                    // Invalid file-name characters are stripped from the product number, e.g.
                    // number "AB/12" with ".jpg" gives "AB12.jpg", so re-runs produce the same
                    // name.
                    assetFileName = ClearFileName(product.Number) + fileEnding;
                }
                else
                {
                    // The whole uniqueId value, including its extension, becomes the file name.
                    assetFileName = uniqueIdEnding!;
                }

                // Full url of the asset
                url = baseAssetUrl + assetFileName;

                // physical path of the asset
                physicalPath = baseAssetPhysicalPath + assetFileName;

                // Rejects file names whose separators or ".." segments would place the file
                // outside this product's asset folder.
                if (!IsPathInsideFolder(physicalPath, baseAssetPhysicalPath))
                    throw new InvalidOperationException("Asset file '" + assetFileName + "' is outside the assets folder.");
            }
            // fallback, if detail without file (custom url)
            else
            {
                // Without an extension, the detail points at the source URL itself and
                // physicalPath stays null, so nothing is downloaded.
                url = value;
            }

            Detail? newDetail = null;

            // set only if different value. when product number changes detail value changes.
            if (!string.Equals(defaultProductDetailValue, url, StringComparison.OrdinalIgnoreCase))
            {
                // Case-insensitive comparison: an asset already set as default is left alone. A
                // changed product number changes the URL, so a new detail is saved.
                if (isDefaultLanguage || !parentProductDetailValues.ContainsKey(url!))
                {
                    // Detail already exists on product (product number has not change)
                    if (!allProductDetailValues.TryGetValue(url!, out newDetail!))
                    {
                        // A new detail is created only when no existing detail of this product has
                        // the same URL. An existing one is updated and saved again.
                        newDetail = new Detail
                        {
                            Value = url,
                            LanguageId = product.LanguageId,
                            VariantId = product.VariantId,
                            ProductId = product.Id,
                            Name = description,
                            Type = DetailType.Content
                        };
                    }

                    if (!string.IsNullOrWhiteSpace(AssetCategoryId))
                    {
                        // The group is applied to both new and reused details, moving existing
                        // ones into the chosen category.
                        newDetail.GroupId = detailGroupId;
                    }

                    Services.Details.Save(newDetail, product);

                    // The first detail saved in this run becomes the product's default detail.
                    if (!defaultDetailSet)
                    {
                        Services.Details.UpdateDefaultDetailForProduct(product, newDetail.Id);
                        defaultDetailSet = true;
                    }
                }
            }

            // A file is downloaded only if it is not already on disk, so a changed remote file
            // under the same name is not fetched again.
            using var fileClient = new WebClient();
            if (!string.IsNullOrWhiteSpace(physicalPath) && !File.Exists(physicalPath))
                fileClient.DownloadFile(new Uri(value!), physicalPath);
        }
    }

    private static string GetAssetPhysicalPath(string? virtualFilderPath)
    {
        // A null folder maps the empty path. The directory is created when missing, so callers can
        // write files into it straight away.
        string path = SystemInformation.MapPath(virtualFilderPath ?? "");
        var info = new DirectoryInfo(path);

        if (!info.Exists)
            info.Create();

        return path;
    }

    private static bool IsPathInsideFolder(string path, string folder)
    {
        // Adds a trailing separator before comparing, so "C:\Files\Images2\a" is not treated as
        // inside "C:\Files\Images". Both sides are normalized by GetFullPath, which resolves "..".
        string fullFolder = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
        // Comparison is case-insensitive, matching file systems that ignore case.
        return Path.GetFullPath(path).StartsWith(fullFolder, StringComparison.OrdinalIgnoreCase);
    }

    private static string ClearFileName(string fileName)
    {
        char[] invalidChars = Path.GetInvalidFileNameChars();

        // Removes each invalid character in turn. A name made only of invalid characters becomes
        // empty, leaving just the extension.
        return invalidChars.Aggregate(fileName, (current, c) => current.Replace(c.ToString(), string.Empty));
    }

    /* Metadata list of fields with each type of field and codelists
     For finding what type of field is in src.nl: https://help.src.nl/gds/data/product-model/codelists-en-attributes
     For finding GS1 categories: https://ref.gs1.org/gpc/browser/
    */
    private string GetCategoriesMetaData(HashSet<string> productGPCs, HashSet<string> attributeCodes)
    {
        DataTable? metadataAttributesTable = null;
        DataTable? metadataCodeListsTable = null;

        // Without a metadata file both tables stay null, and the metadata then holds only the
        // fieldType node.
        if (!string.IsNullOrWhiteSpace(MetaFile))
        {
            var filePath = "/" + MetaFile!.TrimStart('/');
            // Normalizes to a /Files path, e.g. the default
            // "System/Integration/OpenCatalog/GDSN/src_gds.xlsx" maps from
            // "/Files/System/Integration/OpenCatalog/GDSN/src_gds.xlsx".
            string excelPhysicalPath = SystemInformation.MapPath(filePath.StartsWith("/Files") ? filePath : "/Files" + filePath);

            var excelReader = new ExcelReader(excelPhysicalPath);

            foreach (DataTable table in excelReader.ExcelSet.Tables)
            {
                // If several sheets match a name, the last one read wins.
                if (table.TableName.Equals(AttributesSheetName, StringComparison.OrdinalIgnoreCase))
                {
                    metadataAttributesTable = table;
                }
                else if (table.TableName.Equals(CodeListsSheetName, StringComparison.OrdinalIgnoreCase))
                {
                    metadataCodeListsTable = table;
                }
            }
        }

        var doc = new XmlDocument();
        // Never attached to the document. Only its OuterXml is returned and appended to the
        // integration data.
        XmlNode metaNode = doc.CreateNode(XmlNodeType.Element, "metadata", string.Empty);

        CreateMetadataNodes(productGPCs, attributeCodes, metadataAttributesTable, metadataCodeListsTable, doc, metaNode);

        return metaNode.OuterXml;
    }

    private void CreateMetadataNodes(HashSet<string> productGPCs, HashSet<string> attributeCodes, DataTable? metadataAttributesTable, DataTable? metadataCodeListsTable, XmlDocument xmlDoc, XmlNode metaNode)
    {
        // The fieldType node is written first and always, even when the workbook has no attribute
        // sheet.
        AddFieldTypeNodes(xmlDoc, metaNode);

        if (metadataAttributesTable != null && metadataAttributesTable.Rows.Count > 0 && metadataAttributesTable.Columns.Count > 2)
        {
            // Keep codelist names so code lists will contain only relevant attributes
            var codeListAttributes = new Dictionary<string, string>();

            var attributesNode = xmlDoc.CreateNode(XmlNodeType.Element, "attributes", string.Empty);
            metaNode.AppendChild(attributesNode);

            // Columns by position: 0 module, 1 display text, 2 code, 3 type, 9 code-list name.
            foreach (var dataRow in metadataAttributesTable.AsEnumerable())
            {
                // An attribute node is written for every row in the sheet, not only for codes seen
                // in this batch.
                var attributeNode = xmlDoc.CreateNode(XmlNodeType.Element, "attribute", string.Empty);

                string code = dataRow.Field<string>(2)!;

                AddAttribute(xmlDoc, attributeNode, "module", dataRow.Field<string>(0)!);
                AddAttribute(xmlDoc, attributeNode, "code", code);
                AddAttribute(xmlDoc, attributeNode, "type", dataRow.Field<string>(3)!);

                attributeNode.AppendChild(xmlDoc.CreateTextNode(dataRow.Field<string>(1)!));

                attributesNode.AppendChild(attributeNode);

                // Only codes present in the fetched items bring their code list into the output. A
                // later row with the same code overwrites the earlier list name.
                if (attributeCodes.Contains(code))
                {
                    string codeListName = dataRow.Field<string>(9)!;
                    if (!string.IsNullOrWhiteSpace(codeListName))
                        codeListAttributes[code] = codeListName;
                }
            }

            CreateCodeListsNodes(productGPCs, codeListAttributes, metadataCodeListsTable, xmlDoc, metaNode);
        }
    }

    private void AddFieldTypeNodes(XmlDocument xmlDoc, XmlNode metaNode)
    {
        FieldType? fieldType = null;

        var advancedFieldTypeId = Converter.ToInt32(AdvancedFieldType);
        // A non-positive id means no field type was chosen, so the fallback is used. A configured
        // id that no longer exists also falls back because GetById's result is then null.
        if (advancedFieldTypeId > 0)
        {
            fieldType = Services.FieldType.GetById(advancedFieldTypeId);
        }

        fieldType ??= GetFallBackFieldType();

        var fieldTypeNode = xmlDoc.CreateNode(XmlNodeType.Element, "fieldType", string.Empty);
        AddAttribute(xmlDoc, fieldTypeNode, "id", fieldType.Id.ToString());
        AddAttribute(xmlDoc, fieldTypeNode, "name", fieldType.Name);
        AddAttribute(xmlDoc, fieldTypeNode, "providerName", fieldType.Provider);

        metaNode.AppendChild(fieldTypeNode);
    }

    private static FieldType GetFallBackFieldType()
    {
        // Looks up by alias among the listed field types. The first run may save a new field type,
        // so later runs find and reuse it.
        FieldType? gdsnFieldType = Services.FieldType.GetFieldTypes(true).FirstOrDefault(x => x.NorroviaAlias == AdvancedXmlFallbackFieldTypeName);

        if (gdsnFieldType == null)
        {
            gdsnFieldType = new FieldType()
            {
                Name = AdvancedXmlFallbackFieldTypeName,
                SqlPresentation = "NVARCHAR(MAX) NULL",
                NorroviaAlias = AdvancedXmlFallbackFieldTypeName,
                Provider = AdvancedXmlTypeNameProviderName
            };

            Services.FieldType.Save(gdsnFieldType);
        }

        return gdsnFieldType;
    }

    private static void CreateCodeListsNodes(HashSet<string> productGPCs, Dictionary<string, string> codeListAttributes, DataTable? metadataCodeListsTable, XmlDocument xmlDoc, XmlNode metaNode)
    {
        // With no GPC codes in the batch, neither option-code lists nor GPC nodes are written,
        // even if attributes have code lists.
        if (metadataCodeListsTable != null && metadataCodeListsTable.Rows.Count > 0 && metadataCodeListsTable.Columns.Count > 4 && productGPCs.Any())
        {
            // Convert to dictionary for faster seeking of gcp ategories
            // Prefer longer category names, because there were duplicate gcp codes with one from wrong categories that had shorter name
            var codeLists = new Dictionary<string, DataRow>();

            // This dictionary is needed for optimization of execution time for finding rows in codelist by name
            var optionCodeLists = new Dictionary<string, List<DataRow>>();

            // Code-list rows: column 1 list name, 2 code, 3 name, 4 slash-separated parent codes.
            if (metadataCodeListsTable != null && metadataCodeListsTable.Rows.Count > 0 && metadataCodeListsTable.Columns.Count > 4)
            {
                foreach (var dataRow in metadataCodeListsTable.AsEnumerable())
                {
                    // Full GPC categories
                    string codeNumber = dataRow.Field<string>(2)!;
                    
                    DataRow existingDataRow = null!;

                    if (!codeLists.TryGetValue(codeNumber, out existingDataRow!))
                    {
                        codeLists.Add(codeNumber, dataRow);
                    }
                    else if (dataRow.Field<string>(4)!.Length > existingDataRow.Field<string>(4)!.Length)
                    {
                        codeLists[codeNumber] = dataRow;
                    }

                    string optionCode = dataRow.Field<string>(1)!; // Option code (name of the optionCode in the value>attribute)
                    
                    List<DataRow>? dataRows = null;

                    // Groups every row by list name so each list is read back in one dictionary
                    // lookup.
                    if (!optionCodeLists.TryGetValue(optionCode, out dataRows!))
                    {
                        dataRows = [];
                        optionCodeLists.Add(optionCode, dataRows);
                    }

                    dataRows.Add(dataRow);
                }
            }

            // Create xml structure for codeLists
            // Start with optionCodes
            CreateOptionCodeNodes(codeListAttributes, xmlDoc, metaNode, optionCodeLists);

            // The GPC nodes are appended after optionCodes, keeping a fixed order inside the
            // metadata element.
            var gpcCodesNode = xmlDoc.CreateNode(XmlNodeType.Element, "gpcCodes", string.Empty);
            metaNode.AppendChild(gpcCodesNode);

            // Shared across all products' GPCs, so a category or parent common to several products
            // is written once.
            var processedCodes = new HashSet<string>();

            foreach (string productGPC in productGPCs)
            {
                ProceedCodesStructure(xmlDoc, gpcCodesNode, codeLists, productGPC, processedCodes);
            }
        }
    }

    /// <summary>
    /// Emits one list per attribute code whose code list exists in the sheet. Two attribute codes
    /// using the same list produce two identical lists, each labelled with its own attribute code.
    /// </summary>
    private static void CreateOptionCodeNodes(Dictionary<string, string> codeListAttributes, XmlDocument xmlDoc, XmlNode metaNode, Dictionary<string, List<DataRow>> optionCodeLists)
    {
        var optionCodesNode = xmlDoc.CreateNode(XmlNodeType.Element, "optionCodes", string.Empty);

        // Add codeList items present in the DataTable
        foreach (string key in codeListAttributes.Keys)
        {
            var listName = codeListAttributes[key];

            List<DataRow>? dataRows = null;
            if (optionCodeLists.TryGetValue(listName, out dataRows!))
            {
                var listNode = xmlDoc.CreateNode(XmlNodeType.Element, "list", string.Empty);
                optionCodesNode.AppendChild(listNode);

                // The list carries the attribute code, not the list name, so consumers can link
                // each list directly to attribute values.
                AddAttribute(xmlDoc, listNode, "code", key);

                foreach (DataRow dataRow in dataRows)
                {
                    var itemNode = xmlDoc.CreateNode(XmlNodeType.Element, "item", string.Empty);
                    listNode.AppendChild(itemNode);

                    AddAttribute(xmlDoc, itemNode, "code", dataRow.Field<string>(2)!);
                    itemNode.AppendChild(xmlDoc.CreateTextNode(dataRow.Field<string>(3)!));
                }
            }
        }

        // Appended even when it has no lists.
        metaNode.AppendChild(optionCodesNode);
    }

    /// <summary>
    /// Metadata has fields in excel where there id of current category and id of parent categories, this functions creates xml structure of those categories
    /// </summary>
    private static void ProceedCodesStructure(XmlDocument xmlDoc, XmlNode codeListsNode, Dictionary<string, DataRow> codeLists, string gpc, HashSet<string> processedCodes)
    {
        DataRow? foundCodeList = null;

        // First part is code number, second is codename
        if (codeLists.TryGetValue(gpc, out foundCodeList!) && processedCodes.Add(gpc))
        {
            var codeListNode = xmlDoc.CreateNode(XmlNodeType.Element, "gpc", string.Empty);
            codeListsNode.AppendChild(codeListNode);

            AddAttribute(xmlDoc, codeListNode, "code", gpc);
            codeListNode.AppendChild(xmlDoc.CreateTextNode(foundCodeList.Field<string>(3)!));

            string associates = foundCodeList.Field<string>(4)!;
            if (!string.IsNullOrWhiteSpace(associates))
            {
                // The parent path is kept as written, e.g. "10/20/30".
                AddAttribute(xmlDoc, codeListNode, "part-of", associates);

                // Each parent in the path is written as a sibling gpc node under gpcCodes rather
                // than nested. For "10/20/30", parents 10, 20 and 30 each follow once.
                foreach (string code in associates.Split('/'))
                {
                    ProceedCodesStructure(xmlDoc, codeListsNode, codeLists, code, processedCodes);
                }
            }
        }
    }

    /// <inheritdoc />
    protected override string? GetAuthHeader()
    {
        // Authentication header depends on authentication method
        // set username:password for the authentication.
        return "Basic " + Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(UserName + ":" + Password));
    }

    private void AddDwProductAttributes(XmlDocument doc, XmlNode node, Product product)
    {
        // These names are read back from the output to match each item to its Norrovia product.
        // Null values become empty attributes.
        AddAttribute(doc, node, "DwProductId", product.Id);
        AddAttribute(doc, node, "DwProductLanguageId", product.LanguageId);
        AddAttribute(doc, node, "DwProductLanguageIdCode", GetLanguageIdCode(product));
        AddAttribute(doc, node, "DwProductVariantId", product.VariantId);
        AddAttribute(doc, node, "DwProductNumber", product.Number);
        // Local time as text, independent of the culture settings.
        AddAttribute(doc, node, "DataFetched", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
    }

    private static string GetLanguageIdCode(Product product)
    {
        // Lower-cased two-letter code of the product's language, e.g. "EN" becomes "en".
        return Services.Languages.GetLanguage(product.LanguageId).Code2.ToLower();
    }

    private static void AddAttribute(XmlDocument doc, XmlNode node, string attributeName, string attributeValue)
    {
        var attribute = doc.CreateAttribute(attributeName);
        attribute.Value = attributeValue;
        // An attribute of the same name already on the node is replaced rather than duplicated.
        node.Attributes!.Append(attribute);
    }

    /// <inheritdoc />
    public override Hashtable GetOptions(string dropdownName)
    {
        switch (dropdownName)
        {
            case "AssetCategoryId":
                var assetCategoryOptions = new Hashtable();
                foreach (var detailsGroup in Services.DetailsGroups.GetGroups())
                {
                    // Falls back to the default-language name when there is no name in the UI
                    // language.
                    assetCategoryOptions.Add(detailsGroup.Id.ToString(), detailsGroup.GetLocalizedName(Context.GetUiLanguageId()) ?? detailsGroup.GetLocalizedName(Services.Languages.GetDefaultLanguageId()));
                }

                return assetCategoryOptions;
            case "AdvancedFieldType":
                var advancedFieldTypeOptions = new Hashtable();
                foreach (var fieldType in Services.FieldType.GetFieldTypes(true))
                {
                    if (string.Equals(fieldType.Provider, AdvancedXmlTypeNameProviderName, StringComparison.OrdinalIgnoreCase))
                    {
                        // Only field types with the advanced XML provider are offered. The stored
                        // value is the id that AddFieldTypeNodes converts back to an int.
                        advancedFieldTypeOptions.Add(fieldType.Id.ToString(), fieldType.Name);
                    }
                }

                return advancedFieldTypeOptions;
            case "DataFetched":
            case "DataFound":
                var relevantProductFieldOptions = new Hashtable();
                // Offers editable product fields from the data integration section, keyed by
                // system name, which is what the two status-field properties store.
                foreach (var productField in ProductField.GetAllEditableProductFields().Where(pair => pair.Value.Section == ProductFieldSectionType.DataIntegration))
                {
                    relevantProductFieldOptions.Add(productField.Value.SystemName, productField.Value.Name);
                }

                return relevantProductFieldOptions;
            default:
                // Any other dropdown name is handled by the base class.
                return base.GetOptions(dropdownName);
        }
    }
}
