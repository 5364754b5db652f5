using Renraro.Model;

namespace Renraro.Authentication
{
    /// <summary>Issues the product's tokens.</summary>
    public interface IRenraroJwtTokenGenerator
    {
        RenraroJwtToken CreateJwtToken(ICommonUserInfo userInfo, UserTokenInfo userTokenInfo, string audience, int tokenExpiresInHours);
        RenraroJwtToken CreateSupplierJwtToken(ICommonUserInfo userInfo, bool isRenraroUser);
        RenraroJwtToken CreateMfaJwtToken(ICommonUserInfo userInfo, int mfaAuthenticationId, bool isRenraroUser);
    }
}
