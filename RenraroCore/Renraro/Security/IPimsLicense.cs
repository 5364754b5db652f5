using System;

namespace Renraro.Security
{
    /// <summary>
    /// The installed license: its holder and dates, the modules it grants and its limits. A limit is
    /// its number unless the matching Unlimited... flag is set.
    /// </summary>
    public interface IPimsLicense
    {
        string ID { get; }
        string LicenseHolderName { get; }
        DateTime ExpirationDate { get; }
        DateTime CreatedDate { get; }
        string RenraroEdition { get; }
        string MaximumRenraroVersion { get; }
        bool SanaConnector { get; }
        bool ShopifyConnector { get; }
        bool UcommerceConnector { get; }
        bool MagentoConnector { get; }
        bool BigCommerceConnector { get; }
        bool RenraroSupplierPortal { get; }
        int NumberOfSuppliers { get; }
        bool UnlimitedSuppliers { get; }
        int NumberOfSupplierItems { get; }
        bool UnlimitedSupplierItems { get; }
        /// <summary>The Content Store tenant the license grants; null when it grants none.</summary>
        Guid? ContentStoreTenantId { get; }
        string ContentStoreTenantDomain { get; }
        int NumberOfContentStores { get; }
        bool UnlimitedContentStores { get; }
        bool ERPAddInForAX { get; }
        bool ERPAddInForD365BC { get; }
        bool ERPAddInForD365FO { get; }
        bool ERPAddInForNAV { get; }
        bool ERPAddInForSAP { get; }
        bool ERPAddInForSAPB1 { get; }
        bool Release2ERPForAX { get; }
        bool Release2ERPForD365BC { get; }
        bool Release2ERPForD365FO { get; }
        bool Release2ERPForNAV { get; }
        bool Release2ERPForSAPB1 { get; }
        int NumberOfChannels { get; }
        bool UnlimitedChannels { get; }
        int NumberOfLanguages { get; }
        bool UnlimitedLanguages { get; }
        int NumberOfRenraroReaders { get; }
        bool UnlimitedReaders { get; }
        int NumberOfRenraroEditors { get; }
        bool UnlimitedEditors { get; }
        int NumberOfAdmins { get; }
        bool UnlimitedAdmins { get; }
        int NumberOfSkus { get; }
        bool UnlimitedSkus { get; }
        int NumberOfFeatures { get; }
        bool UnlimitedFeatures { get; }
        int NumberOfDashbordWidgets { get; }
        bool UnlimitedDashbordWidgets { get; }
        bool Actions { get; }
        bool Logging { get; }
        bool RenraroAPI { get; }
        bool RenraroEcommerceAPI { get; }
        bool PrintPublishing { get; }
        bool TableDesigner { get; }
        bool Deployment { get; }
        bool Scheduling { get; }
        bool BinaryStorageInTheCloud { get; }
        bool FeatureDataSecurity { get; }
        bool ItemCreator { get; }
        bool ItemVersioning { get; }
        bool ItemTriggers { get; }
        bool FilteredValues { get; }
        bool LegacyImport { get; }
        int AssetStorageGB { get; }
    }
}
