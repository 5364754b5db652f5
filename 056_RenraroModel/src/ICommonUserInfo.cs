using System.Collections.Generic;
using Renraro.Model.TempOldModels;

namespace Renraro.Model
{
    /// <summary>
    /// User facts shared across clients; Languages lists the data languages this user can use.
    /// </summary>
    public interface ICommonUserInfo
    {
        string UserId { get; }

        string Name { get; }

        string Email { get; }

        /// <summary>
        /// Available languages that the user has access to
        /// </summary>
        List<string> Languages { get; }

        /// <summary>
        /// This is the current data language of the user.
        /// The current data language as a standard between platform, connector and client
        /// It is used in client to handle ui displaying and other operations and processed by connector when communicating with the back end and translating the data language to an standard connector processing id
        /// </summary>
        string DataLanguage { get; set; }

        /// <summary>
        /// Has been updated to an enum but is still being serialized as a string representation
        /// </summary>
        UserInterfaceLanguage InterfaceLanguage { get; }

        /// <summary>
        /// Representing an employee at Renraro that is using the platform
        /// </summary>
        bool IsRenraroUser { get; }

        /// <summary>
        /// Representing a user that is allowed to login from an organization thru filtered light access
        /// </summary>
        bool IsOrganizationUser { get; }

        /// <summary>
        /// Extra user details; for organization users, OrganizationUserInfo holds the organization
        /// side.
        /// </summary>
        IUserExtended UserInfo { get; }
        IOrganizationUserInfo OrganizationUserInfo { get; }
    }
}
