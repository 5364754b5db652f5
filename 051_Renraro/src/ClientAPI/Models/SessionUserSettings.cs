/*
 * Builds a snapshot of the signed-in user's identity, languages, roles and task permissions from
 * an ISesInfo session. The constructor reads CommonUserInfo for both kinds of user and then
 * splits. Renraro users take their permissions from ApplicationPermission, their flags from
 * UserInfo and their default info groups from the session Cache. Other users take their name,
 * languages and organization ids from CommonUserInfo and its organization info. Every member
 * except DateFormat is readonly, so the object must be rebuilt when the session changes.
 */
using Pims;
using Renraro.ClientAPI.Models.Users;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Renraro.Model;
using FR = Renraro.Localization.LOC;
using Renraro.Localization;
using Renraro.ClientAPI.Models.Features;

namespace Renraro.ClientAPI.Models
{
    public class SessionUserSettings
    {
        //Personal properties
        public readonly string Username;
        /// <summary>
        /// Set from CommonUserInfo.UserId for both kinds of user. Username may differ from it,
        /// depending on the branch taken in the constructor.
        /// </summary>
        public readonly string UserID;
        /// <summary>
        /// True for admins and supers, or when the per-user flag is set; always true for
        /// non-Renraro users.
        /// </summary>
        public readonly bool CanEditNonLocalizable;

        //Task Permissions
        public readonly Access CanExecuteReports;
        public readonly Access CanDesignReports;
        public readonly Access CanExportViaReports;
        public readonly Access CanExportDataFromGrid;
        public readonly Access CanImportData;
        public readonly Access CanImportDataWithoutValidation;
        public readonly Access CanImportActions;
        public readonly Access CanExportActions;
        public readonly Access CanManageActions;
        public readonly Access CanExecuteActions;
        public readonly Access CanAccessLog;
        public readonly Access CanAccessRecycleBin;
        public readonly Access CanAccessAPITool;
        public readonly Access CanEditSchedules;
        public readonly Access CanAccessFeatureData;
        public readonly Access CanAccessSupplierPortalAndAcceptRejectItems;
        public readonly Access CanAcceptRejectSupplierData;
        public readonly Access CanManageSupplierSettings;
        public readonly Access CanManageOrganizationsAndOrganizationUsers;
        public readonly Access CanManageConfigurationsExposedForSuppliers;
        public readonly Access CanManageSupplierWidgetsAndDashboards;

        //Language properties
        public readonly List<ApiUserLanguage> Languages;
        /// <summary>
        /// DataLanguage and InterfaceLanguage come from CommonUserInfo for both kinds of user,
        /// while Languages is built differently in each branch.
        /// </summary>
        public readonly string DataLanguage;
        public readonly string InterfaceLanguage;
        public readonly bool IsSuper;
        public readonly bool IsAdmin;
        public readonly bool IsEditor;
        public readonly bool IsFromAD;
        public readonly bool IsRenraroUser;
        public readonly bool IsOrganizationUser;
        /// <summary>
        /// Null for non-Renraro users, because only the Renraro branch creates the list.
        /// </summary>
        public readonly List<ApiFeatureGroup> DefaultInfoGroups;
        public readonly int? OrganizationUserId;
        public readonly int? OrganizationId;
        /// <summary>
        /// The only settable member; it is null for non-Renraro users, because their client
        /// settings are never read.
        /// </summary>
        public UserDateFormat? DateFormat { get; set; }

