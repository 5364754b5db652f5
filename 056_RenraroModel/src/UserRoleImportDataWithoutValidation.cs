using System.Collections.Generic;

namespace Renraro.Model
{
	/// <summary>
	/// Combines two possible inputs (hasRoleViaGroup and hasRoleDirectlyForUser) into one Boolean value
	/// </summary>
	public class UserRoleImportDataWithoutValidation : UserRoleBase
	{
		/// <summary>
		/// Holds the role state for importing data without validation; logic lives in UserRoleBase.
		/// </summary>
		public UserRoleImportDataWithoutValidation(bool hasRoleDirectly, List<UserGroup> hasRoleViaGroups, bool readOnly) : base(hasRoleDirectly, hasRoleViaGroups, readOnly) { }
	}
}
