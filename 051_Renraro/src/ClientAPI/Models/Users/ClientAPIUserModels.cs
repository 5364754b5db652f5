/*
 * Mirrors the model's set of user roles as client API objects and converts it back. ApiUserRoles
 * holds one object per permission. Its model constructor wraps each model role, and ToModel
 * rebuilds a UserRoles from those objects plus admin and super-user flags that the caller passes
 * in. Each role class declared here derives from ApiUserRoleBase. The base keeps whether the role
 * is granted directly, the groups it is inherited from and a read-only flag, and it derives
 * HasRole from the first two. Group lists are converted element by element in both directions and
 * keep their order.
 */
using System.Collections.Generic;
using System.Linq;
using Renraro.Lib.Exceptions;
using Renraro.Model;
using Pims.Dal;

namespace Renraro.ClientAPI.Models.Users
{
    /// <summary>
    /// Container with one role object per permission. The parameterless constructor leaves every
    /// property null, so a caller or deserializer must fill them before ToModel is used.
    /// </summary>
    public class ApiUserRoles
    {
        public ApiUserRoleManageAiIntegration ManageAiIntegration { get; set; }

        public ApiUserRoleAuditLogging AuditLogging { get; set; }

        public ApiUserRoleContentStoreItemConfigurations ContentStoreItemConfigurations { get; set; }

        public ApiUserRoleContentStoreCustomPages ContentStoreCustomPages { get; set; }

        public ApiUserRoleContentStoreUsersAndOrganizations ContentStoreUsersAndOrganizations { get; set; }

        public ApiUserRoleExecuteReports ExecuteReports { get; set; }

        public ApiUserRoleDesignReports DesignReports { get; set; }

        public ApiUserRoleExportViaReports ExportViaReports { get; set; }

        public ApiUserRoleExportDataFromGrid ExportDataFromGrid { get; set; }

        public ApiUserRoleImportData ImportData { get; set; }

        public ApiUserRoleImportDataWithoutValidation ImportDataWithoutValidation { get; set; }

        public ApiUserRoleImportActions ImportActions { get; set; }

        public ApiUserRoleExportActions ExportActions { get; set; }

        public ApiUserRoleEditSchedules EditSchedules { get; set; }

        public ApiUserRoleAccessLog AccessLog { get; set; }

        public ApiUserRoleAccessRecycleBin AccessRecycleBin { get; set; }

        public ApiUserRoleAccessAPITool AccessAPITool { get; set; }

        public ApiUserRoleManageActions ManageActions { get; set; }

        public ApiUserRoleExecuteActions ExecuteActions { get; set; }

        public ApiUserRoleAccessFeatureData AccessFeatureData { get; set; }

        public ApiUserRoleManageFilteredValues ManageFilteredValues { get; set; }

        public ApiUserRoleAcceptRejectSupplierData AcceptRejectSupplierData { get; set; }

        public ApiUserRoleAccessSupplierPortalAndAcceptRejectSupplierItems AccessSupplierPortalAndAcceptRejectSupplierItems { get; set; }

        public ApiUserRoleManageSupplierSettings ManageSupplierSettings { get; set; }

        public ApiUserRoleManageOrganizationsAndOrganizationUsers ManageOrganizationsAndOrganizationUsers { get; set; }

        public ApiUserRoleManageConfigurationsExposedForSuppliers ManageConfigurationsExposedForSuppliers { get; set; }

        public ApiUserRoleManageSupplierWidgetsAndDashboards ManageSupplierWidgetsAndDashboards { get; set; }

        public ApiUserRoles()
        {
        }

