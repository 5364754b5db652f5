using System;

namespace Renraro
{
    /// <summary>A user could not be moved to the directory (e.g. its e-mail is used by several users).</summary>
    public class PADUserMigrationFailedException : PUserException
    {
        public PADUserMigrationFailedException(string email) : base($"The user with e-mail '{email}' could not be migrated to Active Directory: the e-mail is used by more than one active user.")
        {
            Email = email;
        }

        public string Email { get; }
    }
}
