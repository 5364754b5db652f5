using Renraro.Model;

namespace Renraro.ClientAPI.Models.Organizations
{
    /// <summary>
    /// Represents organization category.
    /// </summary>
    public class ApiOrganizationCategory
    {
        /// <summary>
        /// Gets or sets the identifier of the organization category.
        /// </summary>
        public int? Id { get; set; }

        /// <summary>
        /// Gets or sets the identifier of the organization exposed base features.
        /// </summary>
        public int? OrganizationExposedBaseFeaturesId { get; set; }

        /// <summary>
        /// Gets or sets the identifier of the category.
        /// </summary>
        public int? CategoryId { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ApiOrganizationCategory"/> class.
        /// </summary>
        public ApiOrganizationCategory()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ApiOrganizationCategory"/> class using specific model.
        /// </summary>
        /// <param name="organizationCategory">The <see cref="OrganizationCategory"/> model.</param>
        public ApiOrganizationCategory(OrganizationCategory organizationCategory)
        {
            // This is a field-by-field copy with no checks; null identifiers pass through
            // unchanged.
            this.Id = organizationCategory.Id;
            this.OrganizationExposedBaseFeaturesId = organizationCategory.OrganizationExposedBaseFeaturesId;
            this.CategoryId = organizationCategory.CategoryId;
        }

        /// <summary>
        /// Creates a new model from this instance.
        /// </summary>
        /// <returns>A new <see cref="OrganizationCategory"/> model.</returns>
        public OrganizationCategory ToModel()
        {
            // The creation goes through the model's factory method, which receives the nullable
            // identifiers as they are.
            return OrganizationCategory.CreateOrganizationCategory(this.Id, this.OrganizationExposedBaseFeaturesId, this.CategoryId);
        }
    }
}