        /// <summary>
        /// userRoles is read without a null check, so it must not be null. Each model role is
        /// handed to the matching API role constructor.
        /// </summary>
        public ApiUserRoles(UserRoles userRoles)
        {
            ManageAiIntegration = new ApiUserRoleManageAiIntegration(userRoles.ManageAiIntegration);
            AuditLogging = new ApiUserRoleAuditLogging(userRoles.AuditLogging);
            // The three content-store properties drop the Manage prefix that the model's members
            // carry.
            ContentStoreItemConfigurations = new ApiUserRoleContentStoreItemConfigurations(userRoles.ManageContentStoreItemConfigurations);
            ContentStoreCustomPages = new ApiUserRoleContentStoreCustomPages(userRoles.ManageContentStoreCustomPages);
            ContentStoreUsersAndOrganizations = new ApiUserRoleContentStoreUsersAndOrganizations(userRoles.ManageContentStoreUsersAndOrganizations);
            ExecuteReports = new ApiUserRoleExecuteReports(userRoles.ExecuteReports);
            DesignReports = new ApiUserRoleDesignReports(userRoles.DesignReports);
            ExportViaReports = new ApiUserRoleExportViaReports(userRoles.ExportViaReports);
            ExportDataFromGrid = new ApiUserRoleExportDataFromGrid(userRoles.ExportDataFromGrid);
            ImportData = new ApiUserRoleImportData(userRoles.ImportData);
            ImportDataWithoutValidation = new ApiUserRoleImportDataWithoutValidation(userRoles.ImportDataWithoutValidation);
            ImportActions = new ApiUserRoleImportActions(userRoles.ImportActions);
            ExportActions = new ApiUserRoleExportActions(userRoles.ExportActions);
            EditSchedules = new ApiUserRoleEditSchedules(userRoles.EditSchedules);
            AccessLog = new ApiUserRoleAccessLog(userRoles.AccessLog);
            AccessRecycleBin = new ApiUserRoleAccessRecycleBin(userRoles.AccessRecycleBin);
            AccessAPITool = new ApiUserRoleAccessAPITool(userRoles.AccessAPITool);
            ManageActions = new ApiUserRoleManageActions(userRoles.ManageActions);
            ExecuteActions = new ApiUserRoleExecuteActions(userRoles.ExecuteActions);
            AccessFeatureData = new ApiUserRoleAccessFeatureData(userRoles.AccessFeatureData);
            ManageFilteredValues = new ApiUserRoleManageFilteredValues(userRoles.ManageFilteredValues);
            AcceptRejectSupplierData = new ApiUserRoleAcceptRejectSupplierData(userRoles.AcceptRejectSupplierData);
            AccessSupplierPortalAndAcceptRejectSupplierItems = new ApiUserRoleAccessSupplierPortalAndAcceptRejectSupplierItems(userRoles.AccessSupplierPortalAndAcceptRejectSupplierItems);
            ManageSupplierSettings = new ApiUserRoleManageSupplierSettings(userRoles.ManageSupplierSettings);
            ManageOrganizationsAndOrganizationUsers = new ApiUserRoleManageOrganizationsAndOrganizationUsers(userRoles.ManageOrganizationsAndOrganizationUsers);
            ManageConfigurationsExposedForSuppliers = new ApiUserRoleManageConfigurationsExposedForSuppliers(userRoles.ManageConfigurationsExposedForSuppliers);
            ManageSupplierWidgetsAndDashboards = new ApiUserRoleManageSupplierWidgetsAndDashboards(userRoles.ManageSupplierWidgetsAndDashboards);
        }

        /// <summary>
        /// isAdmins and isSuperUsers are not held by this object and come from the caller. Only
        /// AuditLogging goes through the null-conditional operator, so a null there becomes a null
        /// argument. A null in any other role property throws NullReferenceException here.
        /// </summary>
        public UserRoles ToModel(bool isAdmins, bool isSuperUsers)
        {
            return new UserRoles(
                isAdmins,
                isSuperUsers,
                ManageAiIntegration.ToModel(),
                AuditLogging?.ToModel(),
                ContentStoreItemConfigurations.ToModel(),
                ContentStoreCustomPages.ToModel(),
                ContentStoreUsersAndOrganizations.ToModel(),
                ExecuteReports.ToModel(),
                DesignReports.ToModel(),
                ExportViaReports.ToModel(),
                ExportDataFromGrid.ToModel(),
                ImportData.ToModel(),
                ImportDataWithoutValidation.ToModel(),
                ImportActions.ToModel(),
                ExportActions.ToModel(),
                EditSchedules.ToModel(),
                AccessLog.ToModel(),
                AccessRecycleBin.ToModel(),
                AccessAPITool.ToModel(),
                ManageActions.ToModel(),
                ExecuteActions.ToModel(),
                AccessFeatureData.ToModel(),
                ManageFilteredValues.ToModel(),
                AcceptRejectSupplierData.ToModel(),
                AccessSupplierPortalAndAcceptRejectSupplierItems.ToModel(),
                ManageSupplierSettings.ToModel(),
                ManageOrganizationsAndOrganizationUsers.ToModel(),
                ManageConfigurationsExposedForSuppliers.ToModel(),
                ManageSupplierWidgetsAndDashboards.ToModel()
            );
        }
    }

