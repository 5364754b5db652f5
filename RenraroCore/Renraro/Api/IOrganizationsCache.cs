using Renraro.Model;

namespace Renraro.Api
{
    /// <summary>The organizations (suppliers) of the database, by id.</summary>
    public interface IOrganizationsCache
    {
        /// <summary>The organization, or null when there is none of that id.</summary>
        IOrganization Get(int id);

        /// <summary>The organization whose supplier-identifier item is the item, or null.</summary>
        IOrganization GetBySupplierIdentifierItemId(int itemId);
    }
}
