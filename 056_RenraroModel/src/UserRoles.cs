using System.Collections.Generic;

namespace Renraro.Model
{
    /// <summary>
    /// The roles of a user or user group. Members of the Admins and Super users groups hold every role.
    /// </summary>
    public class UserRoles
    {
        public bool IsAdmins { get; }
        public bool IsSuperUsers { get; }

        public UserRoleAiIntegration ManageAiIntegration { get; set; }
        public UserRoleAuditLogging AuditLogging { get; set; }
        public UserRoleContentStoreItemConfigurations ManageContentStoreItemConfigurations { get; set; }
        public UserRoleContentStoreCustomPages ManageContentStoreCustomPages { get; set; }
        public UserRoleContentStoreUsersAndOrganizations ManageContentStoreUsersAndOrganizations { get; set; }
        public UserRoleExecuteReports ExecuteReports { get; set; }
        public UserRoleDesignReports DesignReports { get; set; }
        public UserRoleExportViaReports ExportViaReports { get; set; }
        public UserRoleExportDataFromGrid ExportDataFromGrid { get; set; }
        public UserRoleImportData ImportData { get; set; }
        public UserRoleImportDataWithoutValidation ImportDataWithoutValidation { get; set; }
        public UserRoleImportActions ImportActions { get; set; }
        public UserRoleExportActions ExportActions { get; set; }
        public UserRoleEditSchedules EditSchedules { get; set; }
        public UserRoleAccessLog AccessLog { get; set; }
        public UserRoleAccessRecycleBin AccessRecycleBin { get; set; }
        public UserRoleAccessAPITool AccessAPITool { get; set; }
        public UserRoleManageActions ManageActions { get; set; }
        public UserRoleExecuteActions ExecuteActions { get; set; }
        public UserRoleAccessFeatureData AccessFeatureData { get; set; }
        public UserRoleManageFilteredValues ManageFilteredValues { get; set; }
        public UserRoleAcceptRejectSupplierData AcceptRejectSupplierData { get; set; }
        public UserRoleAccessSupplierPortalAndAcceptRejectSupplierItems AccessSupplierPortalAndAcceptRejectSupplierItems { get; set; }
        public UserRoleManageSupplierSettings ManageSupplierSettings { get; set; }
        public UserRoleManageOrganizationsAndOrganizationUsers ManageOrganizationsAndOrganizationUsers { get; set; }
        public UserRoleManageConfigurationsExposedForSuppliers ManageConfigurationsExposedForSuppliers { get; set; }
        public UserRoleManageSupplierWidgetsAndDashboards ManageSupplierWidgetsAndDashboards { get; set; }

        public UserRoles()
        {
            ManageAiIntegration = new UserRoleAiIntegration(false, new List<UserGroup>(), false);
            AuditLogging = new UserRoleAuditLogging(false, new List<UserGroup>(), false);
            ManageContentStoreItemConfigurations = new UserRoleContentStoreItemConfigurations(false, new List<UserGroup>(), false);
            ManageContentStoreCustomPages = new UserRoleContentStoreCustomPages(false, new List<UserGroup>(), false);
            ManageContentStoreUsersAndOrganizations = new UserRoleContentStoreUsersAndOrganizations(false, new List<UserGroup>(), false);
            ExecuteReports = new UserRoleExecuteReports(false, new List<UserGroup>(), false);
            DesignReports = new UserRoleDesignReports(false, new List<UserGroup>(), false);
            ExportViaReports = new UserRoleExportViaReports(false, new List<UserGroup>(), false);
            ExportDataFromGrid = new UserRoleExportDataFromGrid(false, new List<UserGroup>(), false);
            ImportData = new UserRoleImportData(false, new List<UserGroup>(), false);
            ImportDataWithoutValidation = new UserRoleImportDataWithoutValidation(false, new List<UserGroup>(), false);
            ImportActions = new UserRoleImportActions(false, new List<UserGroup>(), false);
            ExportActions = new UserRoleExportActions(false, new List<UserGroup>(), false);
            EditSchedules = new UserRoleEditSchedules(false, new List<UserGroup>(), false);
            AccessLog = new UserRoleAccessLog(false, new List<UserGroup>(), false);
            AccessRecycleBin = new UserRoleAccessRecycleBin(false, new List<UserGroup>(), false);
            AccessAPITool = new UserRoleAccessAPITool(false, new List<UserGroup>(), false);
            ManageActions = new UserRoleManageActions(false, new List<UserGroup>(), false);
            ExecuteActions = new UserRoleExecuteActions(false, new List<UserGroup>(), false);
            AccessFeatureData = new UserRoleAccessFeatureData(false, new List<UserGroup>(), false);
            ManageFilteredValues = new UserRoleManageFilteredValues(false, new List<UserGroup>(), false);
            AcceptRejectSupplierData = new UserRoleAcceptRejectSupplierData(false, new List<UserGroup>(), false);
            AccessSupplierPortalAndAcceptRejectSupplierItems = new UserRoleAccessSupplierPortalAndAcceptRejectSupplierItems(false, new List<UserGroup>(), false);
            ManageSupplierSettings = new UserRoleManageSupplierSettings(false, new List<UserGroup>(), false);
            ManageOrganizationsAndOrganizationUsers = new UserRoleManageOrganizationsAndOrganizationUsers(false, new List<UserGroup>(), false);
            ManageConfigurationsExposedForSuppliers = new UserRoleManageConfigurationsExposedForSuppliers(false, new List<UserGroup>(), false);
            ManageSupplierWidgetsAndDashboards = new UserRoleManageSupplierWidgetsAndDashboards(false, new List<UserGroup>(), false);
        }

