using System.Collections.Generic;
using Npgsql;
using Renraro.Model;

namespace Pims.Dal
{
    /// <summary>
    /// The supplier organizations (table Organizations) with their data languages. Logos are not
    /// kept: the model's logo is a Windows image.
    /// </summary>
    public class OrganizationsDB : DalBase, IOrganizationsDB
    {
        public OrganizationsDB(string connectionString) : base(connectionString)
        {
        }

        /// <summary>The organization with this id; null when there is none.</summary>
        public Organization GetOrganizationById(int id)
        {
            Organization organization;
            using (var connection = Open())
            using (var command = new NpgsqlCommand("SELECT IsActive, Abbreviation, Name, SupplierIdentifierItemId FROM Organizations WHERE Id = @id", connection))
            {
                command.Parameters.AddWithValue("id", id);
                using var reader = command.ExecuteReader();
                if (!reader.Read())
                    return null;
                organization = new Organization(id, reader.GetBoolean(0), reader.IsDBNull(1) ? "" : reader.GetString(1), reader.IsDBNull(2) ? "" : reader.GetString(2), null,
                    reader.IsDBNull(3) ? null : reader.GetInt32(3), null, new List<OrganizationExposedBaseFeature>());
            }
            organization.OrganizationLanguages = new OrganizationLanguagesDb(ConnectionString).GetLanguagesForOrganization(id);
            return organization;
        }
    }
}
