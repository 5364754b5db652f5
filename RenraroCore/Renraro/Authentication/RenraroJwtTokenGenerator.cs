using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using System.Security.Claims;
using System.Text;
using Microsoft.IdentityModel.Tokens;
using Renraro.Model;

namespace Renraro.Authentication
{
    /// <summary>
    /// Issues HMAC-SHA256 signed JWTs: user tokens (hours), supplier-portal tokens (8 hours) and
    /// short multi-factor tokens (10 minutes) that only name the pending sign-in code.
    /// </summary>
    public class RenraroJwtTokenGenerator : IRenraroJwtTokenGenerator
    {
        public const string SupplierAudience = "supplier-portal";
        public static readonly TimeSpan SupplierTokenLifetime = TimeSpan.FromHours(8);
        public static readonly TimeSpan MfaTokenLifetime = TimeSpan.FromMinutes(10);

        private readonly IRenraroTokenConfiguration configuration;

        public RenraroJwtTokenGenerator(IRenraroTokenConfiguration configuration)
        {
            this.configuration = configuration ?? throw new ArgumentNullException(nameof(configuration));
        }

        public RenraroJwtToken CreateJwtToken(ICommonUserInfo userInfo, UserTokenInfo userTokenInfo, string audience, int tokenExpiresInHours)
        {
            var claims = new List<Claim>
            {
                new Claim(ClaimTypes.Name, userTokenInfo.Name ?? userTokenInfo.UserId ?? ""),
                new Claim(RenraroClaimTypes.UserId, userTokenInfo.UserId ?? ""),
                new Claim(RenraroClaimTypes.IsAdmin, userTokenInfo.IsAdmin.ToString()),
                new Claim(RenraroClaimTypes.IsSuper, userTokenInfo.IsSuper.ToString()),
                new Claim(RenraroClaimTypes.TokenKind, "user")
            };
            return create(claims, audience ?? configuration.ValidAudiences.First(), TimeSpan.FromHours(tokenExpiresInHours), false);
        }

        public RenraroJwtToken CreateSupplierJwtToken(ICommonUserInfo userInfo, bool isRenraroUser)
        {
            var claims = userClaims(userInfo, isRenraroUser);
            claims.Add(new Claim(RenraroClaimTypes.TokenKind, "supplier"));
            return create(claims, SupplierAudience, SupplierTokenLifetime, false);
        }

        public RenraroJwtToken CreateMfaJwtToken(ICommonUserInfo userInfo, int mfaAuthenticationId, bool isRenraroUser)
        {
            var claims = userClaims(userInfo, isRenraroUser);
            claims.Add(new Claim(RenraroClaimTypes.SignInCodeValidId, mfaAuthenticationId.ToString()));
            claims.Add(new Claim(RenraroClaimTypes.TokenKind, "mfa"));
            return create(claims, configuration.ValidAudiences.First(), MfaTokenLifetime, true);
        }

        private static List<Claim> userClaims(ICommonUserInfo userInfo, bool isRenraroUser)
        {
            var claims = new List<Claim>
            {
                new Claim(ClaimTypes.Name, userInfo.Name ?? userInfo.UserId ?? ""),
                new Claim(RenraroClaimTypes.UserId, userInfo.UserId ?? ""),
                new Claim(RenraroClaimTypes.IsRenraroUser, isRenraroUser.ToString())
            };
            if (userInfo.IsOrganizationUser && userInfo.OrganizationUserInfo?.Id != null)
                claims.Add(new Claim(RenraroClaimTypes.OrganizationUserId, userInfo.OrganizationUserInfo.Id.Value.ToString()));
            return claims;
        }

        private RenraroJwtToken create(IEnumerable<Claim> claims, string audience, TimeSpan lifetime, bool isMfa)
        {
            var key = new SymmetricSecurityKey(Encoding.UTF8.GetBytes(configuration.SecretKey));
            DateTime expires = DateTime.UtcNow.Add(lifetime);
            var token = new JwtSecurityToken(configuration.Issuer, audience, claims, DateTime.UtcNow, expires,
                new SigningCredentials(key, SecurityAlgorithms.HmacSha256));
            return new RenraroJwtToken(new JwtSecurityTokenHandler().WriteToken(token), expires, isMfa);
        }
    }
}
