/*
 * Builds a read-only API snapshot of a license. The constructor checks the license for null,
 * copies its edition, connector, add-in, limit and feature values, and then hands off to a helper
 * that fills the content-store values. Limits come as a count plus an Unlimited flag, and the
 * content-store pair is the only one whose count is rewritten here. No property has a public
 * setter, so values can only come from the license passed to the constructor.
 */
using System;
using Renraro.Lib.Exceptions;
using Renraro.Security;

namespace Renraro.ClientAPI.Models.License
{
	/// <summary>
	/// Class representing <see cref="IPimsLicense" /> REST API models.
	/// </summary>
	public class ApiPimsLicense
	{
		/// <summary>
		/// Get-only properties like this one can be assigned only inside the constructor, which is
		/// why they are all set there.
		/// </summary>
		public string Id { get; }
		public string LicenseHolderName { get; }
		/// <summary>
		/// Dates are copied unchanged; no time-zone conversion happens here.
		/// </summary>
		public DateTime ExpirationDate { get; }
		public DateTime CreatedDate { get; }
		public string RenraroEdition { get; }
		/// <summary>
		/// Sourced from the license's MaximumRenraroVersion, not from a property of the same name.
		/// </summary>
		public string MaxVersion { get; }
		public bool SanaConnector { get; }
		public bool ShopifyConnector { get; }
		public bool UcommerceConnector { get; }
		public bool MagentoConnector { get; }
		public bool BigCommerceConnector { get; }
		public bool RenraroSupplierPortal { get; }
		/// <summary>
		/// Count and flag pairs such as this one are copied separately with nothing reconciling
		/// them, so clients should consult the Unlimited flag before relying on the count.
		/// </summary>
		public int NumberOfSuppliers { get; }
		public bool UnlimitedSuppliers { get; }
		public int NumberOfSupplierItems { get; }
		public bool UnlimitedSupplierItems { get; }
		/// <summary>
		/// The four content-store properties have private setters because they are assigned in
		/// setContentStoreProperties, a method where get-only properties could not be set.
		/// </summary>
		public Guid? ContentStoreTenantId { get; private set; }
		/// <summary>
		/// Filled from the license's ContentStoreTenantDomain.
		/// </summary>
		public string ContentStoreCustomerSubdomain { get; private set; }
		public int NumberOfContentStores { get; private set; }
		public bool UnlimitedContentStores { get; private set; }
		public bool ERPAddInForAX { get; }
		public bool ERPAddInForD365BC { get; }
		public bool ERPAddInForD365FO { get; }
		public bool ERPAddInForNAV { get; }
		public bool ERPAddInForSAP { get; }
		public bool ERPAddInForSAPB1 { get; }
		public bool Release2ERPForAX { get; }
		public bool Release2ERPForD365BC { get; }
		public bool Release2ERPForD365FO { get; }
		public bool Release2ERPForNAV { get; }
		public bool Release2ERPForSAPB1 { get; }
		public int NumberOfChannels { get; }
		public bool UnlimitedChannels { get; }
		public int NumberOfLanguages { get; }
		public bool UnlimitedLanguages { get; }
		public int NumberOfRenraroReaders { get; }
		public bool UnlimitedReaders { get; }
		public int NumberOfRenraroEditors { get; }
		public bool UnlimitedEditors { get; }
		public int NumberOfAdmins { get; }
		public bool UnlimitedAdmins { get; }
		public int NumberOfSkus { get; }
		public bool UnlimitedSkus { get; }
		public int NumberOfFeatures { get; }
		public bool UnlimitedFeatures { get; }
		public int NumberOfDashbordWidgets { get; }
		public bool UnlimitedDashbordWidgets { get; }
		public bool Actions { get; }
		public bool Logging { get; }
		public bool RenraroAPI { get; }
		public bool RenraroEcommerceAPI { get; }
		public bool PrintPublishing { get; }
		public bool TableDesigner { get; }
		public bool Deployment { get; }
		public bool Scheduling { get; }
		public bool BinaryStorageInTheCloud { get; }
		public bool EnterpriseSecurity { get; } //Only FeatureDataSecurity in License API.
		public bool ItemCreator { get; }
		public bool ItemVersioning { get; }
		public bool ItemTriggers { get; }
		public bool FilteredValues { get; }
		public bool LegacyImport { get; }
		/// <summary>
		/// Storage size is copied as a plain integer with no unlimited counterpart.
		/// </summary>
		public int AssetStorageGB { get; }

