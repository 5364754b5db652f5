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
            SignInCode = getInt32(100000, 1000000);
            BackupSignInCode = getInt32(100000, 1000000);
            SignInCodeCreated = DateTimeOffset.UtcNow;
            NumberOfAttempts = 0;
        }

        private static int getInt32(int fromInclusive, int toExclusive)
        {
#if NETFRAMEWORK
            // RandomNumberGenerator.GetInt32 is not in .NET Framework: the same unbiased draw from random bytes.
            uint range = (uint)(toExclusive - fromInclusive);
            uint limit = uint.MaxValue - uint.MaxValue % range;
            byte[] bytes = new byte[4];
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
            {
                uint value;
                do
                {
                    rng.GetBytes(bytes);
                    value = BitConverter.ToUInt32(bytes, 0);
                } while (value >= limit);
                return fromInclusive + (int)(value % range);
            }
#else
            return RandomNumberGenerator.GetInt32(fromInclusive, toExclusive);
#endif
        }
    }
}
