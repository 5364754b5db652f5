using System.Collections.Generic;

namespace Renraro.Model
{
	/// <summary>
	/// Combines two possible inputs into one Boolean value
	/// </summary>
	public class UserRoleExportDataFromGrid : UserRoleBase
	{
		/// <summary>
		/// Holds the role state for exporting grid data; logic lives in UserRoleBase.
		/// </summary>
		public UserRoleExportDataFromGrid(bool hasRoleDirectly, List<UserGroup> hasRoleViaGroups, bool readOnly) : base(hasRoleDirectly, hasRoleViaGroups, readOnly) { }
	}
}
