/*
 * Keeps local user records in step with an Azure AD directory. A sync mirrors user groups and
 * active languages into directory groups, or reduces them to one default group in simple
 * integration. A second routine deactivates local AD users who are missing from the directory or
 * from the required groups. At login an existing user's groups, languages and active flag are
 * refreshed, or a new user is created from their group memberships. Directory-wide entry points
 * build a token-less client through initializeApp, and most entry points pick advanced or simple
 * mode through getIntegrationType. Both helpers throw unless AzureAD is configured and active.
 */
using Renraro.Authentication;
using Renraro.Lib.Exceptions;
using Renraro.Localization;
using Renraro.Logic.ActiveDirectory;
using Renraro.Model;
using Renraro.Model.AuditLog;
using Renraro.Security;
using Pims;
using Pims.Dal;
using Pims.Dal.Admin;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;

namespace Renraro.Logic
{
    public class ActiveDirectoryService : IActiveDirectoryService
    {
        /// <summary>
        /// Session supplying settings, DAL, cache and license to the instance methods; the static
        /// helpers receive it as a parameter instead.
        /// </summary>
        private ISesInfo sesInfo;
        /// <summary>
        /// Together with EDITOR_POSTFIX this suffix is appended to a language code to form language
        /// group names; for example "en" with the reader flag becomes "en_reader".
        /// </summary>
        private static string READER_POSTFIX = "_reader";
        private static string EDITOR_POSTFIX = "_editor";
        /// <summary>
        /// The only product group kept in the directory and required of users in simple
        /// integration.
        /// </summary>
        private static string SIMPLE_DEFAULT_GROUP = "ad";

        public ActiveDirectoryService(ISesInfo sesInfo)
        {
            this.sesInfo = sesInfo;
        }

        /// <summary>
        /// Falls back to the session's AD settings when none are passed and does nothing when AD is
        /// disabled.
        /// </summary>
        public async Task UpdateGroupsAndLanguageInActiveDirectoryAsync(ADIntegrationSettings adSettings = null)
        {
            if (adSettings == null)
                adSettings = sesInfo.Settings.ADIntegration;

            if (!adSettings.IsADDisabled)
            {
                // Both calls sit outside the try, so an initialization failure escapes without
                // passing through the catch clauses below.
                var app = initializeApp(adSettings);
                var integrationType = getIntegrationType(adSettings);
                try
                {
                    if (integrationType == ADIntegrationType.AdvancedIntegration)
                    {
                        var groupsInAD = await app.GetRenraroGroupsAsync();

                        var renraroGroups = sesInfo.DAL.UserGroups.GetAllGroups();
                        IEnumerable<RenraroLanguage> activeLanguages = sesInfo.DAL.RenraroLanguages.GetActiveLanguages();

                        // Contains is ordinal and case-sensitive, so group ids are lowercased
                        // before being compared with the stripped directory names.
                        var renraroGroupsAsStrings = renraroGroups.AsEnumerable().ToList().ConvertAll(group => group.Id.ToLower());
                        var languagesAsStrings = activeLanguages.Select(language => language.Language.ToLower()).ToList();

                        // Directory groups whose stripped name has no matching local group are
                        // deleted; e.g. directory "sales" and "hr" against local "sales" deletes
                        // only the ID of "hr".
                        var deleteTheseGroupsFromAD = groupsInAD.Where(group => !renraroGroupsAsStrings.Contains(group.NameWithoutPostAndPrefix)).ToList().ConvertAll(group => group.ID);

                        // Deletion runs first; the create calls then receive every local group id
                        // and every active language, not only those missing from the directory.
                        await app.DeleteRenraroGroupsAsync(deleteTheseGroupsFromAD);
                        await app.CreateRenraroGroupsAsync(renraroGroupsAsStrings);
                        await app.CreateLanguageGroupsAsync(languagesAsStrings);
                        return;
                    }
                    else if (integrationType == ADIntegrationType.SimpleIntegration)
                    {
                        // Simple mode keeps only the default group: every other product group and
                        // every language group is deleted, then the default group is created.
                        var groupsAlreadyInAD = await app.GetRenraroGroupsAsync();
                        var languagesAlreadyInAD = await app.GetLanguageGroupsAsync();
                        var redundantGroupsInAD = groupsAlreadyInAD.Where(group => group.NameWithoutPostAndPrefix != SIMPLE_DEFAULT_GROUP).ToList().ConvertAll(group => group.ID);

                        var redundantLanguagesInAD = languagesAlreadyInAD.ConvertAll(languageGroup => languageGroup.ID);

                        await app.DeleteRenraroGroupsAsync(redundantGroupsInAD);
                        await app.DeleteRenraroGroupsAsync(redundantLanguagesInAD);
                        await app.CreateRenraroGroupsAsync(new List<string> { SIMPLE_DEFAULT_GROUP });
                    }
                }
                catch (AggregateException ex)
                {
                    throw getLastInnerException(ex);
                }
                catch (Authentication.UserIsDeactivatedException)
                {
                    throw new PUserException(LOC.TEXT(LOC.ID.UserIsDeactivatedDuringLogin));
                }
                catch (Authentication.AccountIsMissingAdminRightsException)
                {
                    throw new PUserException(LOC.TEXT(LOC.ID.MissingAdminRights));
                }
            }
        }

