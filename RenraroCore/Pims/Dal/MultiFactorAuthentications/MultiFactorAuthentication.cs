using System;
using System.Security.Cryptography;

namespace Pims.Dal.MultiFactorAuthentications
{
    /// <summary>
    /// A sign-in code sent to a user (a Renraro user by id, or an organization user by id). A code
    /// is six digits, valid for ValidFor after it is set, and for MaxNumberOfAttempts tries.
    /// </summary>
    public class MultiFactorAuthentication
    {
        public static readonly TimeSpan ValidFor = TimeSpan.FromMinutes(10);
        public const int MaxNumberOfAttempts = 5;

        public MultiFactorAuthentication()
        {
        }

        public MultiFactorAuthentication(string userId, MultiFactorAuthenticationStatus status)
        {
            UserId = userId;
            Status = status;
        }

        public MultiFactorAuthentication(int? organizationUserId, MultiFactorAuthenticationStatus status)
        {
            OrganizationUserId = organizationUserId;
            Status = status;
        }

        public int? Id { get; set; }
        public string UserId { get; set; }
        public int? OrganizationUserId { get; set; }
        public string UserEmail { get; set; }
        public string Language { get; set; }
        public MultiFactorAuthenticationStatus Status { get; set; }
        public int? SignInCode { get; set; }
        public int? BackupSignInCode { get; set; }
        public DateTimeOffset? SignInCodeCreated { get; set; }
        public int NumberOfAttempts { get; set; }

        public bool IsExpired => SignInCodeCreated == null || DateTimeOffset.UtcNow - SignInCodeCreated.Value > ValidFor;

        public bool IsMaxNumberOfAttemptsReached => NumberOfAttempts >= MaxNumberOfAttempts;

        /// <summary>Sets a new random code (and backup code) and restarts its validity.</summary>
        public void SetSignInCode()
        {
            SignInCode = RandomNumberGenerator.GetInt32(100000, 1000000);
            BackupSignInCode = RandomNumberGenerator.GetInt32(100000, 1000000);
            SignInCodeCreated = DateTimeOffset.UtcNow;
            NumberOfAttempts = 0;
        }
    }
}
