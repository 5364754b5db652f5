using System.Collections.Generic;
using Npgsql;
using Renraro.Model;

namespace Pims.Dal
{
    /// <summary>The data languages of the supplier organizations, in table OrganizationLanguages.</summary>
    public class OrganizationLanguagesDb : DalBase
    {
        public OrganizationLanguagesDb(string connectionString) : base(connectionString)
        {
        }

        public List<OrganizationLanguage> GetLanguagesForOrganization(int organizationId)
        {
            var result = new List<OrganizationLanguage>();
            using var connection = Open();
            using var command = new NpgsqlCommand("SELECT Id, Language FROM OrganizationLanguages WHERE OrganizationId = @id ORDER BY Id", connection);
            command.Parameters.AddWithValue("id", organizationId);
            using var reader = command.ExecuteReader();
            while (reader.Read())
                result.Add(OrganizationLanguage.CreateOrganizationLanguage(reader.GetInt32(0), organizationId, reader.GetString(1)));
            return result;
        }
    }
}