        /// <summary>
        /// Marks local AD users inactive when the directory no longer lists them or when they
        /// belong to none of the groups the current mode requires. A user caught by both checks
        /// appears twice in the list, so SetUserActive runs twice for them.
        /// </summary>
        public async Task UpdateInactiveUsersAsync(string performedByUserId, AuditSource source, string location, ADIntegrationSettings adSettings = null)
        {
            if (adSettings == null)
                adSettings = sesInfo.Settings.ADIntegration;

            if (!adSettings.IsADDisabled)
            {
                var app = initializeApp(adSettings);
                var integrationType = getIntegrationType(adSettings);

                // The projection is lazy, so each of the two checks below enumerates it again and
                // builds fresh UserForAuthentication objects.
                IEnumerable<UserForAuthentication> allUsersFromRenraro = getAllActiveADUsers(sesInfo);

                var inactiveUsers = await getInactiveUsersFromDisabledUsers(app, allUsersFromRenraro);
                inactiveUsers.AddRange(await getInactiveUsersFromNotInAGroupUsers(sesInfo, app, allUsersFromRenraro, integrationType));

                inactiveUsers.ForEach(inactiveUser =>
                {
                    // performedByUserId, source and location are passed through as the actor and
                    // origin recorded for each deactivation.
                    sesInfo.DAL.Users.SetUserActive(inactiveUser.ID, false, performedByUserId, source, location);
                });
            }
        }

        /// <summary>
        /// Unlike initializeApp this returns null instead of throwing when AD is disabled or Azure
        /// is inactive, and the client carries the caller's token. It reads settings from the
        /// sesInfo parameter, not the field.
        /// </summary>
        public IAuthenticate CreateAuthenticateApp(ISesInfo sesInfo, string token)
        {
            ADIntegrationSettings adSettings = sesInfo.Settings.ADIntegration;

            if (adSettings.IsADDisabled)
                return null;

            if (adSettings.AzureAD != null && adSettings.AzureAD.Active)
            {
                var azureSettings = adSettings.AzureAD;
                return new Azure(azureSettings.ClientID, azureSettings.TenantID, azureSettings.ClientSecret, azureSettings.GroupPrefix, token);
            }

            return null;
        }

