using System.Collections.Generic;

namespace Pims.Dal.MultiFactorAuthentications
{
    /// <summary>A list of sign-in codes.</summary>
    public class MultiFactorAuthenticationList : List<MultiFactorAuthentication>
    {
    }
}
