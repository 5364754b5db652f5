using System.Collections.Generic;

namespace Renraro.Model
{
	/// <summary>
	/// Combines two possible inputs (hasRoleViaGroup and hasRoleDirectlyForUser) into one Boolean value
	/// </summary>
	public class UserRoleImportData : UserRoleBase
	{
		/// <summary>
		/// Holds the role state for importing data; logic lives in UserRoleBase.
		/// </summary>
		public UserRoleImportData(bool hasRoleDirectly, List<UserGroup> hasRoleViaGroups, bool readOnly) : base(hasRoleDirectly, hasRoleViaGroups, readOnly) { }
	}
}