        /// <summary>
        /// Returns local users absent from the full directory user list; List.Contains decides
        /// membership through UserForAuthentication's Equals.
        /// </summary>
        internal static async Task<List<UserForAuthentication>> getInactiveUsersFromDisabledUsers(IAuthenticate app, IEnumerable<UserForAuthentication> allUsersFromRenraro)
        {
            var allUsersFromAD = await app.GetUsersAsync();
            return allUsersFromRenraro.Where(renraroUser => !allUsersFromAD.Contains(renraroUser)).ToList();
        }

        /// <summary>
        /// In advanced mode a user counts as a member if they appear in any language group built
        /// from the stored user languages; otherwise membership of the default product group is
        /// required. Local users found in none are returned.
        /// </summary>
        internal static async Task<List<UserForAuthentication>> getInactiveUsersFromNotInAGroupUsers(ISesInfo sesInfo, IAuthenticate app, IEnumerable<UserForAuthentication> allUsersFromRenraro, ADIntegrationType integrationType)
        {
            var membersFromGroups = new List<UserForAuthentication>();
            if (integrationType == ADIntegrationType.AdvancedIntegration)
            {
                IEnumerable<string> languageGroupsFromDB = getLanguageGroupsFromDB(sesInfo);

                foreach (var language in languageGroupsFromDB)
                    membersFromGroups.AddRange(await app.GetMembersOfGroupAsync($"{app.LanguagePrefix()}{language}"));
            }
            else
                membersFromGroups = await app.GetMembersOfGroupAsync($"{app.GroupPrefix()}{SIMPLE_DEFAULT_GROUP}");

            return allUsersFromRenraro.Where(renraroUser => !membersFromGroups.Contains(renraroUser)).ToList();
        }

        internal static IEnumerable<UserForAuthentication> getAllActiveADUsers(ISesInfo sesInfo)
        {
            // The "as string" casts yield null for any column value that is not a string.
            return sesInfo.DAL.LegacyUsers.GetAllActiveADUsers()
                           .AsEnumerable()
                           .Select(row => new UserForAuthentication(row.ItemArray[0] as string, row.ItemArray[1] as string, row.ItemArray[1] as string));
        }

        internal static IEnumerable<string> getLanguageGroupsFromDB(ISesInfo sesInfo)
        {
            // Column 0 is the language code; column 1 equal to 1 picks the reader suffix, while
            // anything else, including null, picks the editor suffix. E.g. rows
            // (en,1),(en,1),(de,0) give "en_reader" and "de_editor" after Distinct.
            return sesInfo.DAL.LegacyUsers.GetAllUserLanguages()
                                    .AsEnumerable()
                                    .Select(language => (language.ItemArray[0] as string) + (((language.ItemArray[1] as int?) ?? 0) == 1 ? READER_POSTFIX : EDITOR_POSTFIX))
                                    .Distinct()
                                    .ToList();
        }

        private static Exception getLastInnerException(AggregateException ex)
        {
            // With no inner exception the aggregate itself is returned; otherwise only the first
            // inner chain is followed to its end.
            if (ex.InnerException == null)
                return ex;

            Exception innerException = ex.InnerException;
            while (innerException.InnerException != null)
                innerException = innerException.InnerException;
            return innerException;
        }

        /// <summary>
        /// Builds a client without a user token, for directory-wide operations such as listing or
        /// creating groups.
        /// </summary>
        private static IAuthenticate initializeApp(ADIntegrationSettings adSettings)
        {
            if (adSettings.AzureAD != null && adSettings.AzureAD.Active)
            {
                var azureSettings = adSettings.AzureAD;
                return new Azure(azureSettings.ClientID, azureSettings.TenantID, azureSettings.ClientSecret, azureSettings.GroupPrefix);
            }
            throw new CouldNotInitializeAppException();
        }

