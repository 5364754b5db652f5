using System.IdentityModel.Tokens.Jwt;
using System.Linq;

namespace Renraro.Authentication
{
    /// <summary>The user a directory access token (JWT) is issued to.</summary>
    public class Token
    {
        public Token(string accessToken)
        {
            JwtSecurityToken jwt = new JwtSecurityTokenHandler().ReadJwtToken(accessToken);
            string claim(string type) => jwt.Claims.FirstOrDefault(c => c.Type == type)?.Value;
            Email = claim("email") ?? claim("upn") ?? claim("preferred_username") ?? claim("unique_name");
            Name = claim("name") ?? Email;
            ObjectId = claim("oid");
        }

        public string Email { get; }
        public string Name { get; }
        public string ObjectId { get; }
    }
}
