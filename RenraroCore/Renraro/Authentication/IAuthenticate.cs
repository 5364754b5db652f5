using System.Collections.Generic;
using System.Threading.Tasks;

namespace Renraro.Authentication
{
    /// <summary>A directory the product's users and groups are kept in.</summary>
    public interface IAuthenticate
    {
        /// <summary>The token of the user the app acts for (null for the application itself).</summary>
        string AccessToken { get; }
        string GroupPrefix();
        string LanguagePrefix();
        Task<List<UserForAuthentication>> GetUsersAsync();
        Task<List<UserForAuthentication>> GetMembersOfGroupAsync(string groupName);
        Task<List<GroupForAuthentication>> GetRenraroGroupsAsync();
        Task<List<GroupForAuthentication>> GetLanguageGroupsAsync();
        Task CreateRenraroGroupsAsync(List<string> groups);
        Task CreateLanguageGroupsAsync(List<string> languages);
        Task DeleteRenraroGroupsAsync(List<string> groupIds);
        Task<List<GroupForAuthentication>> GetRenraroGroupsForCurrentUserAsync();
        Task<List<GroupForAuthentication>> GetLanguageGroupsForCurrentUserAsync();
    }
}