        /// <summary>
        /// Advanced is the default; the AzureAD SimpleIntegration flag switches to simple mode.
        /// Throws under the same condition as initializeApp.
        /// </summary>
        private static ADIntegrationType getIntegrationType(ADIntegrationSettings adSettings)
        {
            if (adSettings.AzureAD != null && adSettings.AzureAD.Active)
            {
                if (!adSettings.AzureAD.SimpleIntegration)
                    return ADIntegrationType.AdvancedIntegration;
                else
                    return ADIntegrationType.SimpleIntegration;
            }

            throw new CouldNotInitializeAppException();
        }

        /// <summary>
        /// Login-time refresh for an existing user: the email from the access token must match an
        /// active, AD-sourced local user, otherwise PUserDoesNotExistException is thrown before any
        /// mode-specific work.
        /// </summary>
        public void CheckUserGroupsAndLanguages(IAuthenticate app, ADIntegrationSettings adSettings, AuditSource source, string location)
        {
            var integrationType = getIntegrationType(adSettings);
            var token = new Token(app.AccessToken);
            var user = sesInfo.DAL.Users.GetRenraroUserWithEmail(token.Email, ActivityState.Active, FromADState.IsFromAD);
            if (user == null)
                throw new PUserDoesNotExistException();

            if (integrationType == ADIntegrationType.AdvancedIntegration)
                checkUserGroupAndLanguagesAdvanced(app, user, source, location);
            else
                checkUserGroupAndLanguagesSimple(app, user, source, location);
        }

        /// <summary>
        /// Membership of the default group (current-culture, case-insensitive) reactivates the
        /// user; without it the user is deactivated with themselves recorded as actor, and the
        /// exception then stops the login after the change is saved.
        /// </summary>
        private void checkUserGroupAndLanguagesSimple(IAuthenticate app, UserExtended user, AuditSource source, string location)
        {
            var groupsFromAD = GetRenraroGroupsForCurrentUser(app);
            if (containsSimpleDefaultGroup(groupsFromAD))
                sesInfo.DAL.Users.PatchUser(new UserPartial { Id = user.Id, IsActive = true }, user.Id, source, location);
            else
            {
                sesInfo.DAL.Users.SetUserActive(user.Id, false, user.Id, source, location);
                throw new Authentication.UserIsDeactivatedException();
            }
        }

        /// <summary>
        /// Groups and languages are replaced with what the directory reports; the user stays active
        /// only when user.Languages is non-empty afterwards. UpdateUser runs before the throw, so a
        /// deactivation is persisted.
        /// </summary>
        private void checkUserGroupAndLanguagesAdvanced(IAuthenticate app, UserExtended user, AuditSource source, string location)
        {
            var userGroupsFromAD = GetRenraroGroupsForCurrentUser(app);
            updateUserGroups(user, userGroupsFromAD);

            var languageGroupsFromAD = GetDistinctLanguageGroupsforCurrentUser(app);
            updateUserLanguages(user, languageGroupsFromAD, sesInfo.Cache.Languages);

            user.IsActive = user.Languages.Count() > 0;

            sesInfo.DAL.Users.UpdateUser(user, sesInfo.License, user.Id, source, location);
            if (!user.IsActive)
                throw new Authentication.UserIsDeactivatedException();
        }

        /// <summary>
        /// Replaces the groups wholesale; an empty directory list leaves the user with no groups.
        /// </summary>
        internal static void updateUserGroups(UserExtended user, IEnumerable<GroupForAuthentication> userGroupsFromAD)
        {
            user.UserGroups.Clear();
            user.UserGroups.AddRange(userGroupsFromAD.Select(group => new UserGroup(group.NameWithoutPostAndPrefix)));
        }

