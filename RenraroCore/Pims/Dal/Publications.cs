using Newtonsoft.Json;
using Npgsql;
using Renraro.Publication;

namespace Pims.Dal
{
    /// <summary>The stored publications, in table Publications (Settings as JSON).</summary>
    public class Publications : DalBase
    {
        public Publications(string connectionString) : base(connectionString)
        {
        }

        /// <summary>The publication; null when there is none with this id.</summary>
        public Publication GetPublicationById(int id)
        {
            using var connection = Open();
            using var command = new NpgsqlCommand("SELECT Name, Settings FROM Publications WHERE Id = @id", connection);
            command.Parameters.AddWithValue("id", id);
            using var reader = command.ExecuteReader();
            if (!reader.Read())
                return null;
            return new Publication
            {
                Id = id,
                Name = reader.GetString(0),
                Settings = reader.IsDBNull(1) ? new PublicationSettings() : JsonConvert.DeserializeObject<PublicationSettings>(reader.GetString(1))
            };
        }
    }
}
