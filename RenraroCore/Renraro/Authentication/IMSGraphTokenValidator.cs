using System.IdentityModel.Tokens.Jwt;
using System.Threading.Tasks;

namespace Renraro.Authentication
{
    /// <summary>Checks a Microsoft Graph access token before it is exchanged.</summary>
    public interface IMSGraphTokenValidator
    {
        Task Validate(JwtSecurityToken token);
    }
}