        /// <summary>
        /// Only language groups whose stripped name the cache recognises become user languages;
        /// unknown names are skipped.
        /// </summary>
        internal static void updateUserLanguages(UserExtended user, IEnumerable<GroupForAuthentication> languageGroupsFromAD, ICLanguages languages)
        {
            user.UserLanguages.Clear();

            foreach (var userLanguage in languageGroupsFromAD)
            {
                if (languages.TryGetCLanguage(userLanguage.NameWithoutPostAndPrefix, out ICLanguage language))
                {
                    var renraroLanguage = new RenraroLanguage(language.MSCodeXP, language.Name, language.MSCodeTraditional, true);
                    var userLang = new UserLanguage(user.Id, renraroLanguage, userLanguage.IsEditor);
                    user.UserLanguages.Add(userLang);
                }
            }

            // If the current data language is not among the new languages it moves to the first
            // one; e.g. "fr" with en and de assigned becomes "en". With no languages it is left
            // unchanged.
            if (user.UserLanguages.Any() && !user.UserLanguages.Any(l => l.Language.Language.Equals(user.DataLanguage, StringComparison.InvariantCultureIgnoreCase)))
                user.DataLanguage = user.UserLanguages.First().Language.Language;

            // Computed from the unfiltered directory list, so a non-localizable group grants this
            // even when the cache does not know its name.
            user.CanEditNonLocalizableFeatures = languageGroupsFromAD.Any(language => language.IsNonLocalizable);
        }

        private static bool containsSimpleDefaultGroup(List<GroupForAuthentication> groupsFromAD)
        {
            return groupsFromAD.Any(group => group.NameWithoutPostAndPrefix.Equals(SIMPLE_DEFAULT_GROUP, StringComparison.CurrentCultureIgnoreCase));
        }

        /// <summary>
        /// Blocks on the async call through Task.Run, so the call runs on the thread pool; a
        /// failure arrives wrapped in AggregateException.
        /// </summary>
        private static List<GroupForAuthentication> GetRenraroGroupsForCurrentUser(IAuthenticate app)
        {
            return Task.Run(() => {
                return app.GetRenraroGroupsForCurrentUserAsync();
            }).Result;
        }

        private static List<GroupForAuthentication> GetDistinctLanguageGroupsforCurrentUser(IAuthenticate app)
        {
            var languageGroupsFromAD = Task.Run(() => {
                return app.GetLanguageGroupsForCurrentUserAsync();
            }).Result;
            // When a language appears as both reader and editor the reader entry is dropped; e.g.
            // en_reader, en_editor and de_reader leave en_editor and de_reader.
            languageGroupsFromAD.RemoveAll(language => containingDuplicates(language, languageGroupsFromAD) && !language.IsEditor);

            return languageGroupsFromAD;
        }

        private static bool containingDuplicates(GroupForAuthentication language, List<GroupForAuthentication> languageGroups)
        {
            // Names are compared ordinally and case-sensitively after prefixes and postfixes are
            // stripped.
            return languageGroups.Count(lang => lang.NameWithoutPostAndPrefix == language.NameWithoutPostAndPrefix) > 1;
        }

        /// <summary>
        /// Validates the arguments, then creates the local user from the token's email and name and
        /// from group memberships according to the integration mode.
        /// </summary>
        public void GetGroupsAndCreateUser(IAuthenticate app, ADIntegrationSettings adSettings, string accessToken, AuditSource source, string location)
        {
            ArgumentValidation.ThrowIfNull(app, nameof(app));
            ArgumentValidation.ThrowIfNull(adSettings, nameof(adSettings));
            ArgumentValidation.ThrowIfNullOrEmpty(accessToken, nameof(accessToken));

            var token = new Token(accessToken);

            if (getIntegrationType(adSettings) == ADIntegrationType.AdvancedIntegration)
                getGroupsAndCreateUserAdvanced(app, token, source, location);
            else
                getGroupsAndCreateUserSimple(sesInfo.Cache, app, token, source, location);
        }

