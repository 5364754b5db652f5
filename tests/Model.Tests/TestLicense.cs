using System;
using Renraro.Security;

namespace Model.Tests
{
    /// <summary>
    /// The licence a test's session holds (none is installed in a test database): no modules, and no
    /// limit unless the test sets one. Linked into the other test projects whose sessions hold one.
    /// </summary>
    public class TestLicense : IPimsLicense
    {
        public string ID { get; set; }
        public string LicenseHolderName { get; set; }
        public DateTime ExpirationDate { get; set; }
        public DateTime CreatedDate { get; set; }
        public string RenraroEdition { get; set; }
        public string MaximumRenraroVersion { get; set; }
        public bool SanaConnector { get; set; }
        public bool ShopifyConnector { get; set; }
        public bool UcommerceConnector { get; set; }
        public bool MagentoConnector { get; set; }
        public bool BigCommerceConnector { get; set; }
        public bool RenraroSupplierPortal { get; set; }
        public int NumberOfSuppliers { get; set; }
        public bool UnlimitedSuppliers { get; set; } = true;
        public int NumberOfSupplierItems { get; set; }
        public bool UnlimitedSupplierItems { get; set; } = true;
        public Guid? ContentStoreTenantId { get; set; }
        public string ContentStoreTenantDomain { get; set; }
        public int NumberOfContentStores { get; set; }
        public bool UnlimitedContentStores { get; set; } = true;
        public bool ERPAddInForAX { get; set; }
        public bool ERPAddInForD365BC { get; set; }
        public bool ERPAddInForD365FO { get; set; }
        public bool ERPAddInForNAV { get; set; }
        public bool ERPAddInForSAP { get; set; }
        public bool ERPAddInForSAPB1 { get; set; }
        public bool Release2ERPForAX { get; set; }
        public bool Release2ERPForD365BC { get; set; }
        public bool Release2ERPForD365FO { get; set; }
        public bool Release2ERPForNAV { get; set; }
        public bool Release2ERPForSAPB1 { get; set; }
        public int NumberOfChannels { get; set; }
        public bool UnlimitedChannels { get; set; } = true;
        public int NumberOfLanguages { get; set; }
        public bool UnlimitedLanguages { get; set; } = true;
        public int NumberOfRenraroReaders { get; set; }
        public bool UnlimitedReaders { get; set; } = true;
        public int NumberOfRenraroEditors { get; set; }
        public bool UnlimitedEditors { get; set; } = true;
        public int NumberOfAdmins { get; set; }
        public bool UnlimitedAdmins { get; set; } = true;
        public int NumberOfSkus { get; set; }
        public bool UnlimitedSkus { get; set; } = true;
        public int NumberOfFeatures { get; set; }
        public bool UnlimitedFeatures { get; set; } = true;
        public int NumberOfDashbordWidgets { get; set; }
        public bool UnlimitedDashbordWidgets { get; set; } = true;
        public bool Actions { get; set; }
        public bool Logging { get; set; }
        public bool RenraroAPI { get; set; }
        public bool RenraroEcommerceAPI { get; set; }
        public bool PrintPublishing { get; set; }
        public bool TableDesigner { get; set; }
        public bool Deployment { get; set; }
        public bool Scheduling { get; set; }
        public bool BinaryStorageInTheCloud { get; set; }
        public bool FeatureDataSecurity { get; set; }
        public bool ItemCreator { get; set; }
        public bool ItemVersioning { get; set; }
        public bool ItemTriggers { get; set; }
        public bool FilteredValues { get; set; }
        public bool LegacyImport { get; set; }
        public int AssetStorageGB { get; set; }
    }
}