    /// <summary>
    /// Shared state of one role assignment: a direct grant, the inheriting groups and a read-only
    /// flag. HasRole is derived from the first two.
    /// </summary>
    public abstract class ApiUserRoleBase
    {
        /// <summary>
        /// Example: HasRoleDirectly false with one group in the list gives true. HasRoleDirectly
        /// false with an empty list gives false. ReadOnly has no effect on the result.
        /// </summary>
        public bool HasRole
        {
            get
            {
                // Any throws ArgumentNullException if the list has been set to null through the
                // public setter.
                return HasRoleDirectly || HasRoleInheritedFromGroups.Any();
            }
        }

        public bool HasRoleDirectly { get; set; }

        /// <summary>
        /// These are the groups the role comes from. Neither constructor leaves it null.
        /// </summary>
        public List<ApiUserGroup> HasRoleInheritedFromGroups { get; set; }

        /// <summary>
        /// Nothing in this file reads this flag; it is only stored and copied through to the model.
        /// </summary>
        public bool ReadOnly { get; set; }

        /// <summary>
        /// Starts with an empty group list, so HasRole reads false until something is set.
        /// </summary>
        public ApiUserRoleBase()
        {
            HasRoleInheritedFromGroups = new List<ApiUserGroup>();
        }

        /// <summary>
        /// Select throws ArgumentNullException on a null list, so hasRoleViaGroups must not be
        /// null. Each UserGroup is wrapped in a new ApiUserGroup and collected into a new list in
        /// the source order.
        /// </summary>
        public ApiUserRoleBase(bool hasRoleDirectly, List<UserGroup> hasRoleViaGroups, bool readOnly)
        {
            HasRoleDirectly = hasRoleDirectly;
            HasRoleInheritedFromGroups = new List<ApiUserGroup>(hasRoleViaGroups.Select(x => new ApiUserGroup(x)));
            ReadOnly = readOnly;
        }
    }

    /// <summary>
    /// API form of UserRoleExecuteReports. The pattern repeats in every role class below: the model
    /// constructor hands the model's three values to the base, and ToModel rebuilds the model type.
    /// </summary>
    public class ApiUserRoleExecuteReports : ApiUserRoleBase
    {
        public ApiUserRoleExecuteReports() : base()
        {
        }

        /// <summary>
        /// role must not be null, because its members are read before the base constructor runs.
        /// </summary>
        public ApiUserRoleExecuteReports(UserRoleExecuteReports role) : base(role.HasRoleDirectly, role.HasRoleInheritedFromGroups, role.ReadOnly)
        {
        }

        /// <summary>
        /// Each ApiUserGroup is converted with its own ToModel into a new list. An empty list
        /// yields an empty list, not null. Example: true with two groups gives a model with true
        /// and the two groups in the same order.
        /// </summary>
        public UserRoleExecuteReports ToModel()
        {
            return new UserRoleExecuteReports(HasRoleDirectly, HasRoleInheritedFromGroups.Select(x => x.ToModel()).ToList(), ReadOnly);
        }
    }

    /// <summary>
    /// Same mapping for UserRoleDesignReports; ApiUserRoles fills its DesignReports property from
    /// it.
    /// </summary>
    public class ApiUserRoleDesignReports : ApiUserRoleBase
    {
        public ApiUserRoleDesignReports() : base()
        {
        }

        public ApiUserRoleDesignReports(UserRoleDesignReports role) : base(role.HasRoleDirectly, role.HasRoleInheritedFromGroups, role.ReadOnly)
        {
        }

        public UserRoleDesignReports ToModel()
        {
            return new UserRoleDesignReports(HasRoleDirectly, HasRoleInheritedFromGroups.Select(x => x.ToModel()).ToList(), ReadOnly);
        }
    }