        /// <summary>
        /// Localizable language groups are split into reader and editor codes, and any
        /// non-localizable group sets the matching permission. At least one product group is
        /// required, and the license is checked as for an editor when any editor language exists.
        /// </summary>
        private void getGroupsAndCreateUserAdvanced(IAuthenticate app, Token token, AuditSource source, string location)
        {
            var languageGroupsFromAD = GetDistinctLanguageGroupsforCurrentUser(app);
            List<string> languageReaders = languageGroupsFromAD.FindAll(group => !group.IsEditor && !group.IsNonLocalizable).ConvertAll(group => group.NameWithoutPostAndPrefix);
            List<string> languageEditors = languageGroupsFromAD.FindAll(group => group.IsEditor && !group.IsNonLocalizable).ConvertAll(group => group.NameWithoutPostAndPrefix);
            var nonLocalizableGroupsFromAD = languageGroupsFromAD.Exists(language => language.IsNonLocalizable);

            var userGroupsFromAD = GetRenraroGroupsForCurrentUser(app);
            var userGroups = userGroupsFromAD.ConvertAll(group => group.NameWithoutPostAndPrefix);
            if (!userGroupsFromAD.Any())
                throw new UserValidationGroupException(LOC.TEXT(LOC.ID.Invalid_usergroup_format___name));

            if (!canCreateUser(sesInfo.License, sesInfo.DAL.Users, languageEditors.Any()))
                throw new PLicensedUserLimitReachedException();

            sesInfo.DAL.Users.InsertAdUser(sesInfo.License, token.Email, token.Name, languageEditors, languageReaders, userGroups, nonLocalizableGroupsFromAD, sesInfo, source, location);
        }

        /// <summary>
        /// Requires at least one product group and a license that still allows an editor or a
        /// reader, then assigns the first active language from the cache and the default group.
        /// </summary>
        private void getGroupsAndCreateUserSimple(Api.ICache cache, IAuthenticate app, Token token, AuditSource source, string location)
        {
            var groupsFromAD = GetRenraroGroupsForCurrentUser(app);
            if (groupsFromAD.Count == 0)
                throw new PUserDoesNotExistException(LOC.TEXT(LOC.ID.AD_user_does_not_exist));

            var canCreateEditor = canCreateUser(sesInfo.License, sesInfo.DAL.Users, true);
            var canCreateReader = canCreateUser(sesInfo.License, sesInfo.DAL.Users, false);
            if (!canCreateEditor && !canCreateReader)
                throw new PLicensedUserLimitReachedException();

            var activeLanguage = cache.ActiveLanguages.FirstOrDefault();
            if (activeLanguage == null)
                throw new PException("Could not find any active languages in system");

            List<string> languageReaders = new List<string>();
            List<string> languageEditors = new List<string>();

            if (canCreateEditor)
                languageReaders.Add(activeLanguage.MSCodeXP);
            else
                languageEditors.Add(activeLanguage.MSCodeXP);

            sesInfo.DAL.Users.InsertAdUser(sesInfo.License, token.Email, token.Name, languageReaders, languageEditors, userGroups: new List<string> { SIMPLE_DEFAULT_GROUP }, nonLocalizableLanguageGroups: canCreateEditor, sesInfo, source, location);
        }

        /// <summary>
        /// Reads the current active user and editor counts, so every call makes two database
        /// queries before LicenseValidator decides.
        /// </summary>
        private bool canCreateUser(IPimsLicense license, IUsersDB usersDb, bool isEditorUser)
        {
            if (license == null)
                throw new ArgumentNullException(nameof(license));

            if (usersDb == null)
                throw new ArgumentNullException(nameof(usersDb));

            var activeUsers = usersDb.GetActiveUsersCount();
            var activeEditors = usersDb.GetActiveEditorsCount();

            return LicenseValidator.CanCreateUserAccount(license, isEditorUser, activeUsers, activeEditors);
        }

