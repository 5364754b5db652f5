using System.Xml.Linq;
using Npgsql;

namespace Pims.Dal
{
    /// <summary>The stored reports, in table Reports.</summary>
    public class Reports : DalBase
    {
        public Reports(string connectionString) : base(connectionString)
        {
        }

        /// <summary>The report; null when there is none with this id.</summary>
        public Renraro.Report.Report GetReportById(int id)
        {
            using var connection = Open();
            using var command = new NpgsqlCommand("SELECT Name, Definition FROM Reports WHERE Id = @id", connection);
            command.Parameters.AddWithValue("id", id);
            using var reader = command.ExecuteReader();
            if (!reader.Read())
                return null;
            return new Renraro.Report.Report
            {
                Id = id,
                Name = reader.GetString(0),
                Definition = reader.IsDBNull(1) ? null : XDocument.Parse(reader.GetString(1))
            };
        }
    }
}
