using Renraro.Model;

namespace Renraro.ClientAPI.Models.Organizations
{
    /// <summary>
    /// Represents organization language.
    /// </summary>
    public class ApiOrganizationLanguage
    {
        /// <summary>
        /// Gets or sets the identifier of the organization language.
        /// </summary>
        public int? Id { get; set; }

        /// <summary>
        /// Gets or sets the identifier of the organization.
        /// </summary>
        public int? OrganizationId { get; set; }

        /// <summary>
        /// Gets or sets the name of the language.
        /// </summary>
        public string Language { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ApiOrganizationLanguage"/> class.
        /// </summary>
        public ApiOrganizationLanguage()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ApiOrganizationLanguage"/> class using specific model.
        /// </summary>
        /// <param name="organizationLanguage">The <see cref="OrganizationLanguage"/> model.</param>
        public ApiOrganizationLanguage(OrganizationLanguage organizationLanguage)
        {
            // This is a plain copy; a null Language or identifier is carried over as is.
            this.Id = organizationLanguage.Id;
            this.OrganizationId = organizationLanguage.OrganizationId;
            this.Language = organizationLanguage.Language;
        }

        /// <summary>
        /// Creates a new model from this instance.
        /// </summary>
        /// <returns>A new <see cref="OrganizationLanguage"/> model.</returns>
        public OrganizationLanguage ToModel()
        {
            // The nullable identifiers and the language name are passed unchanged to the model
            // factory.
            return OrganizationLanguage.CreateOrganizationLanguage(Id, OrganizationId, Language);
        }
    }
}