        /// <summary>
        /// Only Renraro users get permissions, roles, AD flag and default info groups filled in;
        /// organization users keep the defaults, so every Access field is left at its default value
        /// for them.
        /// </summary>
        public SessionUserSettings(ISesInfo sesInfo)
        {
            UserID = sesInfo.CommonUserInfo.UserId;
            IsRenraroUser = sesInfo.CommonUserInfo.IsRenraroUser;
            IsOrganizationUser = sesInfo.CommonUserInfo.IsOrganizationUser;
            DataLanguage = sesInfo.CommonUserInfo.DataLanguage;
            // Keeps only the Culture string of the interface language, not the language object.
            InterfaceLanguage = sesInfo.CommonUserInfo.InterfaceLanguage.Culture; 
            // The conditional reads UserInfo.ClientSettings only when IsRenraroUser is true, so
            // other users never touch UserInfo here.
            DateFormat = sesInfo.CommonUserInfo.IsRenraroUser ? sesInfo.CommonUserInfo.UserInfo.ClientSettings.GeneralClientSettings.DateFormat : null;
            if (sesInfo.CommonUserInfo.IsRenraroUser)
            {
                // The cast to IUser reads FromAD: AD users show their display Name, while for
                // everyone else Username equals UserID.
                Username = ((IUser)sesInfo.CommonUserInfo.UserInfo).FromAD ? sesInfo.CommonUserInfo.Name : sesInfo.CommonUserInfo.UserId;
                // Each UserLanguage becomes an ApiUserLanguage. ToList builds the list once, so
                // the readonly field holds results rather than a query that runs again each time.
                Languages = sesInfo.CommonUserInfo.UserInfo.UserLanguages.Select((UserLanguage userLanguage) => {

                    return new ApiUserLanguage(userLanguage);
                }).ToList();

                // Admins and supers can always edit non-localizable features; other users need
                // CanEditNonLocalizableFeatures to be set.
                CanEditNonLocalizable = sesInfo.CommonUserInfo.UserInfo.IsAdminOrSuper || sesInfo.CommonUserInfo.UserInfo.CanEditNonLocalizableFeatures;
                // Each Access value is copied one-to-one from ApplicationPermission, so a new
                // permission needs both a field above and its own line here.
                CanExecuteReports = sesInfo.ApplicationPermission.CanExecuteReports;
                CanDesignReports = sesInfo.ApplicationPermission.CanDesignReports;
                CanExportViaReports = sesInfo.ApplicationPermission.CanExportViaReports;
                CanExportDataFromGrid = sesInfo.ApplicationPermission.CanExportDataFromGrid;

                CanManageActions = sesInfo.ApplicationPermission.CanManageActions;
                CanExecuteActions = sesInfo.ApplicationPermission.CanExecuteActions;

                CanImportData = sesInfo.ApplicationPermission.CanImportData;
                CanImportDataWithoutValidation = sesInfo.ApplicationPermission.CanImportDataWithoutValidation;
                CanImportActions = sesInfo.ApplicationPermission.CanImportActions;
                CanExportActions = sesInfo.ApplicationPermission.CanExportActions;
                CanAccessLog = sesInfo.ApplicationPermission.CanAccessLog;
                CanAccessRecycleBin = sesInfo.ApplicationPermission.CanAccessRecycleBin;
                CanAccessAPITool = sesInfo.ApplicationPermission.CanAccessAPITool;
                CanEditSchedules = sesInfo.ApplicationPermission.CanEditSchedules;
                CanAccessFeatureData = sesInfo.ApplicationPermission.CanAccessFeatureData;
                CanAccessSupplierPortalAndAcceptRejectItems = sesInfo.ApplicationPermission.CanAccessSupplierPortalAndAcceptRejectItems;
                CanAcceptRejectSupplierData = sesInfo.ApplicationPermission.CanAcceptRejectSupplierData;
                CanManageSupplierSettings = sesInfo.ApplicationPermission.CanManageSupplierSettings;
                CanManageOrganizationsAndOrganizationUsers = sesInfo.ApplicationPermission.CanManageOrganizationsAndOrganizationUsers;
                CanManageConfigurationsExposedForSuppliers = sesInfo.ApplicationPermission.CanManageConfigurationsExposedForSuppliers;
                CanManageSupplierWidgetsAndDashboards = sesInfo.ApplicationPermission.CanManageSupplierWidgetsAndDashboards;

                IsSuper = sesInfo.CommonUserInfo.UserInfo.IsSuper;
                IsAdmin = sesInfo.CommonUserInfo.UserInfo.IsAdmin;
                IsEditor = sesInfo.CommonUserInfo.UserInfo.IsEditor;
                IsFromAD = sesInfo.CommonUserInfo.UserInfo.FromAD;

                // The list is never null for Renraro users and stays empty when the default info
                // group is not found in the cache.
                DefaultInfoGroups = new List<ApiFeatureGroup>();
                if (sesInfo.Cache.Groups.TryGetValue(sesInfo.CommonUserInfo.UserInfo.DefaultInfoGroup, out ICFeatureGroup group))
                {
                    // The cached group is enumerated as ICFeatureGroupLocal entries, and each
                    // entry becomes one ApiFeatureGroup with its own Language and Caption. For
                    // example, a group with three entries yields three items.
                    foreach (ICFeatureGroupLocal groupLocal in group)
                    {
                        DefaultInfoGroups.Add(new ApiFeatureGroup(
                            groupLocal.ID,
                            groupLocal.Language,
                            groupLocal.Caption,
                            groupLocal.GroupType,
                            groupLocal.Order));
                    }
                }
            }
            else
            {
                // This branch never reads UserInfo: the name and languages come straight from
                // CommonUserInfo.
                Username = sesInfo.CommonUserInfo.Name;
                // Each language code is resolved through the cache's GetCLanguageFromMSCodeXP
                // before it is wrapped, and true is passed as the second ApiUserLanguage argument.
                Languages = sesInfo.CommonUserInfo.Languages.Select(language => new ApiUserLanguage(sesInfo.Cache.Languages.GetCLanguageFromMSCodeXP(language), true)).ToList();

                // Set without any check, unlike the Renraro branch, which tests admin or super
                // status and the per-user flag.
                CanEditNonLocalizable = true;
                IsEditor = true; // Hardcoded until suppliers can become editors
                // Only organization users get the organization ids; for Renraro users both stay
                // null.
                OrganizationId = sesInfo.CommonUserInfo.OrganizationUserInfo.OrganizationExtended.Id;
                // OrganizationUserInfo and its OrganizationExtended are read without null checks,
                // so both must be present for every non-Renraro session.
                OrganizationUserId = sesInfo.CommonUserInfo.OrganizationUserInfo.Id;
            }
        }
    }
}
