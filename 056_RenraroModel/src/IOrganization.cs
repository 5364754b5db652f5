/*
 * An organization with its id, active flag, abbreviation, name, logo, languages and exposed base
 * features. It can clone itself and have its id assigned.
 */
using System.Collections.Generic;
using System.Drawing;

namespace Renraro.Model
{
    public interface IOrganization
    {
        /// <summary>
        /// Id is read-only and nullable; SetId is the only way this interface offers to assign it.
        /// </summary>
        int? Id { get; }
        bool IsActive { get; }
        string Abbreviation { get; }
        string Name { get; }
        Image Logo { get; }
        int? SupplierIdentifierItemId { get; }
        IEnumerable<OrganizationLanguage> OrganizationLanguages { get; set; }
        IEnumerable<OrganizationExposedBaseFeature> ExposedBaseFeatures { get; set; }
        IOrganization CloneOrganization();
        bool IsSupplier { get; }
        void SetId(int id);
    }
}
