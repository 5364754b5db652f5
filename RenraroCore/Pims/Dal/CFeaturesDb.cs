using System.Collections.Generic;
using Npgsql;
using Renraro.Model;

namespace Pims.Dal
{
    /// <summary>Reads the feature definitions (table Features) for the session's cache.</summary>
    public class CFeaturesDb : DalBase
    {
        public CFeaturesDb(string connectionString) : base(connectionString)
        {
        }

        public CFeatures Load()
        {
            var list = new List<ICFeature>();
            using NpgsqlConnection connection = Open();
            using var command = new NpgsqlCommand("SELECT Id, Name, ParentId, BaseFeatureId, DataType, SelectValues, LocalizableValues, MultiValues, AllowHierarchy FROM Features ORDER BY Id", connection);
            using NpgsqlDataReader reader = command.ExecuteReader();
            while (reader.Read())
                list.Add(new CFeature
                {
                    ID = reader.GetInt32(0),
                    Name = reader.GetString(1),
                    ParentID = reader.GetInt32(2),
                    BaseFeatureID = reader.GetInt32(3),
                    DataType = (DataType)reader.GetInt32(4),
                    SelectValues = reader.GetBoolean(5),
                    LocalizableValues = reader.GetBoolean(6),
                    MultiValues = reader.GetBoolean(7),
                    AllowHierarchy = reader.GetBoolean(8)
                });
            return new CFeatures(list);
        }
    }
}
