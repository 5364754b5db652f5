using System.Collections.Generic;
using Renraro.Api;
using Renraro.Model;

namespace Renraro.CommonSuplierItemsImporterExporter
{
    /// <summary>
    /// The supplier identifier of each organization: the value its supplier-identifier item has
    /// for the supplier-identifier feature.
    /// </summary>
    public class OrganizationContainer
    {
        private readonly IOrganizationsCache organizations;
        private readonly Dictionary<int, string> identifierByItemId;

        public OrganizationContainer(IOrganizationsCache organizations, Dictionary<int, string> identifierByItemId)
        {
            this.organizations = organizations;
            this.identifierByItemId = identifierByItemId;
        }

        /// <summary>Null when the organization, its identifier item or the item's value is missing.</summary>
        public string GetSupplierIdentifier(int organizationId)
        {
            IOrganization organization = organizations.Get(organizationId);
            if (organization?.SupplierIdentifierItemId == null)
                return null;
            return identifierByItemId.TryGetValue(organization.SupplierIdentifierItemId.Value, out string identifier) ? identifier : null;
        }
    }
}