        /* User converter start */
        public async Task<List<UserForAuthentication>> MigrateRenraroUsersToAD(ADIntegrationSettings adSettings)
        {
            // Bulk migration converts each non-AD user whose email is found in the directory into
            // an AD user and removes their permits. It aborts before converting anyone if any
            // email belongs to both a non-AD and an AD user. The list returned holds the converted
            // users.
            var result = new List<UserForAuthentication>();
            if (adSettings.IsADDisabled)
                throw new ActiveDirectorySettingsNotEnabledException("AD settings not enabled");
            var app = initializeApp(adSettings);
            var usersFromAD = await app.GetUsersAsync();
            var usersWithEmailPublic = sesInfo.DAL.Users.GetAllRenraroUsersWithEmail(ActivityState.All, FromADState.IsNotFromAD);
            var usersWithEmailAD = sesInfo.DAL.Users.GetAllRenraroUsersWithEmail(ActivityState.All, FromADState.IsFromAD);

            if (checkIfRenraroUsersWithEmailAlsoExistInRenraroADUsers(usersWithEmailPublic, usersWithEmailAD))
                throw new FoundMoreThanOneUserException(LOC.TEXT(LOC.ID.FoundMoreThanOneUser));

            foreach (var publicUser in usersWithEmailPublic)
            {
                if (userIsInAD(publicUser.Email, usersFromAD))
                {
                    sesInfo.DAL.Users.ConvertUserToADUser(publicUser);
                    sesInfo.DAL.UserPermits.RemoveAllPermitsForUser(publicUser.Id);
                    result.Add(new UserForAuthentication(publicUser.Id, publicUser.Email, publicUser.Email));
                }
            }
            return result;
        }

        private static bool checkIfRenraroUsersWithEmailAlsoExistInRenraroADUsers(List<User> renraroUsersWithEmail, List<User> renraroADUsers)
        {
            // Email match is ordinal and case-sensitive; each user is compared against every AD
            // user.
            return renraroUsersWithEmail.Any(renraroUser => renraroADUsers.Any(renraroADUser => renraroADUser.Email == renraroUser.Email));
        }

        public async Task MigrateRenraroUserToAD(string email)
        {
            // Single-user migration needs exactly one active user with the email; none raises
            // PUserDoesNotExistException and several raise PADUserMigrationFailedException.
            if (string.IsNullOrWhiteSpace(email))
                throw new ActiveDirectoryException(LOC.TEXT(LOC.ID.UserMustBeMigrated));

            ADIntegrationSettings adSettings = sesInfo.Settings.ADIntegration;
            if (adSettings.IsADDisabled)
                throw new ActiveDirectorySettingsNotEnabledException("AD settings not enabled");

            var app = initializeApp(adSettings);
            // The directory user list is fetched before the database checks, so the remote call
            // happens even when the email has no local user.
            var usersFromAD = await app.GetUsersAsync();

            var usersWithEmail = sesInfo.DAL.Users.GetActiveUsersByEmail(email);
            if (!usersWithEmail.Any())
                throw new PUserDoesNotExistException();

            if (usersWithEmail.Count() > 1)
                throw new PADUserMigrationFailedException(email);

            UserExtended userWithEmail = sesInfo.DAL.Users.GetRenraroUserWithEmail(email, ActivityState.All, FromADState.InvalidEntry);
            // A user missing from the directory is not converted and produces a localized error
            // naming the email.
            if (userIsInAD(userWithEmail.Email, usersFromAD))
            {
                sesInfo.DAL.Users.ConvertUserToADUser(userWithEmail);
                sesInfo.DAL.UserPermits.RemoveAllPermitsForUser(userWithEmail.Id);
            }
            else
                throw new UserIsNotKnownInActiveDirectoryException(LOC.TEXT(LOC.ID.UserDoesNotExistInActiveDirectory, email));
        }

        private bool userIsInAD(string email, List<UserForAuthentication> usersFromAD)
        {
            // Compares each directory user object with the email string through
            // UserForAuthentication's Equals, so the result depends on how that override treats a
            // string.
            return usersFromAD.Any(user => user.Equals(email));
        }

        /* User converter end */
    }
}
