/*
 * Maps each portal role group to its combined PortalRole flags and supplies the default user
 * roles, which are None.
 */
using System.Collections.Generic;
namespace Renraro.Model
{
	public static class PortalRoleHelper
	{
		private static readonly Dictionary<PortalRoleGroup, PortalRole> _roleGroupDictionary = new Dictionary<PortalRoleGroup, PortalRole>
		{
			{PortalRoleGroup.SupplierPortal, PortalRole.CanEditDataInGrid | PortalRole.CanImportData | PortalRole.CanExportData | PortalRole.CanCreateNewUsers},
			{PortalRoleGroup.AssetPortal, PortalRole.JustATester}
		};

		private static readonly PortalRole defaultUserRoles = PortalRole.None;

		public static PortalRole GetRolesInGroup(PortalRoleGroup roleGroup)
		{
			// Only SupplierPortal and AssetPortal have entries; any other group makes the
			// dictionary indexer throw KeyNotFoundException.
			return _roleGroupDictionary[roleGroup];
		}
		public static PortalRole GetDefaultUserRoles()
		{
			return defaultUserRoles;
		}
	}
}
