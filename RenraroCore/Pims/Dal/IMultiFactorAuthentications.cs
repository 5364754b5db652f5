using System.Collections.Generic;
using Pims.Dal.MultiFactorAuthentications;

namespace Pims.Dal
{
    /// <summary>The stored sign-in codes.</summary>
    public interface IMultiFactorAuthentications
    {
        /// <summary>Replaces the user's earlier codes with this one; returns its id.</summary>
        int? DeleteAndInsertForUserId(MultiFactorAuthentication multiFactorAuthentication);
        MultiFactorAuthentication Get(int id);
        /// <summary>True when the code matches and is still valid; a wrong code counts as an attempt.</summary>
        bool IsSignInCodeValid(int id, int signInCode);
        bool IsBackupSignInCodeValid(int id, int signInCode);
        IEnumerable<MultiFactorAuthentication> GetAllToSend();
        void Update(MultiFactorAuthentication multiFactorAuthentication);
    }
}
