/*
 * API shape of a user group, copied from a UserGroup and turned back into one by ToModel.
 */
using Renraro.Model;

namespace Renraro.ClientAPI.Models.Users
{
    public class ApiUserGroup
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public bool IsSystemGroup { get; set; }

        public ApiUserGroup() { }

        public ApiUserGroup(UserGroup userGroup)
        {
            Id = userGroup.Id;
            Name = userGroup.Name;
            Description = userGroup.Description;
            IsSystemGroup = userGroup.IsSystemGroup;
        }

        public UserGroup ToModel()
        {
            // IsSystemGroup is not passed back, so only the id, name and description reach the
            // model.
            return new UserGroup(Id, Name, Description);
        }
    }
}