		public ApiPimsLicense(IPimsLicense license)
		{
			// The null check comes before any property read, so a null license is rejected before
			// any value is copied.
			ArgumentValidation.ThrowIfNull(license, nameof(license));

			Id = license.ID;
			MaxVersion = license.MaximumRenraroVersion;
			LicenseHolderName = license.LicenseHolderName;
			ExpirationDate = license.ExpirationDate;
			CreatedDate = license.CreatedDate;
			RenraroEdition = license.RenraroEdition;
			SanaConnector = license.SanaConnector;
			ShopifyConnector = license.ShopifyConnector;
			UcommerceConnector = license.UcommerceConnector;
			MagentoConnector = license.MagentoConnector;
			BigCommerceConnector = license.BigCommerceConnector;
			RenraroSupplierPortal = license.RenraroSupplierPortal;
			NumberOfSupplierItems = license.NumberOfSupplierItems;
			UnlimitedSupplierItems = license.UnlimitedSupplierItems;
			ERPAddInForAX = license.ERPAddInForAX;
			ERPAddInForD365BC = license.ERPAddInForD365BC;
			ERPAddInForD365FO = license.ERPAddInForD365FO;
			ERPAddInForNAV = license.ERPAddInForNAV;
			ERPAddInForSAP = license.ERPAddInForSAP;
			ERPAddInForSAPB1 = license.ERPAddInForSAPB1;
			Release2ERPForAX = license.Release2ERPForAX;
			Release2ERPForD365BC = license.Release2ERPForD365BC;
			Release2ERPForD365FO = license.Release2ERPForD365FO;
			Release2ERPForNAV = license.Release2ERPForNAV;
			Release2ERPForSAPB1 = license.Release2ERPForSAPB1;
			NumberOfChannels = license.NumberOfChannels;
			UnlimitedChannels = license.UnlimitedChannels;
			NumberOfLanguages = license.NumberOfLanguages;
			UnlimitedLanguages = license.UnlimitedLanguages;
			NumberOfRenraroReaders = license.NumberOfRenraroReaders;
			UnlimitedReaders = license.UnlimitedReaders;
			NumberOfRenraroEditors = license.NumberOfRenraroEditors;
			// Admin and editor assignments are interleaved, but each line is an independent copy,
			// so their order has no effect.
			UnlimitedAdmins = license.UnlimitedAdmins;
			NumberOfAdmins = license.NumberOfAdmins;
			UnlimitedEditors = license.UnlimitedEditors;
			NumberOfSuppliers = license.NumberOfSuppliers;
			UnlimitedSuppliers = license.UnlimitedSuppliers;
			NumberOfSkus = license.NumberOfSkus;
			UnlimitedSkus = license.UnlimitedSkus;
			NumberOfFeatures = license.NumberOfFeatures;
			UnlimitedFeatures = license.UnlimitedFeatures;
			NumberOfDashbordWidgets = license.NumberOfDashbordWidgets;
			UnlimitedDashbordWidgets = license.UnlimitedDashbordWidgets;
			RenraroAPI = license.RenraroAPI;
			RenraroEcommerceAPI = license.RenraroEcommerceAPI;
			PrintPublishing = license.PrintPublishing;
			TableDesigner = license.TableDesigner;
			Deployment = license.Deployment;
			Scheduling = license.Scheduling;
			BinaryStorageInTheCloud = license.BinaryStorageInTheCloud;
			EnterpriseSecurity = license.FeatureDataSecurity;
			ItemCreator = license.ItemCreator;
			ItemVersioning = license.ItemVersioning;
			ItemTriggers = license.ItemTriggers;
			FilteredValues = license.FilteredValues;
			Actions = license.Actions;
			Logging = license.Logging;
			LegacyImport = license.LegacyImport;
			AssetStorageGB = license.AssetStorageGB;

			// The helper reads only the license and its own four properties, so no earlier
			// assignment in the constructor affects it.
			setContentStoreProperties(license);
		}

		/// <summary>
		/// Copies the content-store tenant, subdomain, flag and count, then folds the flag into the
		/// count.
		/// </summary>
		private void setContentStoreProperties(IPimsLicense license)
		{
			ContentStoreTenantId = license.ContentStoreTenantId;
			ContentStoreCustomerSubdomain = license.ContentStoreTenantDomain;
			UnlimitedContentStores = license.UnlimitedContentStores;
			// Example: a license with 3 content stores and UnlimitedContentStores true ends with
			// NumberOfContentStores 999; with the flag false it stays 3.
			NumberOfContentStores = license.NumberOfContentStores;

			//NumberOfContentStores = 999 represents unlimited here.
			if (UnlimitedContentStores)
			{
				NumberOfContentStores = 999;
			}
		}
	}
}
