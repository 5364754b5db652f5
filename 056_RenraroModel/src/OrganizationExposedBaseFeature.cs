/*
 * Data holder for one exposed base feature of an organization: which feature it is, whether
 * suppliers may use it, an optional supplier filter, supplier options and the category links under
 * it. Every property has a public setter, and the parameterized constructor copies the incoming
 * category sequence into a new list, leaving null as null.
 */
using System;
using System.Collections.Generic;

namespace Renraro.Model
{
	/// <summary>
	/// Only used when sending an Org to the entity layer
	/// </summary>
	public class OrganizationExposedBaseFeature
	{
		public int? Id { get; set; }
		public int? OrganizationId { get; set; }
		public int? ExposedBaseFeatureId { get; set; }
		public bool SupplierHasAccess { get; set; }
		public Guid? SupplierFilterId { get; set; }
		public SupplierOptions SupplierOptions { get; set; }
		public IEnumerable<OrganizationCategory> OrganizationCategories { get; set; } 

		public OrganizationExposedBaseFeature() { }

		/// <summary>
		/// exposedBaseFeatureId is required here even though the property is nullable; only the
		/// parameterless constructor leaves it null.
		/// </summary>
		public OrganizationExposedBaseFeature(int? id, 
												int? organizationId, 
												int exposedBaseFeatureId, 
												bool supplierHasAccess,
												Guid? supplierFilterId,
												SupplierOptions supplierOptions,
												IEnumerable<OrganizationCategory> organizationCategories)
		{
			Id = id;
			OrganizationId = organizationId;
			ExposedBaseFeatureId = exposedBaseFeatureId;
			SupplierHasAccess = supplierHasAccess;
			SupplierFilterId = supplierFilterId;
			SupplierOptions = supplierOptions;

			OrganizationCategories = organizationCategories != null ? new List<OrganizationCategory>(organizationCategories) : null;
		}
	}
}
