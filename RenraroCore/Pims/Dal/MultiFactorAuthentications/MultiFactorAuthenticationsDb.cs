using System;
using System.Collections.Generic;
using Npgsql;

namespace Pims.Dal.MultiFactorAuthentications
{
    /// <summary>Sign-in codes in table MultiFactorAuthentications.</summary>
    public class MultiFactorAuthenticationsDb : DalBase, IMultiFactorAuthentications
    {
        private const string columns = "Id, UserId, OrganizationUserId, UserEmail, Language, Status, SignInCode, BackupSignInCode, SignInCodeCreated, NumberOfAttempts";

        public MultiFactorAuthenticationsDb(string connectionString) : base(connectionString)
        {
        }

        public int? DeleteAndInsertForUserId(MultiFactorAuthentication mfa)
        {
            using var connection = Open();
            using var transaction = connection.BeginTransaction();
            using (var delete = new NpgsqlCommand("DELETE FROM MultiFactorAuthentications WHERE (UserId = @userId) OR (OrganizationUserId = @orgUserId)", connection, transaction))
            {
                delete.Parameters.AddWithValue("userId", (object)mfa.UserId ?? DBNull.Value);
                delete.Parameters.AddWithValue("orgUserId", (object)mfa.OrganizationUserId ?? DBNull.Value);
                delete.ExecuteNonQuery();
            }
            using var insert = new NpgsqlCommand(
                "INSERT INTO MultiFactorAuthentications (UserId, OrganizationUserId, UserEmail, Language, Status, SignInCode, BackupSignInCode, SignInCodeCreated, NumberOfAttempts) " +
                "VALUES (@userId, @orgUserId, @email, @language, @status, @code, @backup, @created, @attempts) RETURNING Id", connection, transaction);
            addValues(insert, mfa);
            mfa.Id = (int)insert.ExecuteScalar();
            transaction.Commit();
            return mfa.Id;
        }

        public MultiFactorAuthentication Get(int id)
        {
            using var connection = Open();
            using var command = new NpgsqlCommand("SELECT " + columns + " FROM MultiFactorAuthentications WHERE Id = @id", connection);
            command.Parameters.AddWithValue("id", id);
            using var reader = command.ExecuteReader();
            return reader.Read() ? read(reader) : null;
        }

        public bool IsSignInCodeValid(int id, int signInCode) => isValid(id, signInCode, m => m.SignInCode);

        public bool IsBackupSignInCodeValid(int id, int signInCode) => isValid(id, signInCode, m => m.BackupSignInCode);

        private bool isValid(int id, int signInCode, Func<MultiFactorAuthentication, int?> code)
        {
            MultiFactorAuthentication mfa = Get(id);
            if (mfa == null || mfa.IsExpired || mfa.IsMaxNumberOfAttemptsReached)
                return false;
            if (code(mfa) == signInCode)
                return true;
            using var connection = Open();
            using var command = new NpgsqlCommand("UPDATE MultiFactorAuthentications SET NumberOfAttempts = NumberOfAttempts + 1 WHERE Id = @id", connection);
            command.Parameters.AddWithValue("id", id);
            command.ExecuteNonQuery();
            return false;
        }

        public IEnumerable<MultiFactorAuthentication> GetAllToSend()
        {
            var result = new List<MultiFactorAuthentication>();
            using var connection = Open();
            using var command = new NpgsqlCommand("SELECT " + columns + " FROM MultiFactorAuthentications WHERE Status = @status ORDER BY Id", connection);
            command.Parameters.AddWithValue("status", (int)MultiFactorAuthenticationStatus.Pending);
            using var reader = command.ExecuteReader();
            while (reader.Read())
                result.Add(read(reader));
            return result;
        }

        public void Update(MultiFactorAuthentication mfa)
        {
            using var connection = Open();
            using var command = new NpgsqlCommand(
                "UPDATE MultiFactorAuthentications SET UserId = @userId, OrganizationUserId = @orgUserId, UserEmail = @email, Language = @language, Status = @status, " +
                "SignInCode = @code, BackupSignInCode = @backup, SignInCodeCreated = @created, NumberOfAttempts = @attempts WHERE Id = @id", connection);
            addValues(command, mfa);
            command.Parameters.AddWithValue("id", mfa.Id.Value);
            command.ExecuteNonQuery();
        }

        private static void addValues(NpgsqlCommand command, MultiFactorAuthentication mfa)
        {
            command.Parameters.AddWithValue("userId", (object)mfa.UserId ?? DBNull.Value);
            command.Parameters.AddWithValue("orgUserId", (object)mfa.OrganizationUserId ?? DBNull.Value);
            command.Parameters.AddWithValue("email", (object)mfa.UserEmail ?? DBNull.Value);
            command.Parameters.AddWithValue("language", (object)mfa.Language ?? DBNull.Value);
            command.Parameters.AddWithValue("status", (int)mfa.Status);
            command.Parameters.AddWithValue("code", (object)mfa.SignInCode ?? DBNull.Value);
            command.Parameters.AddWithValue("backup", (object)mfa.BackupSignInCode ?? DBNull.Value);
            command.Parameters.AddWithValue("created", (object)mfa.SignInCodeCreated ?? DBNull.Value);
            command.Parameters.AddWithValue("attempts", mfa.NumberOfAttempts);
        }

        private static MultiFactorAuthentication read(NpgsqlDataReader r)
        {
            return new MultiFactorAuthentication
            {
                Id = r.GetInt32(0),
                UserId = r.IsDBNull(1) ? null : r.GetString(1),
                OrganizationUserId = r.IsDBNull(2) ? null : r.GetInt32(2),
                UserEmail = r.IsDBNull(3) ? null : r.GetString(3),
                Language = r.IsDBNull(4) ? null : r.GetString(4),
                Status = (MultiFactorAuthenticationStatus)r.GetInt32(5),
                SignInCode = r.IsDBNull(6) ? null : r.GetInt32(6),
                BackupSignInCode = r.IsDBNull(7) ? null : r.GetInt32(7),
                SignInCodeCreated = r.IsDBNull(8) ? null : r.GetFieldValue<DateTimeOffset>(8),
                NumberOfAttempts = r.GetInt32(9)
            };
        }
    }
}
