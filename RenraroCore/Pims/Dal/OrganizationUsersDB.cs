using System;
using System.Collections.Generic;
using Npgsql;
using Renraro.Model;
using Renraro.Model.AuditLog;

namespace Pims.Dal
{
    /// <summary>The users of the supplier organizations (table OrganizationUsers).</summary>
    public class OrganizationUsersDB : DalBase, IOrganizationUsersDB
    {
        public OrganizationUsersDB(string connectionString) : base(connectionString)
        {
        }

        /// <summary>The user with this id, with its organization's name; null when there is none.</summary>
        public OrganizationUser GetOrganizationUserById(int? id)
        {
            using var connection = Open();
            using var command = new NpgsqlCommand("SELECT u.Id, u.IsActive, u.OrgUserId, u.HashedPassword, u.Name, u.Email, u.UserId, u.Roles, u.Status, u.ActivationGuid, " +
                "u.ActivationGuidExpiry, u.OrganizationId, o.Name, u.InterfaceLanguage, u.DataLanguage FROM OrganizationUsers u LEFT JOIN Organizations o ON o.Id = u.OrganizationId WHERE u.Id = @id", connection);
            command.Parameters.AddWithValue("id", id.HasValue ? id.Value : DBNull.Value);
            using var reader = command.ExecuteReader();
            if (!reader.Read())
                return null;
            string text(int i) => reader.IsDBNull(i) ? null : reader.GetString(i);
            return OrganizationUser.CreateOrganizationUser(reader.GetInt32(0), reader.GetBoolean(1), text(2), reader.IsDBNull(3) ? null : new HashedPassword(reader.GetString(3)),
                text(4), text(5), text(6), (PortalRole)reader.GetInt64(7), (OrganizationUserStatus)reader.GetInt32(8), reader.IsDBNull(9) ? null : reader.GetGuid(9),
                reader.IsDBNull(10) ? null : reader.GetDateTime(10), reader.IsDBNull(11) ? null : reader.GetInt32(11), text(12),
                text(13) != null && UserInterfaceLanguage.List.TryGetValue(text(13), out var interfaceLanguage) ? interfaceLanguage : null, text(14));
        }

        /// <summary>
        /// Writes the parts the kind names: Standard the user's languages, Status its status and
        /// activation, Password its password.
        /// </summary>
        public void UpdateOrganizationUser(OrganizationUser organizationUser, UpdateKind updateKind, string performedByUserId, AuditSource source, string location)
        {
            var sets = new List<string>();
            using var connection = Open();
            using var command = new NpgsqlCommand { Connection = connection };
            if (updateKind.HasFlag(UpdateKind.Standard))
            {
                sets.Add("InterfaceLanguage = @interfaceLanguage, DataLanguage = @dataLanguage");
                command.Parameters.AddWithValue("interfaceLanguage", (object)organizationUser.InterfaceLanguage?.Culture ?? DBNull.Value);
                command.Parameters.AddWithValue("dataLanguage", (object)organizationUser.DataLanguage ?? DBNull.Value);
            }
            if (updateKind.HasFlag(UpdateKind.Status))
            {
                sets.Add("Status = @status, ActivationGuid = @activationGuid, ActivationGuidExpiry = @activationGuidExpiry");
                command.Parameters.AddWithValue("status", (int)organizationUser.Status);
                command.Parameters.AddWithValue("activationGuid", organizationUser.ActivationGuid.HasValue ? organizationUser.ActivationGuid.Value : DBNull.Value);
                command.Parameters.AddWithValue("activationGuidExpiry", organizationUser.ActivationGuidExpiry.HasValue ? organizationUser.ActivationGuidExpiry.Value : DBNull.Value);
            }
            if (updateKind.HasFlag(UpdateKind.Password))
            {
                sets.Add("HashedPassword = @hashedPassword");
                command.Parameters.AddWithValue("hashedPassword", (object)organizationUser.HashedPassword?.AsSeparatedString() ?? DBNull.Value);
            }
            if (sets.Count == 0)
                return;
            command.CommandText = "UPDATE OrganizationUsers SET " + string.Join(", ", sets) + " WHERE Id = @id";
            command.Parameters.AddWithValue("id", organizationUser.Id.Value);
            command.ExecuteNonQuery();
        }
    }
}