    /// <summary>
    /// Mapping for UserRoleExportViaReports. It is held apart from ExportDataFromGrid, and each of
    /// the two carries its own groups and flags.
    /// </summary>
    public class ApiUserRoleExportViaReports : ApiUserRoleBase
    {
        public ApiUserRoleExportViaReports() : base()
        {
        }

        public ApiUserRoleExportViaReports(UserRoleExportViaReports role) : base(role.HasRoleDirectly, role.HasRoleInheritedFromGroups, role.ReadOnly)
        {
        }

        public UserRoleExportViaReports ToModel()
        {
            return new UserRoleExportViaReports(HasRoleDirectly, HasRoleInheritedFromGroups.Select(x => x.ToModel()).ToList(), ReadOnly);
        }
    }

    /// <summary>
    /// Mapping for UserRoleExportDataFromGrid; the grid export grant is converted independently of
    /// the report export grant.
    /// </summary>
    public class ApiUserRoleExportDataFromGrid : ApiUserRoleBase
    {

        public ApiUserRoleExportDataFromGrid() : base()
        {
        }

        public ApiUserRoleExportDataFromGrid(UserRoleExportDataFromGrid role) : base(role.HasRoleDirectly, role.HasRoleInheritedFromGroups, role.ReadOnly)
        {
        }

        public UserRoleExportDataFromGrid ToModel()
        {
            return new UserRoleExportDataFromGrid(HasRoleDirectly, HasRoleInheritedFromGroups.Select(x => x.ToModel()).ToList(), ReadOnly);
        }
    }

    /// <summary>
    /// Mapping for UserRoleImportData. It does not affect ImportDataWithoutValidation, which has
    /// its own object and model type.
    /// </summary>
    public class ApiUserRoleImportData : ApiUserRoleBase
    {
        public ApiUserRoleImportData() : base()
        {
        }

        public ApiUserRoleImportData(UserRoleImportData role) : base(role.HasRoleDirectly, role.HasRoleInheritedFromGroups, role.ReadOnly)
        {
        }

        public UserRoleImportData ToModel()
        {
            return new UserRoleImportData(HasRoleDirectly, HasRoleInheritedFromGroups.Select(x => x.ToModel()).ToList(), ReadOnly);
        }
    }

    /// <summary>
    /// Mapping for UserRoleImportDataWithoutValidation. Granting ImportData does not set this role
    /// in this code.
    /// </summary>
    public class ApiUserRoleImportDataWithoutValidation : ApiUserRoleBase
    {
        public ApiUserRoleImportDataWithoutValidation() : base()
        {
        }

        public ApiUserRoleImportDataWithoutValidation(UserRoleImportDataWithoutValidation role) : base(role.HasRoleDirectly, role.HasRoleInheritedFromGroups, role.ReadOnly)
        {
        }

        /// <summary>
        /// The group list and ReadOnly pass through unchanged apart from the per-group conversion.
        /// </summary>
        public UserRoleImportDataWithoutValidation ToModel()
        {
            return new UserRoleImportDataWithoutValidation(HasRoleDirectly, HasRoleInheritedFromGroups.Select(x => x.ToModel()).ToList(), ReadOnly);
        }
    }

    /// <summary>
    /// Mapping for UserRoleImportActions; it is separate from ExportActions even though both are
    /// built the same way.
    /// </summary>
    public class ApiUserRoleImportActions : ApiUserRoleBase
    {

        public ApiUserRoleImportActions() : base()
        {
        }

        public ApiUserRoleImportActions(UserRoleImportActions role) : base(role.HasRoleDirectly, role.HasRoleInheritedFromGroups, role.ReadOnly)
        {
        }

        public UserRoleImportActions ToModel()
        {
            return new UserRoleImportActions(HasRoleDirectly, HasRoleInheritedFromGroups.Select(x => x.ToModel()).ToList(), ReadOnly);
        }
    }

    /// <summary>
    /// Mapping for UserRoleExportActions; its three values round-trip through the base constructor
    /// and ToModel.
    /// </summary>
    public class ApiUserRoleExportActions : ApiUserRoleBase
    {

