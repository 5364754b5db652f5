using System;

namespace Renraro.Authentication
{
    /// <summary>A token issued by the product for its API.</summary>
    public class RenraroJwtToken
    {
        public RenraroJwtToken(string token, DateTime expiresUtc, bool isMfaToken = false)
        {
            Token = token;
            ExpiresUtc = expiresUtc;
            IsMfaToken = isMfaToken;
        }

        public string Token { get; }
        public DateTime ExpiresUtc { get; }
        /// <summary>True for the short token that only allows exchanging a sign-in code.</summary>
        public bool IsMfaToken { get; }
    }
}
