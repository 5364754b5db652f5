using System.Collections.Generic;
using Renraro.Model;

namespace Pims.Dal
{
    /// <summary>The user groups of the database.</summary>
    public interface IUserGroupsDB
    {
        IEnumerable<UserGroup> GetAllGroups();
        IEnumerable<UserGroup> GetAllGroups(UserActivity activity);
        UserGroupExtended GetGroup(string groupId);
    }
}
