/*
 * Enriches catalog products with IceCat data fetched by EAN, or by product number and manufacturer
 * name, and returns the fetched Product XML fragments joined into one string. ProcessProducts
 * builds one request URL per product on the calling thread, then runs GetProductXml for each
 * product as a parallel task. Each task fetches and parses the response, optionally stamps two
 * configured product fields, imports pictures, feature texts and multimedia links as product
 * details, and tags the XML with the catalog product's identifiers. When every task has finished,
 * the products flagged for saving are saved and re-indexed in one batch. The language mapping is
 * loaded lazily by the first URL build and cached in two instance fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using System.Xml;
using Norrovia.Core;
using Norrovia.Ecommerce.Common;
using Norrovia.Ecommerce.Products;
using Norrovia.Ecommerce.Services;
using Norrovia.Ecommerce.Integration;
using Norrovia.Extensibility.AddIns;
using Norrovia.Extensibility.Editors;
using Norrovia.Indexing.Querying;

namespace Norrovia.Scheduling.PIM.IceCatIntegration
{
    [AddInName("Extensibility.ScheduledTaskAddins.IceCatIntegrationScheduledTaskAddIn"),
    AddInUseParameterOrdering(true),
    AddInLabel("Import IceCat product information"),
    AddInDescription("Import IceCat data add-in. Ice cat products are matched by either ean standart product field or if it is not set - by product number and Manufacturer name "),
    AddInIgnore(false), 
    AddInUseParameterGrouping(true)]
    public class IceCatIntegrationScheduledTaskAddIn : OpenCatalogIntegrationScheduledTaskBase
    {
        /// <summary>
        /// System name that GetDetailsGroupId uses to find the details group, or to create it when
        /// none has that name.
        /// </summary>
        private const string ImagesGroupSystemName = "IceCatImages";

        /// <summary>
        /// Maps a catalog language code (dw-lang) to an IceCat language code (icecat-lang). It
        /// stays null until GetIceCatLanguageCode finds the mapping file, so the file check repeats
        /// on every call while the file is absent.
        /// </summary>
        private Dictionary<string, string> iceCatToDwLanguageMapper;
        /// <summary>
        /// Fallback IceCat language read from the root element of the mapping file. It is used when
        /// a product's language has no entry in the mapping.
        /// </summary>
        private string defaultIceCatLanguage;

        /// <summary>
        /// Paired with Password to build the Basic authorization header in GetAuthHeader.
        /// </summary>
        [AddInLabel("User name"),
        AddInParameter("UserName"),
        AddInParameterEditor(typeof(TextParameterEditor), "required"),
        AddInParameterGroup("Credentials")]
        public string UserName { get; set; } = "openIcecat-live";

        [AddInLabel("Password"),
        AddInParameter("Password"),
        AddInParameterEditor(typeof(TextParameterEditor), "required"),
        AddInParameterGroup("Credentials")]
        public string Password { get; set; } = String.Empty;


        [AddInLabel("Import images"),
        AddInParameter("ImportImages"),
        AddInParameterEditor(typeof(YesNoParameterEditor), ""),
        AddInParameterGroup("Images configuration")]
        public bool ImportImages
        {
            get;
            set;
        }

        /// <summary>
        /// Virtual folder under /Files that is the root for downloaded files. Trailing slashes are
        /// trimmed wherever it is used, so "/Images" and "/Images/" give the same paths.
        /// </summary>
        [AddInLabel("Folder for imported images"),
        AddInParameter("ImagesPath"),
        AddInParameterEditor(typeof(FolderSelectEditor), "htmlClass=NewUIinput;"),
        AddInParameterGroup("Images configuration")]
        public string ImagesPath { get; set; } = "/Images";

        /// <summary>
        /// The dropdown stores a details group id as a string, and Converter.ToInt32 turns it into
        /// an int. When it is blank, the group of an image detail is left as it is.
        /// </summary>
        [AddInLabel("Asset category for icecat product images"),
        AddInParameter("ImagesAssetCategoryId"),
        AddInParameterEditor(typeof(DropDownParameterEditor), ""),
        AddInParameterGroup("Images configuration")]
        public string ImagesAssetCategoryId { get; set; } = String.Empty;

        [AddInLabel("Asset category for icecat feature icons/texts"),
        AddInParameter("FeatureIconsAssetCategoryId"),
        AddInParameterEditor(typeof(DropDownParameterEditor), ""),
        AddInParameterGroup("Images configuration")]
        public string FeatureIconsAssetCategoryId { get; set; } = String.Empty;

        [AddInLabel("Asset category for icecat feature links"),
        AddInParameter("FeatureLinksAssetCategoryId"),
        AddInParameterEditor(typeof(DropDownParameterEditor), ""),
        AddInParameterGroup("Images configuration")]
        public string FeatureLinksAssetCategoryId { get; set; } = String.Empty;

        /// <summary>
        /// When this is set, PDF multimedia objects are downloaded locally and filed under this
        /// group instead of the feature links group.
        /// </summary>
        [AddInLabel("Asset category for icecat (application/pdf)"),
        AddInParameter("PDFAssetCategoryId"),
        AddInParameterEditor(typeof(DropDownParameterEditor), ""),
        AddInParameterGroup("Images configuration")]
        public string PDFAssetCategoryId { get; set; } = String.Empty;

        /// <summary>
        /// System name of a product field that receives the fetch time. An empty value means the
        /// field is not written, and the product is then not flagged for saving on this account.
        /// </summary>
        [AddInLabel("Data fetched timestamp field"),
        AddInParameter("DataFetched"),
        AddInParameterOrder(40000),
        AddInParameterEditor(typeof(DropDownParameterEditor), "none=true")]
        public string DataFetchedProductFieldSystemName { get; set; } = String.Empty;

        /// <summary>
        /// System name of a product field that receives whether IceCat returned a Product node with
        /// child nodes.
        /// </summary>
        [AddInLabel("Possible to get data status field"),
        AddInParameter("DataFound"),
        AddInParameterOrder(40001),
        AddInParameterEditor(typeof(DropDownParameterEditor), "none=true")]
        public string DataFoundProductFieldSystemName { get; set; } = String.Empty;

        /// <summary>
        /// Encodes "UserName:Password" as UTF-8 and then Base64. With the default user name and an
        /// empty password, the encoded text is "openIcecat-live:" followed by nothing.
        /// </summary>
        protected override string GetAuthHeader()
        {
            return String.Format("Basic {0}", Convert.ToBase64String(Encoding.UTF8.GetBytes(String.Format("{0}:{1}", UserName, Password))));
        }

        /// <summary>
        /// Returns the Product XML fragments of all products joined in task order. Products that
        /// are neither found nor included as missing add an empty string.
        /// </summary>
        protected override string ProcessProducts(List<Product> products)
        {
            var responseXml = string.Empty;
            var tasks = new List<Task<ProductTaskActionResponse>>();
            // OrderBy is stable and false sorts before true, so products with a VariantId come
            // first, each group keeping its input order. The tasks are read in this same order,
            // which fixes the order of the returned XML.
            foreach (var product in products.OrderBy(product => String.IsNullOrWhiteSpace(product.VariantId)))
            {
                // The URL is built here on the calling thread rather than inside the task. The
                // first call therefore loads the language mapping before any task starts.
                var urlForSource = GetSourceUrl(product);
                tasks.Add(Task.Run(() => GetProductXml(product, urlForSource, DataFetchedProductFieldSystemName, DataFoundProductFieldSystemName)));
            }
            var currentTask = tasks.ToArray();
            // All tasks must finish before their Result is read. A task that throws makes WaitAll
            // throw an AggregateException, so nothing is saved in that case.
            Task.WaitAll(currentTask);
            var productsToSave = new List<Product>();
            var productsToIndex = new List<string>();
            // Collects the AutoIds of the products to save for SaveAndConfirm. Because it is a
            // HashSet, a product that appears twice gives only one AutoId.
            var autoIdsForProductsToSave = new HashSet<long>();
            foreach (var task in tasks)
            {
                var productTaskActionResponse = task.Result;
                responseXml += productTaskActionResponse.Xml;
                if (productTaskActionResponse.SaveProduct)
                {
                    productsToSave.Add(productTaskActionResponse.Product);
                    productsToIndex.Add(productTaskActionResponse.Product.Id);
                    autoIdsForProductsToSave.Add(productTaskActionResponse.Product.AutoId);
                }
            }
            // Saving and indexing happen once for the whole batch, and only when at least one task
            // asked for a save.
            if (productsToSave.Any())
            {
                Products.SaveAndConfirm(productsToSave, autoIdsForProductsToSave);
                Products.UpdateProductIndexes(productsToIndex, null, Enumerable.Empty<string>());
            }
            return responseXml;
        }

        /// <summary>
        /// Runs on a worker task for one product. A null url skips the request entirely, and the
        /// product is then treated as not found. The returned response carries the XML to append
        /// and whether the product's fields changed.
        /// </summary>
        private ProductTaskActionResponse GetProductXml(Product product, string url, string dataFetchedField, string dataFoundProductField)
        {
            // A null XmlResolver stops the parser from fetching external resources that the
            // response refers to.
            var doc = new XmlDocument { XmlResolver = null };
            XmlNode productNode = null;
            if (url != null)
            {
                var response = string.Empty;
                try
                {
                    // If the request throws, response stays empty. LoadXml("") then throws, and
                    // the second catch sets productNode to null.
                    response = ExecuteRequest(url, "GET", "");
                }
                catch (Exception)
                {
                    Log("Exception happened during getting response for " + url);
                }

                try
                {
                    doc.LoadXml(response);
                    // Returns null when the response has no /ICECAT-interface/Product element.
                    // That case is handled like a failed request.
                    productNode = doc.SelectSingleNode("/ICECAT-interface/Product");
                }
                catch (Exception e)
                {
                    Log("Exception happened while parsing response: " + response + ", " + e.Message);
                    productNode = null;
                }
            }
            var saveProduct = false;
            // A Product node that exists but has no child nodes counts as not found. It is still
            // reused below when missing products are included.
            var productfound = productNode is { HasChildNodes: true };
            if (!string.IsNullOrEmpty(dataFetchedField))
            {
                // Every processed product gets this stamp, whether or not IceCat had data for it.
                Products.SetProductFieldValue(product, dataFetchedField, DateTime.Now);
                saveProduct = true;
            }

            if (!string.IsNullOrEmpty(dataFoundProductField))
            {
                Products.SetProductFieldValue(product, dataFoundProductField, productfound);
                saveProduct = true;
            }

            if (productfound)
            {
                if (ImportImages)
                {
                    // A failure while importing images is logged and swallowed, so the product XML
                    // is still returned. This includes the InvalidOperationException thrown for a
                    // folder outside the images root.
                    try
                    {
                        HandleIceCatImages(product, productNode);
                    }
                    catch (Exception ex)
                    {
                        Log("Exception caught during importing images for product(" + product.Id + "). Exception: " + ex.Message);
                    }
                }
                AddDwProductAttributes(doc, productNode, product);
                return new ProductTaskActionResponse(productNode.OuterXml, product, saveProduct);
            }

            // Missing products still produce a Product element carrying the Dw attributes. It is
            // the empty node from IceCat when one came back, or a new bare element otherwise.
            if (IncludeMissingProducts)
            {
                if (productNode == null)
                {
                    productNode = doc.CreateNode(XmlNodeType.Element, "Product", string.Empty);
                }
                AddDwProductAttributes(doc, productNode, product);
                return new ProductTaskActionResponse(productNode.OuterXml, product, saveProduct);
            }
            return new ProductTaskActionResponse(string.Empty, product, saveProduct);
        }

        /// <summary>
        /// Adds the catalog identifiers and a "yyyy-MM-dd HH:mm:ss" timestamp to the node, so each
        /// XML fragment can be matched back to its product. The node must belong to doc, because
        /// the attributes are created by doc.
        /// </summary>
        private void AddDwProductAttributes(XmlDocument doc, XmlNode node, Product product)
        {
            AddAttribute(doc, node, "DwProductId", product.Id);
            AddAttribute(doc, node, "DwProductLanguageId", product.LanguageId);
            AddAttribute(doc, node, "DwProductVariantId", product.VariantId);
            AddAttribute(doc, node, "DwProductNumber", product.Number);
            AddAttribute(doc, node, "DataFetched", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
        }

        /// <summary>
        /// Carries the result of one worker task back to ProcessProducts: the XML to append, the
        /// product, and whether the product must be saved.
        /// </summary>
        private class ProductTaskActionResponse
        {
            internal readonly bool SaveProduct;
            internal readonly Product Product;
            internal readonly string Xml;

            public ProductTaskActionResponse(string xml, Product product, bool saveProduct)
            {
                Xml = xml;
                Product = product;
                SaveProduct = saveProduct;
            }
        }

        /// <summary>
        /// Syncs the IceCat gallery, feature logos and multimedia objects into product details,
        /// downloading any file that is not already on disk. Existing details are indexed by Value
        /// so that reruns reuse or skip them instead of duplicating them.
        /// </summary>
        private void HandleIceCatImages(Product product, XmlNode productNode)
        {
            IEnumerable<Detail> productDetails = Details.GetDetails(product);
            Dictionary<string, Detail> currentDetailsMap = new Dictionary<string, Detail>();
            foreach (Detail detail in productDetails)
            {
                // If several details share a Value, the first one is kept.
                if (!currentDetailsMap.ContainsKey(detail.Value))
                {
                    currentDetailsMap.Add(detail.Value, detail);
                }
            }

            // The current default picture is not re-saved or regrouped below. Its file is still
            // downloaded when missing.
            string currentdefaultPictureValue = Details.GetDefaultDetail(product)?.Value;

            using (WebClient webClient = new WebClient())
            {
                string iceCatProductId = productNode.Attributes["ID"].Value;
                // For example, ImagesPath "/Images", category "Notebooks" and IceCat ID "12345"
                // give "/Images/Notebooks/12345/".
                string virtualFilderPath = GetImageVirtualFilderPath(productNode, iceCatProductId);
                string imagesRootPhysicalPath = SystemInformation.MapPath("/Files" + ImagesPath.TrimEnd(new char[] { '/' }));
                // The category name comes from the response. This check runs before
                // GetImagePhysicalPath, so no directory is created outside the images root. For
                // example, a category containing "..\.." fails the check.
                if (!IsInsideFolder(SystemInformation.MapPath("/Files" + virtualFilderPath), imagesRootPhysicalPath))
                {
                    throw new InvalidOperationException("Image folder '" + virtualFilderPath + "' is outside the images folder.");
                }
                string imagePhysicalPath = GetImagePhysicalPath(virtualFilderPath);
                // The virtual path and the virtual logos path below both get the /Files prefix
                // after their physical paths are resolved.
                virtualFilderPath = "/Files" + virtualFilderPath;

                // Feature logos from all products share one folder, so the same logo file is
                // downloaded only once.
                string virtualFolderLogosPath = ImagesPath.TrimEnd(new char[] { '/' }) + "/IceCatFeatures/";
                string physicalIconsFolderPath = GetImagePhysicalPath(virtualFolderLogosPath);
                virtualFolderLogosPath = "/Files" + virtualFolderLogosPath;

                foreach (XmlNode node in productNode.SelectNodes("ProductGallery/ProductPicture"))
                {
                    bool mainPicture = "Y".Equals(node.Attributes["IsMain"]?.Value, StringComparison.OrdinalIgnoreCase);
                    string pictureType = node.Attributes["Type"].Value;
                    string fullSizeFileUrl = node.Attributes["Pic"].Value;

                    string fileName = "";
                    // The main picture is named after the product number plus the extension from
                    // the URL. For example, number "AB/12" and ".../x.jpg" give "AB12.jpg". Every
                    // other picture keeps the last segment of its URL as its file name.
                    if (mainPicture && !string.IsNullOrWhiteSpace(product.Number))
                    {
                        fileName = ClearFileName(product.Number) + fullSizeFileUrl.Substring(fullSizeFileUrl.LastIndexOf("."));
                    }
                    else
                    {
                        fileName = fullSizeFileUrl.Substring(fullSizeFileUrl.LastIndexOf("/") + 1);
                    }

                    bool productFeature = "FeatureLogo".Equals(pictureType, StringComparison.OrdinalIgnoreCase);

                    string relativeUrlForTheImage = (productFeature ? virtualFolderLogosPath : virtualFilderPath) + fileName;
                    string phisicalPathForTheImage = (productFeature ? physicalIconsFolderPath : imagePhysicalPath) + fileName;
                    // The file name comes from the response or the product number, so a name that
                    // resolves outside its target folder is skipped.
                    if (!IsInsideFolder(phisicalPathForTheImage, productFeature ? physicalIconsFolderPath : imagePhysicalPath))
                    {
                        Log("Skipped picture with invalid file name for product(" + product.Id + "): " + fileName);
                        continue;
                    }
                    Detail currentDetail = null;
                    if (!String.Equals(currentdefaultPictureValue, relativeUrlForTheImage, StringComparison.OrdinalIgnoreCase))
                    {
                        // An existing detail is reused, and only its GroupId may change. A new
                        // detail is built with Type Image for this product, language and variant.
                        if (!currentDetailsMap.TryGetValue(relativeUrlForTheImage, out currentDetail))
                        {
                            currentDetail = new Detail
                            {
                                Value = relativeUrlForTheImage,
                                LanguageId = product.LanguageId,
                                VariantId = product.VariantId,
                                ProductId = product.Id,
                                Type = DetailType.Image
                            };

                        }
                        if (productFeature)
                        {
                            if (!String.IsNullOrWhiteSpace(FeatureIconsAssetCategoryId))
                            {
                                currentDetail.GroupId = Converter.ToInt32(FeatureIconsAssetCategoryId);
                            }
                        }
                        else
                        {
                            if (!String.IsNullOrWhiteSpace(ImagesAssetCategoryId))
                            {
                                currentDetail.GroupId = Converter.ToInt32(ImagesAssetCategoryId);
                            }
                        }
                        Details.Save(currentDetail, product);
                        // The default detail is updated after Save, so that currentDetail.Id is
                        // the id of the saved detail.
                        if (mainPicture)
                        {
                            Details.UpdateDefaultDetailForProduct(product, currentDetail.Id);
                        }
                    }

                    // Existing files are never overwritten, so an image that changed in IceCat
                    // keeps its old local copy.
                    if (!File.Exists(phisicalPathForTheImage))
                    {
                        webClient.DownloadFile(new Uri(fullSizeFileUrl), phisicalPathForTheImage);
                    }
                }

                if (!String.IsNullOrWhiteSpace(FeatureIconsAssetCategoryId))
                {
                    foreach (XmlNode featureLogoNode in productNode.SelectNodes("FeatureLogo"))
                    {
                        // SelectSingleNode returns an element, so its text is read with InnerText.
                        string featureDescription = featureLogoNode.SelectSingleNode("Descriptions/Description")?.InnerText;
                        // The description text itself is the detail Value. Adding it to the map
                        // stops a repeated description in the same response from being saved
                        // twice.
                        if (featureDescription != null && !currentDetailsMap.ContainsKey(featureDescription))
                        {
                            Detail detail = new Detail
                            {
                                Value = featureDescription,
                                LanguageId = product.LanguageId,
                                VariantId = product.VariantId,
                                ProductId = product.Id,
                                GroupId = Norrovia.Core.Converter.ToInt32(FeatureIconsAssetCategoryId),
                                Type = DetailType.Text
                            };
                            currentDetailsMap.Add(featureDescription, detail);
                            Details.Save(detail, product);
                        }
                    }
                }


                if (!String.IsNullOrWhiteSpace(FeatureLinksAssetCategoryId) || !String.IsNullOrWhiteSpace(PDFAssetCategoryId))
                {
                    foreach (XmlNode multimediaObjectNode in productNode.SelectNodes("ProductMultimediaObject/MultimediaObject"))
                    {
                        string url = multimediaObjectNode.Attributes["URL"]?.Value;
                        string contentType = multimediaObjectNode.Attributes["ContentType"]?.Value;
                        // Starts from the feature links group. A PDF with a PDF group configured
                        // switches to the PDF group and to a local copy. Any other object keeps
                        // its remote URL as the Value.
                        int groupId = Converter.ToInt32(FeatureLinksAssetCategoryId);
                        string relativeUrlForTheImage = url;
                        if ("application/pdf".Equals(contentType) && !String.IsNullOrWhiteSpace(PDFAssetCategoryId))
                        {
                            // PDFs are stored in the product's image folder, next to its pictures,
                            // under the last segment of the URL.
                            string fileName = url.Substring(url.LastIndexOf("/") + 1);
                            string phisicalPathForTheImage = imagePhysicalPath + fileName;
                            if (!IsInsideFolder(phisicalPathForTheImage, imagePhysicalPath))
                            {
                                Log("Skipped file with invalid name for product(" + product.Id + "): " + fileName);
                                continue;
                            }
                            relativeUrlForTheImage = virtualFilderPath + fileName;
                            if (!File.Exists(phisicalPathForTheImage))
                            {
                                webClient.DownloadFile(new Uri(url), phisicalPathForTheImage);
                            }
                            groupId = Converter.ToInt32(PDFAssetCategoryId);

                        }
                        // A detail is created only when the group id is positive and the Value is
                        // new. For example, a non-PDF object with no feature links group set gets
                        // no detail.
                        if (groupId > 0 && !string.IsNullOrEmpty(relativeUrlForTheImage) && !currentDetailsMap.ContainsKey(relativeUrlForTheImage))
                        {
                            Detail detail = new Detail
                            {
                                Value = relativeUrlForTheImage,
                                LanguageId = product.LanguageId,
                                VariantId = product.VariantId,
                                ProductId = product.Id,
                                GroupId = groupId,
                                Type = DetailType.Image
                            };
                            currentDetailsMap.Add(relativeUrlForTheImage, detail);
                            string description = multimediaObjectNode.Attributes["Description"]?.Value;
                            if (!string.IsNullOrEmpty(description))
                            {
                                detail.Name = description;
                            }
                            Details.Save(detail, product);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Maps the virtual path under /Files to a physical folder, creating the folder if it is
        /// missing, and returns the physical path. The caller appends file names to it, so a
        /// trailing slash in the virtual path matters.
        /// </summary>
        private static string GetImagePhysicalPath(string virtualFilderPath)
        {
            string physicalFolderPath = SystemInformation.MapPath("/Files" + virtualFilderPath);
            DirectoryInfo directory = new DirectoryInfo(physicalFolderPath);
            if (!directory.Exists)
            {
                directory.Create();
            }
            return physicalFolderPath;
        }

        /// <summary>
        /// Both paths are resolved with GetFullPath, so ".." segments are removed before the
        /// comparison. A separator is then appended to the folder, so that
        /// "C:\site\Files\Images2\a.jpg" does not count as inside "C:\site\Files\Images". The
        /// comparison ignores case.
        /// </summary>
        private static bool IsInsideFolder(string path, string folder)
        {
            string fullFolder = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            return Path.GetFullPath(path).StartsWith(fullFolder, StringComparison.OrdinalIgnoreCase);
        }

        private static string ClearFileName(string fileName)
        {
            // Removes every character that Path.GetInvalidFileNameChars lists for the current
            // platform.
            return Path.GetInvalidFileNameChars().Aggregate(fileName, (current, c) => current.Replace(c.ToString(), String.Empty));
        }

        private string GetImageVirtualFilderPath(XmlNode productNode, string iceCatProductId)
        {
            string virtualFilderPath = ImagesPath.TrimEnd(new char[] { '/' }) ?? "";
            // The Category/Name element holds its text in the Value attribute. A missing or blank
            // category leaves that segment out of the path.
            string productCategory = productNode.SelectSingleNode("Category/Name")?.Attributes["Value"].Value;
            if (!String.IsNullOrWhiteSpace(productCategory))
            {
                virtualFilderPath = virtualFilderPath + "/" + productCategory;
            }
            virtualFilderPath = virtualFilderPath + "/" + iceCatProductId + "/";
            return virtualFilderPath;
        }

        /// <summary>
        /// Returns the id of the first details group whose system name matches exactly. If none
        /// exists, it creates one with a localized name in the default language and returns the Id
        /// read after Save.
        /// </summary>
        private static int GetDetailsGroupId()
        {
            IEnumerable<DetailsGroup> detailGroups = DetailsGroups.GetGroups();
            int groupId = 0;

            foreach (DetailsGroup group in detailGroups)
            {
                if (group.SystemName.Equals(ImagesGroupSystemName))
                {
                    groupId = group.Id;
                    break;
                }
            }

            if (groupId == 0)
            {
                DetailsGroup groupToSave = new DetailsGroup
                {
                    SystemName = ImagesGroupSystemName
                };
                groupToSave.SetLocalizedName(Languages.GetDefaultLanguageId(), "IceCat product features");
                DetailsGroups.Save(groupToSave);
                groupId = groupToSave.Id;
            }

            return groupId;
        }

        /// <summary>
        /// XmlAttributeCollection.Append replaces an attribute of the same name. Re-stamping a node
        /// therefore overwrites values rather than duplicating them.
        /// </summary>
        private static void AddAttribute(XmlDocument doc, XmlNode node, string attributeName, string attributeValue)
        {
            var attribute = doc.CreateAttribute(attributeName);
            attribute.Value = attributeValue;
            node.Attributes.Append(attribute);
        }

        /// <summary>
        /// Returns null unless ContentType is "xml" in any case. A product without an EAN and
        /// without both a number and a manufacturer name also gets null, so no request is made for
        /// it.
        /// </summary>
        private string GetSourceUrl(Product product)
        {
            if (string.Equals(ContentType?.ToLower(), "xml", StringComparison.OrdinalIgnoreCase))
            {
                string iceCatLanguage = GetIceCatLanguageCode(product);
                if (!string.IsNullOrWhiteSpace(product.EAN))
                {
                    // EAN takes precedence over product number and brand. If GetIceCatLanguageCode
                    // returns null, the URL ends in an empty "lang=".
                    return "https://data.icecat.biz/xml_s3/xml_server3.cgi?ean_upc=" + product.EAN + ";lang=" + iceCatLanguage;
                }
                if (!string.IsNullOrWhiteSpace(product.Number) && !string.IsNullOrWhiteSpace(product.Manufacturer?.Name))
                {
                    return "https://data.icecat.biz/xml_s3/xml_server3.cgi?prod_id=" + product.Number + ";brand=" + product.Manufacturer.Name + ";lang=" + iceCatLanguage;
                }
            }

            return null;
        }

        /// <summary>
        /// Resolves the IceCat language in this order: the mapped code, then the file default, then
        /// the product's own two-letter code. For example, with "da" mapped to "DK" and default
        /// "EN", "da" gives "DK" and an unmapped "sv" gives "EN".
        /// </summary>
        private string GetIceCatLanguageCode(Product product)
        {
            string language = product.Language?.Code2;
            if (language == null)
            {
                return null;
            }

            if (iceCatToDwLanguageMapper == null)
            {
                var fileWithMappings = Core.SystemInformation.MapPath(@"/Files/System/Integration/OpenCatalog/IceCat/IceCatLanguageMapper.xml");
                if (File.Exists(fileWithMappings))
                {
                    iceCatToDwLanguageMapper = new Dictionary<string, string>();
                    XmlDocument doc = new XmlDocument();
                    doc.Load(fileWithMappings);
                    defaultIceCatLanguage = doc.DocumentElement?.Attributes["default-icecat-lang"]?.Value;
                    // Language elements with an empty icecat-lang are skipped. A later element
                    // with the same dw-lang overwrites an earlier one.
                    foreach (XmlElement lang in doc.SelectNodes("//language"))
                    {
                        string mappedLanguage = lang.GetAttribute("icecat-lang");
                        if (!String.IsNullOrEmpty(mappedLanguage))
                        {
                            string dwLanguage = lang.GetAttribute("dw-lang");
                            iceCatToDwLanguageMapper[dwLanguage] = mappedLanguage;
                        }
                    }
                }
                else
                {
                    // Without the mapping file, the product's own code is used, and the mapper
                    // stays null.
                    return language;
                }
            }

            var result = String.Empty;
            
            if (!iceCatToDwLanguageMapper.TryGetValue(language, out result))
            {
                result = defaultIceCatLanguage;
            }

            if (String.IsNullOrEmpty(result))
            {
                result = language;
            }

            return result;
        }

        /// <summary>
        /// Supplies the dropdown choices. The four asset category dropdowns list every details
        /// group by id, and the two field dropdowns list editable product fields from the Advanced
        /// section by system name. Other dropdowns are handled by the base class.
        /// </summary>
        public override Hashtable GetOptions(string dropdownName)
        {
            switch (dropdownName)
            {
                case "FeatureIconsAssetCategoryId":
                case "ImagesAssetCategoryId":
                case "FeatureLinksAssetCategoryId":
                case "PDFAssetCategoryId":
                    var groups = DetailsGroups.GetGroups();
                    Hashtable result = new Hashtable();
                    foreach (var group in groups)
                    {
                        // The name in the UI language is used, falling back to the default
                        // language when it is null.
                        result.Add(group.Id.ToString(), group.GetLocalizedName(Context.GetUiLanguageId()) ?? group.GetLocalizedName(Languages.GetDefaultLanguageId()));
                    }
                    return result;
                case "DataFetched":
                case "DataFound":
                    var projectedProductFields = new Hashtable();
                    foreach (var productFieldPair in ProductField.GetAllEditableProductFields()
                                                             .Where(pair => pair.Value.Section == ProductFieldSectionType.Advanced))
                    {
                        projectedProductFields.Add(productFieldPair.Value.SystemName, productFieldPair.Value.Name);
                    }
                    return projectedProductFields;
                default:
                    return base.GetOptions(dropdownName);
            }
        }
    }
}
