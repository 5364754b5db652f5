/*
 * Issues full, supplier and MFA-pending tokens and exchanges external or MFA tokens for full ones.
 * When MFA is enabled for the relevant client, the Create methods email a sign-in code and return
 * an MFA token carrying the record id. The caller later presents that identity and the code to
 * ExchangeMfaToken or ExchangeSupplierMfaToken. Microsoft Graph access tokens are parsed,
 * validated and used to log the user in before a token is issued. All collaborators are lazily
 * built from the session, so configuration errors such as a missing secret surface on first use.
 */
using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using System.Threading.Tasks;
using Microsoft.IdentityModel.Tokens;
using Pims;
using Pims.Dal;
using Renraro.Authentication;
using Pims.Dal.MultiFactorAuthentications;
using Renraro.Localization;
using Renraro.Lib.Exceptions;
using Renraro.Logic.ActiveDirectory;
using Renraro.Logic.Authentication.Exceptions;
using Renraro.Model;
using Renraro.Model.AuditLog;
using Pims.Dal.Admin;

namespace Renraro.Logic.Authentication
{
    public class TokenHelper
    {
        private readonly ISesInfo _sesInfo;
        private readonly Lazy<IMfaHelper> _mfaHelper;
        private readonly Lazy<SecurityTokenHandler> _securityTokenHandler;
        private readonly Lazy<IMSGraphTokenValidator> _graphTokenValidator;
        private readonly Lazy<IRenraroJwtTokenGenerator> _renraroTokenGenerator;
        private readonly Lazy<IADTokenValidator> _adTokenValidator;

        /// <summary>
        /// A single audience is wrapped in a one-element list.
        /// </summary>
        public TokenHelper(ISesInfo sesInfo, string issuer, string audience)
            : this(sesInfo, issuer, new List<string> { audience })
        {
        }

        public TokenHelper(ISesInfo sesInfo, string issuer, IEnumerable<string> validAudiences)
        {
            ArgumentValidation.ThrowIfNull(sesInfo);
            ArgumentValidation.ThrowIfNullOrWhitespace(issuer);
            ArgumentValidation.ThrowIfNullOrEmpty(validAudiences);
            _sesInfo = sesInfo;
            _mfaHelper = new Lazy<IMfaHelper>(() => new MfaHelper(sesInfo));
            _adTokenValidator = new Lazy<IADTokenValidator>(() => new ADTokenValidator(sesInfo));
            _securityTokenHandler = new Lazy<SecurityTokenHandler>(() => new JwtSecurityTokenHandler());
            // The token configuration is built inside the Lazy, so secret resolution runs only
            // when the first token is generated.
            _renraroTokenGenerator =
                new Lazy<IRenraroJwtTokenGenerator>(() =>
                    new RenraroJwtTokenGenerator(
                        new RenraroTokenConfiguration(issuer, validAudiences, sesInfo.Cache.Settings)));
            _graphTokenValidator = new Lazy<IMSGraphTokenValidator>(() => new MSGraphTokenValidator());
        }

        /// <summary>
        /// Both flags read false when the MFA settings section is null.
        /// </summary>
        public bool RenraroMFAEnabled => _sesInfo.Settings.ADIntegration.MultiFactorAuthentication?.UseMultiFactorAuthenticationRenraroClient ?? false;
        public bool SupplierPortalMFAEnabled => _sesInfo.Settings.ADIntegration.MultiFactorAuthentication?.UseMultiFactorAuthenticationSupplierPortal ?? false;

        /// <summary>
        /// With MFA on, the audience is unused and an MFA token is returned. Otherwise a full token
        /// with a fixed 10-hour lifetime is issued.
        /// </summary>
        public RenraroJwtToken CreateTokenWithMfa(ICommonUserInfo userInfo, string language, string audience)
        {
            ArgumentValidation.ThrowIfNull(userInfo);

            if (RenraroMFAEnabled)
            {
                return sendMfaMailAndGetMfaToken(userInfo, language);
            }

            return createJwtToken(userInfo, audience,10);
        }

        /// <summary>
        /// Never goes through MFA; the caller chooses the lifetime in hours.
        /// </summary>
        public RenraroJwtToken CreateToken(ICommonUserInfo userInfo, string audience, int tokenLifetimeInHours)
        {
            ArgumentValidation.ThrowIfNull(userInfo);
            return createJwtToken(userInfo, audience, tokenLifetimeInHours);
        }

        /// <summary>
        /// Gated by the supplier portal flag, not the Renraro client flag.
        /// </summary>
        public RenraroJwtToken CreateRenraroSupplierToken(ICommonUserInfo userInfo, string language)
        {
            ArgumentValidation.ThrowIfNull(userInfo);

            if (SupplierPortalMFAEnabled)
            {
                return sendMfaMailAndGetMfaToken(userInfo, language);
            }

            // Both supplier methods differ only in the isRenraroUser flag passed to the
            // generator.
            return createSupplierJwtToken(userInfo, true);
        }

        public RenraroJwtToken CreateOrganizationSupplierToken(ICommonUserInfo userInfo, string language)
        {
            ArgumentValidation.ThrowIfNull(userInfo);

            if (SupplierPortalMFAEnabled)
            {
                return sendMfaMailAndGetMfaToken(userInfo, language);
            }

            return createSupplierJwtToken(userInfo, false);
        }