        public ApiUserRoleExportActions() : base()
        {
        }

        public ApiUserRoleExportActions(UserRoleExportActions role) : base(role.HasRoleDirectly, role.HasRoleInheritedFromGroups, role.ReadOnly)
        {
        }

        public UserRoleExportActions ToModel()
        {
            return new UserRoleExportActions(HasRoleDirectly, HasRoleInheritedFromGroups.Select(x => x.ToModel()).ToList(), ReadOnly);
        }
    }

    /// <summary>
    /// Mapping for UserRoleEditSchedules. Its HasRole comes from the inherited base logic.
    /// </summary>
    public class ApiUserRoleEditSchedules : ApiUserRoleBase
    {

        public ApiUserRoleEditSchedules() : base()
        {
        }

        public ApiUserRoleEditSchedules(UserRoleEditSchedules role) : base(role.HasRoleDirectly, role.HasRoleInheritedFromGroups, role.ReadOnly)
        {
        }

        public UserRoleEditSchedules ToModel()
        {
            return new UserRoleEditSchedules(HasRoleDirectly, HasRoleInheritedFromGroups.Select(x => x.ToModel()).ToList(), ReadOnly);
        }
    }

    /// <summary>
    /// Mapping for UserRoleAccessLog, filled into ApiUserRoles.AccessLog from the model member of
    /// the same name.
    /// </summary>
    public class ApiUserRoleAccessLog : ApiUserRoleBase
    {

        public ApiUserRoleAccessLog() : base()
        {
        }

        public ApiUserRoleAccessLog(UserRoleAccessLog role) : base(role.HasRoleDirectly, role.HasRoleInheritedFromGroups, role.ReadOnly)
        {
        }

        public UserRoleAccessLog ToModel()
        {
            return new UserRoleAccessLog(HasRoleDirectly, HasRoleInheritedFromGroups.Select(x => x.ToModel()).ToList(), ReadOnly);
        }
    }

    /// <summary>
    /// Mapping for UserRoleAccessRecycleBin; its model constructor throws if the model's group list
    /// is null.
    /// </summary>
    public class ApiUserRoleAccessRecycleBin : ApiUserRoleBase
    {

        public ApiUserRoleAccessRecycleBin() : base()
        {
        }

        public ApiUserRoleAccessRecycleBin(UserRoleAccessRecycleBin role) : base(role.HasRoleDirectly, role.HasRoleInheritedFromGroups, role.ReadOnly)
        {
        }

        public UserRoleAccessRecycleBin ToModel()
        {
            return new UserRoleAccessRecycleBin(HasRoleDirectly, HasRoleInheritedFromGroups.Select(x => x.ToModel()).ToList(), ReadOnly);
        }
    }

    /// <summary>
    /// Mapping for UserRoleAccessAPITool, which follows the same three-value conversion.
    /// </summary>
    public class ApiUserRoleAccessAPITool : ApiUserRoleBase
    {

        public ApiUserRoleAccessAPITool() : base()
        {
        }

        public ApiUserRoleAccessAPITool(UserRoleAccessAPITool role) : base(role.HasRoleDirectly, role.HasRoleInheritedFromGroups, role.ReadOnly)
        {
        }

        public UserRoleAccessAPITool ToModel()
        {
            return new UserRoleAccessAPITool(HasRoleDirectly, HasRoleInheritedFromGroups.Select(x => x.ToModel()).ToList(), ReadOnly);
        }
    }

    /// <summary>
    /// Mapping for UserRoleManageActions. It is kept apart from ExecuteActions, so each can be
    /// granted through different groups.
    /// </summary>
    public class ApiUserRoleManageActions : ApiUserRoleBase
    {

        public ApiUserRoleManageActions() : base()
        {
        }

        public ApiUserRoleManageActions(UserRoleManageActions role) : base(role.HasRoleDirectly, role.HasRoleInheritedFromGroups, role.ReadOnly)
        {
        }

        public UserRoleManageActions ToModel()
        {
            return new UserRoleManageActions(HasRoleDirectly, HasRoleInheritedFromGroups.Select(x => x.ToModel()).ToList(), ReadOnly);
        }
    }