        public UserRoles(bool isAdmins, bool isSuperUsers,
            UserRoleAiIntegration manageAiIntegration,
            UserRoleAuditLogging auditLogging,
            UserRoleContentStoreItemConfigurations manageContentStoreItemConfigurations,
            UserRoleContentStoreCustomPages manageContentStoreCustomPages,
            UserRoleContentStoreUsersAndOrganizations manageContentStoreUsersAndOrganizations,
            UserRoleExecuteReports executeReports,
            UserRoleDesignReports designReports,
            UserRoleExportViaReports exportViaReports,
            UserRoleExportDataFromGrid exportDataFromGrid,
            UserRoleImportData importData,
            UserRoleImportDataWithoutValidation importDataWithoutValidation,
            UserRoleImportActions importActions,
            UserRoleExportActions exportActions,
            UserRoleEditSchedules editSchedules,
            UserRoleAccessLog accessLog,
            UserRoleAccessRecycleBin accessRecycleBin,
            UserRoleAccessAPITool accessAPITool,
            UserRoleManageActions manageActions,
            UserRoleExecuteActions executeActions,
            UserRoleAccessFeatureData accessFeatureData,
            UserRoleManageFilteredValues manageFilteredValues,
            UserRoleAcceptRejectSupplierData acceptRejectSupplierData,
            UserRoleAccessSupplierPortalAndAcceptRejectSupplierItems accessSupplierPortalAndAcceptRejectSupplierItems,
            UserRoleManageSupplierSettings manageSupplierSettings,
            UserRoleManageOrganizationsAndOrganizationUsers manageOrganizationsAndOrganizationUsers,
            UserRoleManageConfigurationsExposedForSuppliers manageConfigurationsExposedForSuppliers,
            UserRoleManageSupplierWidgetsAndDashboards manageSupplierWidgetsAndDashboards)
        {
            IsAdmins = isAdmins;
            IsSuperUsers = isSuperUsers;
            ManageAiIntegration = manageAiIntegration;
            AuditLogging = auditLogging;
            ManageContentStoreItemConfigurations = manageContentStoreItemConfigurations;
            ManageContentStoreCustomPages = manageContentStoreCustomPages;
            ManageContentStoreUsersAndOrganizations = manageContentStoreUsersAndOrganizations;
            ExecuteReports = executeReports;
            DesignReports = designReports;
            ExportViaReports = exportViaReports;
            ExportDataFromGrid = exportDataFromGrid;
            ImportData = importData;
            ImportDataWithoutValidation = importDataWithoutValidation;
            ImportActions = importActions;
            ExportActions = exportActions;
            EditSchedules = editSchedules;
            AccessLog = accessLog;
            AccessRecycleBin = accessRecycleBin;
            AccessAPITool = accessAPITool;
            ManageActions = manageActions;
            ExecuteActions = executeActions;
            AccessFeatureData = accessFeatureData;
            ManageFilteredValues = manageFilteredValues;
            AcceptRejectSupplierData = acceptRejectSupplierData;
            AccessSupplierPortalAndAcceptRejectSupplierItems = accessSupplierPortalAndAcceptRejectSupplierItems;
            ManageSupplierSettings = manageSupplierSettings;
            ManageOrganizationsAndOrganizationUsers = manageOrganizationsAndOrganizationUsers;
            ManageConfigurationsExposedForSuppliers = manageConfigurationsExposedForSuppliers;
            ManageSupplierWidgetsAndDashboards = manageSupplierWidgetsAndDashboards;
        }
    }
}
