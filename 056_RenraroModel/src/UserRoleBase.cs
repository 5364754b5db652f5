using System.Collections.Generic;
using System.Linq;

namespace Renraro.Model
{

    /// <summary>
    /// A UserRole can be within a user and within a group.
    /// </summary>
    public abstract class UserRoleBase
    {
        /// <summary>
        /// If this is true, then the user has this role.
        /// Either directly set for the user ("member-of" an administrator), or transitively via residing in a group with this set.
        /// </summary>
        public bool HasRole => HasRoleDirectly || HasRoleInheritedFromGroups.Any();

        /// <summary>
        /// The user has that role itself. Otherwise he might get that role via a group.
        /// </summary>
        public bool HasRoleDirectly { get; set; }

        /// <summary>
        /// The user gets this role via a group.
        /// </summary>
        public List<UserGroup> HasRoleInheritedFromGroups { get; private set; }

        /// <summary>
        /// Set independently of whether the role is held.
        /// </summary>
        public bool ReadOnly { get; set; }

        /// <summary>
        /// Each role flag is evaluated as HasRoleDirectly OR a non-empty group list, so the caller
        /// decides both sources up front.
        /// </summary>
        public UserRoleBase(bool hasRoleDirectly, List<UserGroup> hasRoleInheritedFromGroups, bool readOnly)
        {
            HasRoleDirectly = hasRoleDirectly;
            // The list is stored as given, not copied, so later changes by the caller affect
            // HasRole; HasRole calls Any() on it.
            HasRoleInheritedFromGroups = hasRoleInheritedFromGroups;
            ReadOnly = readOnly;
        }
    }
}
