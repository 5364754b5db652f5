using System.Collections.Generic;
using System.Linq;
using Renraro.Model;

namespace Renraro.ClientAPI.Models.Organizations
{
    /// <summary>
    /// Represents an <see cref="IOrganization"/> that is exchanged with the API.
    /// </summary>
    public class ApiOrganization
    {
        /// <summary>
        /// Gets or sets the identifier of this instance.
        /// </summary>
        public int? Id { get; set; }

        /// <summary>
        /// Gets or sets value indicating whether the organization is active.
        /// </summary>
        public bool IsActive { get; set; }

        /// <summary>
        /// Gets the abbreviation of this organization.
        /// </summary>
        public string Abbreviation { get; set; }

        /// <summary>
        /// Gets the name of this organization.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets the identifier of the supplier identifier item.
        /// </summary>
        public int? SupplierIdentifierItemId { get; set; }

        /// <summary>
        /// Gets the organization languages.
        /// </summary>
        public List<ApiOrganizationLanguage> OrganizationLanguages { get; set; }

        /// <summary>
        /// Gets the organization exposed base features.
        /// </summary>
        public List<ApiOrganizationExposedBaseFeature> ExposedBaseFeatures { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ApiOrganization"/> class.
        /// </summary>
        public ApiOrganization()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ApiOrganization"/> class using specific model.
        /// </summary>
        /// <param name="organization">The <see cref="IOrganization"/> model.</param>
        public ApiOrganization(IOrganization organization)
        {
            // Id.Value throws if the organization has no identifier, so only saved organizations
            // can be converted.
            this.Id = organization.Id.Value;
            this.IsActive = organization.IsActive;
            this.Abbreviation = organization.Abbreviation;
            this.Name = organization.Name;
            this.SupplierIdentifierItemId = organization.SupplierIdentifierItemId;
            // A null language or feature collection stays null instead of becoming an empty list.
            this.OrganizationLanguages = organization.OrganizationLanguages?.Select(l => new ApiOrganizationLanguage(l))
                .ToList();
            this.ExposedBaseFeatures = organization.ExposedBaseFeatures?.Select(e => new ApiOrganizationExposedBaseFeature(e))
                .ToList();
        }

        /// <summary>
        /// Creates a new model from this instance.
        /// </summary>
        /// <returns>A new <see cref="IOrganization"/> model.</returns>
        public IOrganization ToModel()
        {
            // The null argument is always passed here, so this API model never supplies that value
            // when it is turned back into an organization.
            return new Organization(
                Id,
                IsActive,
                Abbreviation,
                Name,
                null,
                SupplierIdentifierItemId,
                OrganizationLanguages?.Select(l => l.ToModel()),
                ExposedBaseFeatures?.Select((e) => e.ToModel())
            );
        }
    }
}
