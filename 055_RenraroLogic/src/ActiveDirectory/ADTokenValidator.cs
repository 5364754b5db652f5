/*
 * Logs a user in from an Active Directory access token. It checks that the session may be used,
 * then builds an authentication app from the token. The user's groups and languages are checked,
 * and a user that does not exist yet is created. Only then is the session logged on, and its user
 * info is returned. Both constructors store a session and a directory service that every call
 * uses.
 */
using Renraro.Authentication;
using Renraro.Lib.Exceptions;
using Renraro.Model;
using Renraro.Model.AuditLog;
using Pims;

namespace Renraro.Logic.ActiveDirectory
{
    internal class ADTokenValidator : IADTokenValidator
    {
        private readonly ISesInfo _sesInfo;
        private readonly IActiveDirectoryService _activeDirectoryService;

        /// <summary>
        /// The public constructor builds its own ActiveDirectoryService from the same session,
        /// while the internal overload lets another IActiveDirectoryService be passed in.
        /// </summary>
        public ADTokenValidator(ISesInfo sesInfo)
            : this(sesInfo, new ActiveDirectoryService(sesInfo))
        {
        }

        internal ADTokenValidator(ISesInfo sesInfo, IActiveDirectoryService activeDirectoryService)
        {
            ArgumentValidation.ThrowIfNull(sesInfo, nameof(sesInfo));
            ArgumentValidation.ThrowIfNull(activeDirectoryService, nameof(activeDirectoryService));
            _sesInfo = sesInfo;
            _activeDirectoryService = activeDirectoryService;
        }

        public ICommonUserInfo LoginUserFromToken(string token, AuditSource source, string location, UserAccessType userAccessType = UserAccessType.Read)
        {
            ArgumentValidation.ThrowIfNullOrWhitespace(token, nameof(token));
            // The session access check runs first, so a failed check stops the login before the
            // directory service is called.
            var val = _sesInfo.ValidateAccess();
            if (val.HasFailed)
            {
                throw new PAccessValidationException(val.Message);
            }

            var app = _activeDirectoryService.CreateAuthenticateApp(_sesInfo, token);
            // A null app is reported as a configuration error, because no token check can happen
            // without the directory settings.
            if (app == null)
            {
                throw new InvalidConfigurationException("Cannot validate token. Active Directory settings are invalid");
            }

            try
            {
                _activeDirectoryService.CheckUserGroupsAndLanguages(app, _sesInfo.Settings.ADIntegration, source, location);
            }
            catch (PUserDoesNotExistException)
            {
                // Create remote user in Renraro
                _activeDirectoryService.GetGroupsAndCreateUser(app, _sesInfo.Settings.ADIntegration, token, source, location);
            }
            catch (UserIsDeactivatedException)
            {
                // A deactivated user is reported with the same exception type as a missing one,
                // using a message text that covers both cases.
                throw new PUserDoesNotExistException(Localization.LOC.TEXT(Localization.LOC.ID.USER_DOESNT_EXIST_OR_DEACTIVATED));
            }

            // This runs after the check-or-create step, so a user first seen here has already been
            // created before the session logon.
            _sesInfo.LogonUserFromToken(token, userAccessType, source, location);
            return _sesInfo.CommonUserInfo;
        }
    }
}
