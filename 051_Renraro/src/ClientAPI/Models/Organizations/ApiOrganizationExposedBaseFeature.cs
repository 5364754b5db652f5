using Renraro.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Renraro.ClientAPI.Models.Organizations
{
    /// <summary>
    /// Represents organization exposed base feature.
    /// </summary>
    public class ApiOrganizationExposedBaseFeature
    {
        /// <summary>
        /// Gets or sets the identifier of the organization exposed base feature.
        /// </summary>
        public int? Id { get; set; }

        /// <summary>
        /// Gets or sets the identifier of the organization.
        /// </summary>
        public int? OrganizationId { get; set; }

        /// <summary>
        /// Gets or sets the identifier of the exposed base feature.
        /// </summary>
        public int ExposedBaseFeatureId { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether supplier has access to the exposed base feature.
        /// </summary>
        public bool SupplierHasAccess { get; set; }

        /// <summary>
        /// Gets or sets the identifier of the filter related to supplier.
        /// </summary>
        public Guid? SupplierFilterId { get; set; }

        /// <summary>
        /// Gets or sets the supplier option for entity.
        /// </summary>
        public SupplierOptions SupplierOptions { get; set; }

        /// <summary>
        /// Gets or sets the organization categories.
        /// </summary>
        public IEnumerable<ApiOrganizationCategory> OrganizationCategories { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ApiOrganizationExposedBaseFeature"/> class.
        /// </summary>
        public ApiOrganizationExposedBaseFeature()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ApiOrganizationExposedBaseFeature"/> class using specific model.
        /// </summary>
        /// <param name="exposedBaseFeature">The <see cref="OrganizationExposedBaseFeature"/> model.</param>
        public ApiOrganizationExposedBaseFeature(OrganizationExposedBaseFeature exposedBaseFeature)
        {
            this.Id = exposedBaseFeature.Id;
            this.OrganizationId = exposedBaseFeature.OrganizationId;
            // This throws InvalidOperationException if the model has no ExposedBaseFeatureId,
            // because the API property is not nullable.
            this.ExposedBaseFeatureId = exposedBaseFeature.ExposedBaseFeatureId.Value;
            this.SupplierHasAccess = exposedBaseFeature.SupplierHasAccess;
            this.SupplierFilterId = exposedBaseFeature.SupplierFilterId;
            this.SupplierOptions = exposedBaseFeature.SupplierOptions;
            // Unlike ApiOrganization, there is no null guard here: a null category collection
            // throws. The list is made eagerly so the result does not depend on the source
            // collection.
            this.OrganizationCategories = exposedBaseFeature.OrganizationCategories
                .Select((oc) => new ApiOrganizationCategory(oc))
                .ToList();
        }

        /// <summary>
        /// Creates a new model from this instance.
        /// </summary>
        /// <returns>A new <see cref="OrganizationExposedBaseFeature"/> model.</returns>
        public OrganizationExposedBaseFeature ToModel()
        {
            // The categories are passed as a lazy sequence; a null collection stays null.
            return new OrganizationExposedBaseFeature(
                Id,
                OrganizationId,
                ExposedBaseFeatureId,
                SupplierHasAccess,
                SupplierFilterId,
                SupplierOptions,
                OrganizationCategories?.Select((oc) => oc.ToModel())
            );
        }
    }
}
