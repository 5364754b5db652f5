using Npgsql;

namespace Pims.Dal
{
    /// <summary>
    /// The Users table, as far as the client API's settings routes write it.
    /// </summary>
    public class UsersDB : DalBase
    {
        public UsersDB(string connectionString) : base(connectionString)
        {
        }

        /// <summary>Every active user must change the password at the next sign-in.</summary>
        public int SetChangePasswordRequiredForAllActiveUsers()
        {
            using var connection = Open();
            using var command = new NpgsqlCommand("UPDATE Users SET ChangePasswordRequired = true WHERE IsActive", connection);
            return command.ExecuteNonQuery();
        }
    }
}
