using System.Collections.Generic;

namespace Renraro.Authentication
{
    /// <summary>Issuer, audiences and signing key of the product's tokens.</summary>
    public interface IRenraroTokenConfiguration
    {
        string Issuer { get; }
        string SecretKey { get; }
        IEnumerable<string> ValidAudiences { get; }
    }
}