    /// <summary>
    /// Mapping for UserRoleExecuteActions, converted without reference to ManageActions.
    /// </summary>
    public class ApiUserRoleExecuteActions : ApiUserRoleBase
    {

        public ApiUserRoleExecuteActions() : base()
        {
        }

        public ApiUserRoleExecuteActions(UserRoleExecuteActions role) : base(role.HasRoleDirectly, role.HasRoleInheritedFromGroups, role.ReadOnly)
        {
        }

        public UserRoleExecuteActions ToModel()
        {
            return new UserRoleExecuteActions(HasRoleDirectly, HasRoleInheritedFromGroups.Select(x => x.ToModel()).ToList(), ReadOnly);
        }
    }

    /// <summary>
    /// Mapping for UserRoleAccessFeatureData, following the same direct, group and read-only
    /// conversion.
    /// </summary>
    public class ApiUserRoleAccessFeatureData : ApiUserRoleBase
    {

        public ApiUserRoleAccessFeatureData() : base()
        {
        }

        public ApiUserRoleAccessFeatureData(UserRoleAccessFeatureData role) : base(role.HasRoleDirectly, role.HasRoleInheritedFromGroups, role.ReadOnly)
        {
        }

        public UserRoleAccessFeatureData ToModel()
        {
            return new UserRoleAccessFeatureData(HasRoleDirectly, HasRoleInheritedFromGroups.Select(x => x.ToModel()).ToList(), ReadOnly);
        }
    }

    /// <summary>
    /// Mapping for UserRoleManageFilteredValues. A role with no direct grant and no groups reports
    /// HasRole false.
    /// </summary>
    public class ApiUserRoleManageFilteredValues : ApiUserRoleBase
    {

        public ApiUserRoleManageFilteredValues() : base()
        {
        }

        public ApiUserRoleManageFilteredValues(UserRoleManageFilteredValues role) : base(role.HasRoleDirectly, role.HasRoleInheritedFromGroups, role.ReadOnly)
        {
        }

        public UserRoleManageFilteredValues ToModel()
        {
            return new UserRoleManageFilteredValues(HasRoleDirectly, HasRoleInheritedFromGroups.Select(x => x.ToModel()).ToList(), ReadOnly);
        }
    }

    /// <summary>
    /// Mapping for UserRoleAcceptRejectSupplierData; ApiUserRoles passes it to the model next to
    /// the supplier portal role.
    /// </summary>
    public class ApiUserRoleAcceptRejectSupplierData : ApiUserRoleBase
    {

        public ApiUserRoleAcceptRejectSupplierData() : base()
        {
        }

        public ApiUserRoleAcceptRejectSupplierData(UserRoleAcceptRejectSupplierData role) : base(role.HasRoleDirectly, role.HasRoleInheritedFromGroups, role.ReadOnly)
        {
        }

        public UserRoleAcceptRejectSupplierData ToModel()
        {
            return new UserRoleAcceptRejectSupplierData(HasRoleDirectly, HasRoleInheritedFromGroups.Select(x => x.ToModel()).ToList(), ReadOnly);
        }
    }

    /// <summary>
    /// Mapping for UserRoleAccessSupplierPortalAndAcceptRejectSupplierItems, the last of the role
    /// classes declared here.
    /// </summary>
    public class ApiUserRoleAccessSupplierPortalAndAcceptRejectSupplierItems : ApiUserRoleBase
    {

        public ApiUserRoleAccessSupplierPortalAndAcceptRejectSupplierItems() : base()
        {
        }

        public ApiUserRoleAccessSupplierPortalAndAcceptRejectSupplierItems(UserRoleAccessSupplierPortalAndAcceptRejectSupplierItems role) : base(role.HasRoleDirectly, role.HasRoleInheritedFromGroups, role.ReadOnly)
        {
        }

        /// <summary>
        /// Produces a new model object, so changes to the returned list do not alter this object's
        /// groups.
        /// </summary>
        public UserRoleAccessSupplierPortalAndAcceptRejectSupplierItems ToModel()
        {
            return new UserRoleAccessSupplierPortalAndAcceptRejectSupplierItems(HasRoleDirectly, HasRoleInheritedFromGroups.Select(x => x.ToModel()).ToList(), ReadOnly);
        }
    }
}
