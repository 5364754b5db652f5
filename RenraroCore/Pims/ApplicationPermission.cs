using Renraro.Model;

namespace Pims
{
    /// <summary>
    /// The application functions a user may use, from the user's roles (held directly or through a
    /// group); without roles nothing is granted.
    /// </summary>
    public class ApplicationPermission : IApplicationPermission
    {
        private readonly UserRoles _roles;

        public ApplicationPermission(UserRoles roles)
        {
            _roles = roles;
        }

        private static Access of(UserRoleBase role) => role != null && role.HasRole ? Access.Allow : Access.Deny;

        public Access CanExecuteReports => of(_roles?.ExecuteReports);
        public Access CanDesignReports => of(_roles?.DesignReports);
        public Access CanExportViaReports => of(_roles?.ExportViaReports);
        public Access CanExportDataFromGrid => of(_roles?.ExportDataFromGrid);
        public Access CanImportData => of(_roles?.ImportData);
        public Access CanImportDataWithoutValidation => of(_roles?.ImportDataWithoutValidation);
        public Access CanImportActions => of(_roles?.ImportActions);
        public Access CanExportActions => of(_roles?.ExportActions);
        public Access CanManageActions => of(_roles?.ManageActions);
        public Access CanExecuteActions => of(_roles?.ExecuteActions);
        public Access CanAccessLog => of(_roles?.AccessLog);
        public Access CanAccessRecycleBin => of(_roles?.AccessRecycleBin);
        public Access CanAccessAPITool => of(_roles?.AccessAPITool);
        public Access CanEditSchedules => of(_roles?.EditSchedules);
        public Access CanAccessFeatureData => of(_roles?.AccessFeatureData);
        public Access CanAccessSupplierPortalAndAcceptRejectItems => of(_roles?.AccessSupplierPortalAndAcceptRejectSupplierItems);
        public Access CanAcceptRejectSupplierData => of(_roles?.AcceptRejectSupplierData);
        public Access CanManageSupplierSettings => of(_roles?.ManageSupplierSettings);
        public Access CanManageOrganizationsAndOrganizationUsers => of(_roles?.ManageOrganizationsAndOrganizationUsers);
        public Access CanManageConfigurationsExposedForSuppliers => of(_roles?.ManageConfigurationsExposedForSuppliers);
        public Access CanManageSupplierWidgetsAndDashboards => of(_roles?.ManageSupplierWidgetsAndDashboards);
    }
}
