using Renraro.Model;

namespace Pims
{
    /// <summary>The application functions the session user may use.</summary>
    public interface IApplicationPermission
    {
        Access CanExecuteReports { get; }
        Access CanDesignReports { get; }
        Access CanExportViaReports { get; }
        Access CanExportDataFromGrid { get; }
        Access CanImportData { get; }
        Access CanImportDataWithoutValidation { get; }
        Access CanImportActions { get; }
        Access CanExportActions { get; }
        Access CanManageActions { get; }
        Access CanExecuteActions { get; }
        Access CanAccessLog { get; }
        Access CanAccessRecycleBin { get; }
        Access CanAccessAPITool { get; }
        Access CanEditSchedules { get; }
        Access CanAccessFeatureData { get; }
        Access CanAccessSupplierPortalAndAcceptRejectItems { get; }
        Access CanAcceptRejectSupplierData { get; }
        Access CanManageSupplierSettings { get; }
        Access CanManageOrganizationsAndOrganizationUsers { get; }
        Access CanManageConfigurationsExposedForSuppliers { get; }
        Access CanManageSupplierWidgetsAndDashboards { get; }
    }
}