        /// <summary>
        /// After the Graph token is validated and the user logged in, a full token with the default
        /// 10-hour lifetime is issued.
        /// </summary>
        public async Task<RenraroJwtToken> ExchangeMSGraphTokenAsync(string accessToken, string audience, AuditSource source, string location)
        {
            ArgumentValidation.ThrowIfNullOrEmpty(accessToken);

            ICommonUserInfo userInfo = await logonUserFromMSGraphToken(accessToken, source, location);
            return createJwtToken(userInfo, audience);
        }

        public async Task<RenraroJwtToken> ExchangeSupplierMSGraphTokenAsync(string accessToken, AuditSource source, string location)
        {
            ArgumentValidation.ThrowIfNullOrEmpty(accessToken);

            ICommonUserInfo userInfo = await logonUserFromMSGraphToken(accessToken, source, location);
            return createSupplierJwtToken(userInfo, true);
        }

        /// <summary>
        /// Only an MFA claims identity is accepted. ValidateSignInCode throws on a rejected code,
        /// so a token is created only after the code passes.
        /// </summary>
        public RenraroJwtToken ExchangeMfaToken(ClaimsIdentity identity, ICommonUserInfo userInfo, int signInCode, string audience)
        {
            ArgumentValidation.ThrowIfNull(identity);
            ArgumentValidation.ThrowIfNull(userInfo);

            var mfaIdentity = identity as MultiFactorAuthenticationClaimsIdentity;
            if (mfaIdentity == null)
            {
                throw new InvalidCredentialsException();
            }

            _mfaHelper.Value.ValidateSignInCode(mfaIdentity, signInCode);

            return createJwtToken(userInfo, audience);
        }

        /// <summary>
        /// Unlike the create methods, the caller supplies the Renraro-user flag.
        /// </summary>
        public RenraroJwtToken ExchangeSupplierMfaToken(ClaimsIdentity identity, ICommonUserInfo userInfo, int signInCode, bool isRenraroUser)
        {
            ArgumentValidation.ThrowIfNull(identity);
            ArgumentValidation.ThrowIfNull(userInfo);

            var mfaIdentity = identity as MultiFactorAuthenticationClaimsIdentity;
            if (mfaIdentity == null)
            {
                throw new InvalidCredentialsException();
            }

            _mfaHelper.Value.ValidateSignInCode(mfaIdentity, signInCode);

            return createSupplierJwtToken(userInfo, isRenraroUser);
        }

        /// <summary>
        /// The email goes to the session's user through _sesInfo, while userInfo only populates the
        /// token. The record id from SendMfaEmail is embedded in the MFA token.
        /// </summary>
        private RenraroJwtToken sendMfaMailAndGetMfaToken(ICommonUserInfo userInfo, string language)
        {
            ArgumentValidation.ThrowIfNull(userInfo);

            int? mfaAuthenticationId = _mfaHelper.Value.SendMfaEmail(_sesInfo, language);

            return createMfaJwtToken(userInfo, mfaAuthenticationId!.Value);
        }

        /// <summary>
        /// ReadToken only parses the token; anything that is not a JWT raises
        /// InvalidTokenException. Any validator failure is likewise turned into
        /// InvalidTokenException without the original. Login errors are wrapped as
        /// InvalidCredentialsException, except configuration errors, which pass through unchanged.
        /// </summary>
        private async Task<ICommonUserInfo> logonUserFromMSGraphToken(string accessToken,
            AuditSource source, string location)
        {
            ArgumentValidation.ThrowIfNullOrWhitespace(accessToken);

            var jwtToken = _securityTokenHandler.Value.ReadToken(accessToken) as JwtSecurityToken;
            if (jwtToken == null)
            {
                throw new InvalidTokenException();
            }

            try
            {
                await _graphTokenValidator.Value.Validate(jwtToken);
            }
            catch (Exception)
            {
                throw new InvalidTokenException();
            }

            try
            {
                return _adTokenValidator.Value.LoginUserFromToken(accessToken, source, location);
            }
            catch (InvalidConfigurationException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new InvalidCredentialsException(string.Empty, ex);
            }
        }

        private RenraroJwtToken createJwtToken(ICommonUserInfo userInfo, string audience, int tokenExpiresInHours = 10)
        {
            UserTokenInfo userTokenInfo = getUserTokenInfo(userInfo);

            return _renraroTokenGenerator.Value.CreateJwtToken(userInfo, userTokenInfo, audience, tokenExpiresInHours);
        }

        private RenraroJwtToken createSupplierJwtToken(ICommonUserInfo userInfo, bool isRenraroUser)
        {
            return _renraroTokenGenerator.Value.CreateSupplierJwtToken(userInfo, isRenraroUser);
        }

        private RenraroJwtToken createMfaJwtToken(ICommonUserInfo userInfo, int mfaAuthenticationId)
        {
            // The Renraro-user flag comes from the user info itself.
            return _renraroTokenGenerator.Value.CreateMfaJwtToken(userInfo, mfaAuthenticationId, userInfo.IsRenraroUser);
        }

        /// <summary>
        /// Copies the id, name, and admin and super flags into the claims payload for full tokens.
        /// </summary>
        internal static UserTokenInfo getUserTokenInfo(ICommonUserInfo userInfo)
        {
            return new UserTokenInfo(userInfo.UserId, userInfo.Name, userInfo.UserInfo.IsAdmin, userInfo.UserInfo.IsSuper);
        }
    }
}
