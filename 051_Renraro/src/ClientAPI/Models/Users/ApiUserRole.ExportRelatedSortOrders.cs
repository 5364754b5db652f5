using Renraro.Model;
using System.Linq;

namespace Renraro.ClientAPI.Models.Users
{
    /// <summary>
    /// Represents a read/write role which implies all permissions associated with this role and is able to export sort orders related unmerged entity.
    /// </summary>
    public class ApiUserRoleExportRelatedSortOrders : ApiUserRoleBase
    {
        /// <summary>
        /// Used for serialization.
        /// </summary>
        public ApiUserRoleExportRelatedSortOrders() { }

        /// <summary>
        /// Constructor that converts model to API model.
        /// </summary>
        public ApiUserRoleExportRelatedSortOrders(UserRoleExportRelatedSortOrders role) : base(role.HasRoleDirectly, role.HasRoleInheritedFromGroups, role.ReadOnly) { }
        
        /// <summary>
        /// Creates a model from this API model.
        /// </summary>
        /// <returns>Model of this object.</returns>
        public UserRoleExportRelatedSortOrders ToModel()
        {
            // HasRoleInheritedFromGroups must not be null here, or Select throws. Each group entry
            // is converted to its model form, and ToList builds a new list, so the model does not
            // share the API list.
            return new UserRoleExportRelatedSortOrders(HasRoleDirectly, HasRoleInheritedFromGroups.Select(x => x.ToModel()).ToList(), ReadOnly);
        }
    }
}
